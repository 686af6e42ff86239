using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.IO;

// Create a ListOfIR and write the Identify data to the advanced setting file
namespace HarvestManager
{
	/// <summary>
	/// Builds the list of repositories found in a folder.
	/// </summary>
	public class CreateListOfIRs
	{
		private string[] IRDirectories;
		private ReportProgress ReportEvent;
		public ListOfIRs listOfIRs = new ListOfIRs();

		/// <summary>
		/// Constructor
		/// </summary>
		public CreateListOfIRs(string folder)
		{
			IRDirectories = Directory.GetDirectories(folder);
			// The scan runs before ReportEvent is set, so getIRList must not use it.
			if(IRDirectories.Length>0) { getIRList();}
			ReportEvent = new ReportProgress(folder);
		}

		/// <summary>
		/// Get the stored advanced settings
		/// </summary>
		public ArrayList GatherSettings
		{
			get
			{
				ArrayList setOfIRSettings = new ArrayList();
				foreach(ListOfIRs.RecordRow ir in listOfIRs.Record)
				{
					ListSets irSettings = new ListSets();
					// Directory always ends in a backslash, so the file name can be appended
					// directly.
					string fileIRsettings = ir.Directory + "ListSets.xml";
					if(File.Exists(fileIRsettings)) 
						irSettings.ReadXml(fileIRsettings);
					else
					{ // Set the defaults
						ListSets.HarvestOptionsRow ho = irSettings.HarvestOptions.NewHarvestOptionsRow();
						ho.SetParentRow(null); // Must be an orphan row
						irSettings.HarvestOptions.AddHarvestOptionsRow(ho);
						// Accepting first means the defaults written out carry no pending-change
						// state.
						irSettings.AcceptChanges();
						irSettings.WriteXml(fileIRsettings);		
						MessageBox.Show("No IR harvesting settings have been found in:\r\n"+
							"Folder: " + ir.Directory + 
							"\r\n\r\nThe following settings are default:\r\n" +
							"DateStamp: " + ir.LastHarvest + "(the datestamp of this IR's conception)\r\n" +
							"SetSpecs: none\r\nMetadata format: oai_dc",
							"No harvest settings. New repository found?");
					}
					setOfIRSettings.Add(irSettings);
				}	
				// Callers get null rather than an empty list when no repository is listed.
				return ((setOfIRSettings.Count!=0) ? setOfIRSettings: null);
			}
		}

		/// <summary>
		/// Retrieval of XML node values from an XML document for an XML namespace
		/// </summary>
		private string GetXmlWithXpath(XmlDocument document, string xpath)
		{ 
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace("ns", "http://www.openarchives.org/OAI/2.0/");
			XmlNode node = document.SelectSingleNode(xpath, nsmgr);
			return (node == null) ? null : node.InnerXml;
		}

		/// <summary>
		/// Creates an dataset with the parsed info from the Identity file
		/// </summary>
		private void getIRList()
		{
			foreach(string listed in IRDirectories)
			{
				// Mono lists an entry as "folder\/name"; the name then follows the last backslash.
				string folder = listed.Replace(@"\/", @"\");
				ListOfIRs.RecordRow ir = listOfIRs.Record.NewRecordRow();
				ir.SetParentRow(null); // Must be an orphan row
				int posLastBackSlash = folder.LastIndexOf(@"\");
				string irName = folder.Substring(posLastBackSlash+1);

				string fileIdentifyXML = folder + @"\Identify.xml";

				//Check if the file Identify.xml exists and isn't in "Ready to harvest" path
				ir.IsReady = File.Exists(fileIdentifyXML) && (fileIdentifyXML.IndexOf(@"\Institutional repositories\_")==-1);
				if(ir.IsReady) 
				{
					//Read the XML
					XmlDocument docIdentifyXML = new XmlDocument();
					try
					{
						docIdentifyXML.Load(fileIdentifyXML);
					}
					catch(XmlException)
					{
						// A malformed or partly written Identify.xml counts as one without a
						// baseURL: this repository is left out and the scan continues.
						docIdentifyXML = new XmlDocument();
					}

					string baseURL = GetXmlWithXpath(docIdentifyXML, "ns:OAI-PMH/ns:Identify/ns:baseURL");
					if(baseURL != null)
					{
						int removeBaseURL = baseURL.IndexOf(@"/", 8);
						string request = GetXmlWithXpath(docIdentifyXML, "ns:OAI-PMH/ns:request");
						string origin = (request == null) ? baseURL : request;
						int removeOrigin = origin.IndexOf(@"/", 8);
						// With no slash after the host part, the path is empty.
						if (removeBaseURL == -1) removeBaseURL = baseURL.Length;
						if (removeOrigin == -1) removeOrigin = origin.Length;
						string url = baseURL.Substring(0, removeBaseURL) + origin.Substring(removeOrigin);
						ir.URL = url;
						ir.Name = irName;
						ir.Directory = folder +@"\";
						string earliestDatestamp = GetXmlWithXpath(docIdentifyXML, "ns:OAI-PMH/ns:Identify/ns:earliestDatestamp");
						ir.earliestDatestamp = (earliestDatestamp == null) ? "YYYY-MM-DD" : earliestDatestamp;
						string granularity = GetXmlWithXpath(docIdentifyXML, "ns:OAI-PMH/ns:Identify/ns:granularity");
						ir.granularity = (granularity == null) ? "YYYY-MM-DD" : granularity;
					}
					else ir.IsReady = false;
				}
				else
				{
					// Fill with defaults
					ir.Name = irName;
					ir.LastHarvest = "earliestDatestamp";
					ir.URL = "undefined";
					ir.Directory = folder+@"\";
					ir.granularity = "YYYY-MM-DD";
				}

				// Only ready rows are added to the table; the defaults filled in above are never
				// stored.
				if(ir.IsReady)
				{
					try
					{
						listOfIRs.Record.AddRecordRow(ir);
					}
					catch(Exception)
					{
						// A row the table rejects on adding, such as a duplicate name, is dropped
						// and the scan continues.
						ir.IsReady = false;			
					}
				}
			}
			listOfIRs.AcceptChanges();
		}
	}
}
