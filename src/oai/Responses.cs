/*
 * Plain data holders for the OAI client's answers: the client creates one class per OAI-PMH verb
 * and fills its public fields. Every list is an untyped ArrayList of the item class named in its
 * comment. A null token means the list has no further page.
 */
using System.Collections;

namespace oai
{
	public class Identify
	{
		/// <summary>
		/// Each field is null when its element is missing from the Identify answer.
		/// </summary>
		public string repositoryName;
		public string baseURL;
		public string protocolVersion;
		public string adminEmail;
		public string earliestDatestamp;
		public string deletedRecord;
		public string granularity;
	}

	/// <summary>
	/// Holds the token text trimmed of white space; the client sends it back unchanged as the
	/// resumptionToken argument.
	/// </summary>
	public class ResumptionToken
	{
		public string resumptionToken;
	}

	public class OAI_LIST
	{
		public string setSpec;
		public string setName;
	}

	public class ListSet
	{
		/// <summary>
		/// OAI_LIST items
		/// </summary>
		public ArrayList listset = new ArrayList();
		/// <summary>
		/// Null when the answer had no token or an empty one, so these sets are the last page.
		/// </summary>
		public ResumptionToken token;
	}

	public class MetadataFormat
	{
		public string metadataPrefix;
		public string schema;
		public string metadataNamespace;
	}

	public class ListMetadataFormats
	{
		/// <summary>
		/// MetadataFormat items
		/// </summary>
		public ArrayList formats = new ArrayList();
	}

	public class Header
	{
		public string identifier;
		public string datestamp;
		/// <summary>
		/// The header's setSpec values as strings, in document order; empty when the item is in no
		/// set.
		/// </summary>
		public ArrayList setSpec = new ArrayList();
		/// <summary>
		/// "deleted", or null
		/// </summary>
		public string status;
	}

	public class Identifiers
	{
		public Header header;
	}

	public class ListIdentifier
	{
		/// <summary>
		/// Identifiers items
		/// </summary>
		public ArrayList record = new ArrayList();
		public ResumptionToken token;

		/// <summary>
		/// Counts the headers of this page only, not of the following resumption pages.
		/// </summary>
		public int count()
		{
			return record.Count;
		}
	}

	/// <summary>
	/// The Dublin Core elements of a record, a list of values each.
	/// </summary>
	public class OAI_DC
	{
		/// <summary>
		/// The client finds these fields by reflection on each dc element's local name. A field
		/// must stay a public ArrayList named exactly like its element, or that element is no
		/// longer collected.
		/// </summary>
		public ArrayList title = new ArrayList();
		public ArrayList creator = new ArrayList();
		public ArrayList subject = new ArrayList();
		public ArrayList description = new ArrayList();
		public ArrayList publisher = new ArrayList();
		public ArrayList contributor = new ArrayList();
		public ArrayList date = new ArrayList();
		public ArrayList type = new ArrayList();
		public ArrayList format = new ArrayList();
		public ArrayList identifier = new ArrayList();
		public ArrayList source = new ArrayList();
		public ArrayList language = new ArrayList();
		public ArrayList relation = new ArrayList();
		public ArrayList coverage = new ArrayList();
		public ArrayList rights = new ArrayList();
	}

	public class Record
	{
		public Header header;
		/// <summary>
		/// Never null, because the client adds to these lists without checking.
		/// </summary>
		public OAI_DC metadata = new OAI_DC();
	}
}
