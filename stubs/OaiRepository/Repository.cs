// The stand-in for an institutional repository: a small OAI-PMH data provider on 127.0.0.1 that
// computes every answer from its data file (repository.xml) and the request. It is no part of
// HarvestManager; it lets the harvest run where no real repository can be reached.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace OaiRepository
{
	public class Repository
	{
		private const int PageSize = 3;
		private XmlDocument data = new XmlDocument();
		private HttpListener listener = new HttpListener();

		public Repository(string dataFile)
		{
			data.Load(dataFile);
		}

		/// <summary>
		/// Usage: mono OaiRepository.exe PORT DATAFILE
		/// </summary>
		public static void Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.WriteLine("Usage: mono OaiRepository.exe PORT DATAFILE");
				return;
			}
			new Repository(args[1]).Start(int.Parse(args[0]));
			Console.WriteLine("Serving http://127.0.0.1:" + args[0] + "/oai");
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Serves http://127.0.0.1:port/oai on a background thread until Stop.
		/// </summary>
		public void Start(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Thread thread = new Thread(new ThreadStart(Serve));
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return; // stopped
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
					context.Response.Abort();
				}
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			if (context.Request.Url.AbsolutePath != "/oai")
			{
				response.StatusCode = 404;
				response.Close();
				return;
			}
			NameValueCollection query = context.Request.QueryString;
			response.ContentType = "text/xml; charset=utf-8";
			XmlTextWriter writer = new XmlTextWriter(response.OutputStream, new UTF8Encoding(false));
			writer.WriteStartDocument();
			writer.WriteStartElement("OAI-PMH", "http://www.openarchives.org/OAI/2.0/");
			writer.WriteElementString("responseDate", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"));
			writer.WriteStartElement("request");
			foreach (string key in query.AllKeys)
			{
				if (key != null) writer.WriteAttributeString(key, query[key]);
			}
			string baseURL = context.Request.Url.GetLeftPart(UriPartial.Path);
			writer.WriteString(baseURL);
			writer.WriteEndElement();

			// Each verb checks its arguments before it writes, and returns the error code instead.
			string error;
			// Arguments beyond those a verb reads are never checked, so an unknown or repeated
			// argument, an Identify with arguments, or a resumptionToken sent with other arguments
			// is served as usual, where OAI-PMH answers badArgument.
			switch (query["verb"])
			{
				case "Identify": error = Identify(writer, baseURL); break;
				case "ListSets": error = ListSets(writer, query); break;
				// Any identifier argument is ignored and every format is listed, where OAI-PMH
				// lists only that item's formats and gives idDoesNotExist for an unknown one.
				case "ListMetadataFormats": error = ListMetadataFormats(writer); break;
				case "ListIdentifiers": error = ListIdentifiers(writer, query); break;
				case "GetRecord": error = GetRecord(writer, query); break;
				default: error = "badVerb"; break;
			}
			if (error != null)
			{
				writer.WriteStartElement("error");
				writer.WriteAttributeString("code", error);
				writer.WriteString(error);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Close();
			response.Close();
		}

		private string Identify(XmlTextWriter writer, string baseURL)
		{
			writer.WriteStartElement("Identify");
			foreach (XmlElement field in data.DocumentElement.SelectNodes("Identify/*"))
			{
				writer.WriteElementString(field.LocalName, field.InnerText);
				if (field.LocalName == "repositoryName") writer.WriteElementString("baseURL", baseURL);
			}
			writer.WriteEndElement();
			return null;
		}

		private string ListSets(XmlTextWriter writer, NameValueCollection query)
		{
			// All sets fit on one page, so no resumption token is ever handed out.
			if (query["resumptionToken"] != null) return "badResumptionToken";
			XmlNodeList sets = data.DocumentElement.SelectNodes("set");
			if (sets.Count == 0) return "noSetHierarchy";
			writer.WriteStartElement("ListSets");
			foreach (XmlElement set in sets)
			{
				writer.WriteStartElement("set");
				writer.WriteElementString("setSpec", set.GetAttribute("setSpec"));
				writer.WriteElementString("setName", set.GetAttribute("setName"));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			return null;
		}

		private string ListMetadataFormats(XmlTextWriter writer)
		{
			writer.WriteStartElement("ListMetadataFormats");
			foreach (XmlElement format in data.DocumentElement.SelectNodes("metadataFormat"))
			{
				writer.WriteStartElement("metadataFormat");
				writer.WriteElementString("metadataPrefix", format.GetAttribute("metadataPrefix"));
				writer.WriteElementString("schema", format.GetAttribute("schema"));
				writer.WriteElementString("metadataNamespace", format.GetAttribute("metadataNamespace"));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			return null;
		}

		/// <summary>
		/// A resumption token carries the offset of the next page and the arguments of the first
		/// request: "offset|metadataPrefix|from|until|set".
		/// </summary>
		private string ListIdentifiers(XmlTextWriter writer, NameValueCollection query)
		{
			string[] state;
			int offset = 0;
			string token = query["resumptionToken"];
			if (token != null)
			{
				state = token.Split('|');
				if (state.Length != 5 || !int.TryParse(state[0], out offset)) return "badResumptionToken";
			}
			else
			{
				state = new string[] { "0", query["metadataPrefix"], query["from"], query["until"], query["set"] };
				if (state[1] == null) return "badArgument";
			}
			// A from and until of different granularity, such as a day and a second, are accepted
			// here, where OAI-PMH answers badArgument.
			if (!IsDatestamp(state[2]) || !IsDatestamp(state[3])) return "badArgument";
			if (!Disseminates(state[1])) return "cannotDisseminateFormat";

			ArrayList matches = new ArrayList();
			foreach (XmlElement record in data.DocumentElement.SelectNodes("record"))
			{
				string datestamp = record.GetAttribute("datestamp");
				string setSpecs = " " + record.GetAttribute("setSpec") + " ";
				if (Given(state[2]) && Compare(datestamp, state[2]) < 0) continue;
				if (Given(state[3]) && Compare(datestamp, state[3]) > 0) continue;
				// A set argument on a data file with no set is merely filtered on, giving
				// noRecordsMatch, where OAI-PMH answers noSetHierarchy.
				if (Given(state[4]) && setSpecs.IndexOf(" " + state[4] + " ") == -1) continue;
				matches.Add(record);
			}
			if (matches.Count == 0) return "noRecordsMatch";
			if (offset >= matches.Count) return "badResumptionToken";

			writer.WriteStartElement("ListIdentifiers");
			for (int i = offset; i < matches.Count && i < offset + PageSize; i++)
			{
				WriteHeader(writer, (XmlElement)matches[i]);
			}
			if (offset + PageSize < matches.Count)
				writer.WriteElementString("resumptionToken", (offset + PageSize) + "|" + state[1] + "|" + state[2] + "|" + state[3] + "|" + state[4]);
			else if (token != null)
				writer.WriteElementString("resumptionToken", "");
			writer.WriteEndElement();
			return null;
		}

		private string GetRecord(XmlTextWriter writer, NameValueCollection query)
		{
			string identifier = query["identifier"];
			string metadataPrefix = query["metadataPrefix"];
			if (identifier == null || metadataPrefix == null) return "badArgument";
			XmlElement found = null;
			foreach (XmlElement record in data.DocumentElement.SelectNodes("record"))
			{
				if (record.GetAttribute("identifier") == identifier) found = record;
			}
			if (found == null) return "idDoesNotExist";
			if (!Disseminates(metadataPrefix)) return "cannotDisseminateFormat";

			writer.WriteStartElement("GetRecord");
			writer.WriteStartElement("record");
			WriteHeader(writer, found);
			if (found.GetAttribute("status") != "deleted")
			{
				writer.WriteStartElement("metadata");
				writer.WriteStartElement("oai_dc", "dc", "http://www.openarchives.org/OAI/2.0/oai_dc/");
				writer.WriteAttributeString("xmlns", "dc", null, "http://purl.org/dc/elements/1.1/");
				foreach (XmlElement element in found.SelectNodes("*"))
				{
					element.WriteTo(writer);
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			return null;
		}

		private void WriteHeader(XmlTextWriter writer, XmlElement record)
		{
			writer.WriteStartElement("header");
			if (record.GetAttribute("status").Length > 0) writer.WriteAttributeString("status", record.GetAttribute("status"));
			writer.WriteElementString("identifier", record.GetAttribute("identifier"));
			writer.WriteElementString("datestamp", record.GetAttribute("datestamp"));
			foreach (string setSpec in record.GetAttribute("setSpec").Split(' '))
			{
				if (setSpec.Length > 0) writer.WriteElementString("setSpec", setSpec);
			}
			writer.WriteEndElement();
		}

		private bool Disseminates(string metadataPrefix)
		{
			foreach (XmlElement format in data.DocumentElement.SelectNodes("metadataFormat"))
			{
				if (format.GetAttribute("metadataPrefix") == metadataPrefix) return true;
			}
			return false;
		}

		private static bool Given(string value)
		{
			return value != null && value.Length > 0;
		}

		/// <summary>
		/// An absent argument passes; a given one is a day or a second in UTC.
		/// </summary>
		private static bool IsDatestamp(string value)
		{
			DateTime parsed;
			return !Given(value) || DateTime.TryParseExact(value, new string[] { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ssZ" },
				CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed);
		}

		/// <summary>
		/// Compares a datestamp with a bound at the bound's granularity, so a day bound takes in
		/// the whole day.
		/// </summary>
		private static int Compare(string datestamp, string bound)
		{
			return string.CompareOrdinal(datestamp.Substring(0, Math.Min(datestamp.Length, bound.Length)), bound);
		}
	}
}
