using System;
using System.Collections;
using System.Reflection;
using System.Xml;

namespace oai
{
	/// <summary>
	/// Client of an OAI-PMH repository: each verb is a HTTP GET request to the base URL, and the
	/// answer is parsed into the classes of Responses.cs.
	/// </summary>
	public class OAI
	{
		private string baseURL;
		private XmlNamespaceManager nsmgr;

		public OAI(string url)
		{
			baseURL = url;
		}

		public Identify identify()
		{
			XmlNode node = Request("Identify", "");
			if (node == null) return null;

			Identify identify = new Identify();
			identify.repositoryName = Text(node, "oai:repositoryName");
			identify.baseURL = Text(node, "oai:baseURL");
			identify.protocolVersion = Text(node, "oai:protocolVersion");
			identify.adminEmail = Text(node, "oai:adminEmail");
			identify.earliestDatestamp = Text(node, "oai:earliestDatestamp");
			identify.deletedRecord = Text(node, "oai:deletedRecord");
			identify.granularity = Text(node, "oai:granularity");
			return identify;
		}

		/// <summary>
		/// A null token asks for the first page.
		/// </summary>
		public ListSet ListSets(ResumptionToken token)
		{
			XmlNode node = Request("ListSets", (token == null) ? "" : Argument("resumptionToken", token.resumptionToken));
			if (node == null) return null;

			ListSet list = new ListSet();
			foreach (XmlNode set in node.SelectNodes("oai:set", nsmgr))
			{
				OAI_LIST item = new OAI_LIST();
				item.setSpec = Text(set, "oai:setSpec");
				item.setName = Text(set, "oai:setName");
				list.listset.Add(item);
			}
			list.token = Token(node);
			return list;
		}

		public ListMetadataFormats listMetadataFormats()
		{
			XmlNode node = Request("ListMetadataFormats", "");
			if (node == null) return null;

			ListMetadataFormats list = new ListMetadataFormats();
			foreach (XmlNode format in node.SelectNodes("oai:metadataFormat", nsmgr))
			{
				MetadataFormat item = new MetadataFormat();
				item.metadataPrefix = Text(format, "oai:metadataPrefix");
				item.schema = Text(format, "oai:schema");
				item.metadataNamespace = Text(format, "oai:metadataNamespace");
				list.formats.Add(item);
			}
			return list;
		}

		/// <summary>
		/// A null or empty from or until is left out of the request.
		/// </summary>
		public ListIdentifier ListIdenifiers(string metadataPrefix, string from, string until)
		{
			return ReadListIdentifiers(Argument("metadataPrefix", metadataPrefix) + Argument("from", from) + Argument("until", until));
		}

		public ListIdentifier ListIdenifiers(ResumptionToken token)
		{
			return ReadListIdentifiers(Argument("resumptionToken", token.resumptionToken));
		}

		public Record GetRecord(string identifier, string metadataPrefix)
		{
			XmlNode node = Request("GetRecord", Argument("identifier", identifier) + Argument("metadataPrefix", metadataPrefix));
			if (node == null) return null;

			Record record = new Record();
			record.header = ReadHeader(node.SelectSingleNode("oai:record/oai:header", nsmgr));
			// Each Dublin Core element goes to the OAI_DC field of its name; a deleted record has
			// no metadata and keeps every list empty.
			foreach (XmlNode element in node.SelectNodes("oai:record/oai:metadata//dc:*", nsmgr))
			{
				FieldInfo field = typeof(OAI_DC).GetField(element.LocalName);
				if (field != null) ((ArrayList)field.GetValue(record.metadata)).Add(element.InnerText);
			}
			return record;
		}

		private ListIdentifier ReadListIdentifiers(string arguments)
		{
			XmlNode node = Request("ListIdentifiers", arguments);
			if (node == null) return null;

			ListIdentifier list = new ListIdentifier();
			foreach (XmlNode header in node.SelectNodes("oai:header", nsmgr))
			{
				Identifiers identifiers = new Identifiers();
				identifiers.header = ReadHeader(header);
				list.record.Add(identifiers);
			}
			list.token = Token(node);
			return list;
		}

		/// <summary>
		/// Returns the element named after the verb, or null for an OAI-PMH error answer
		/// (noRecordsMatch, idDoesNotExist, ...). A failed connection or an answer that is not
		/// OAI-PMH throws.
		/// </summary>
		private XmlNode Request(string verb, string arguments)
		{
			string url = baseURL + "?verb=" + verb + arguments;
			XmlDocument document = new XmlDocument();
			document.Load(url);
			nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace("oai", "http://www.openarchives.org/OAI/2.0/");
			nsmgr.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
			if (document.SelectSingleNode("oai:OAI-PMH", nsmgr) == null)
				throw new XmlException("No OAI-PMH answer from " + url);
			return document.SelectSingleNode("oai:OAI-PMH/oai:" + verb, nsmgr);
		}

		private string Argument(string name, string value)
		{
			if (value == null || value.Length == 0) return "";
			return "&" + name + "=" + Uri.EscapeDataString(value);
		}

		private string Text(XmlNode node, string xpath)
		{
			XmlNode found = node.SelectSingleNode(xpath, nsmgr);
			return (found == null) ? null : found.InnerText;
		}

		private Header ReadHeader(XmlNode node)
		{
			Header header = new Header();
			header.identifier = Text(node, "oai:identifier");
			header.datestamp = Text(node, "oai:datestamp");
			foreach (XmlNode setSpec in node.SelectNodes("oai:setSpec", nsmgr))
			{
				header.setSpec.Add(setSpec.InnerText);
			}
			XmlAttribute status = node.Attributes["status"];
			header.status = (status == null) ? null : status.Value;
			return header;
		}

		/// <summary>
		/// An empty resumptionToken element marks the last page, as does none.
		/// </summary>
		private ResumptionToken Token(XmlNode list)
		{
			string text = Text(list, "oai:resumptionToken");
			if (text == null || text.Trim().Length == 0) return null;
			ResumptionToken token = new ResumptionToken();
			token.resumptionToken = text.Trim();
			return token;
		}
	}
}
