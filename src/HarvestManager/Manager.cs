/*
 * Runs an OAI-PMH harvest through a queue of files. Each request is a Verbs dataset written as XML
 * into the Tray folder, and a worker loop reads those files back and executes them. RunHarvest
 * seeds the tray with ListIdentifiers requests for each ready repository. ListIdentifiers turns
 * each returned header into a GetRecord tray file, plus a follow-up file for any resumption token.
 * GetRecord writes the record below the repository's GetRecord folder, and failures are moved to
 * Tray\Delayed. GetListIRs must be read before RunHarvest or the tray loop, since both use the
 * list field it fills.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using oai;

namespace HarvestManager
{
	public class Manager
	{

		/// <summary>
		/// Set only by GetListIRs. RunHarvest reads its settings and records by position, and the
		/// tray loop's exit test counts its records.
		/// </summary>
		private CreateListOfIRs list;
		private ReportProgress ReportEvent;
		private string baseDirectory;
		private string IRDirectory;
		private string TrayDirectory;
		/// <summary>
		/// The one background worker running PerformHarvestQueriesFromTray, or null when Harvest
		/// has not started one or has stopped it.
		/// </summary>
		private Thread harvestThread;
		/// <summary>
		/// Counter added to each tray file name so that requests written within the same second get
		/// distinct names. It is never reset.
		/// </summary>
		private int trayOrder = 0;
        /// <summary>
        /// Tested by the tray loop after each pass, so setting it false lets the loop end on its
        /// own. The loop clears it when it finishes.
        /// </summary>
        private bool harvestIsActive = false;
        /// <summary>
        /// When true, ListIdentifiers queues a GetRecord even if the record file, or its Invalid
        /// variant, already exists.
        /// </summary>
        public bool OverwriteRecords = false;
        /// <summary>
        /// The repository whose URL the Get methods use and whose folder UpdateListSets writes to.
        /// RunHarvest sets it for each settings entry.
        /// </summary>
        public ListOfIRs.RecordRow CurrentIR;

		/// <param name="folder">
		/// Path for the folder, that must exist
		/// </param>
		public Manager(string folder)
		{
			BaseDirectory = folder + "\\";
			if (baseDirectory == null) return;
			// The folder must already exist: the ReportProgress constructor appends its header to
			// a log file there before InitializeDirectories gets to create anything.
			ReportEvent = new ReportProgress(baseDirectory);
			InitializeDirectories();
		}

		private string BaseDirectory
		{
			// Collapses each doubled backslash into one in a single pass, so a folder given with
			// or without a trailing backslash ends with exactly one after the constructor adds its
			// own.
			set { baseDirectory = value.Replace("\\\\", "\\"); }
		}

		public bool Harvest
		{
			set 
            {
                // The flag is stored before the thread is touched, so a running loop sees the new
                // value at its next exit test.
                harvestIsActive = value;
                
                if (value == false) {
					if (harvestThread != null)
					{
						harvestThread.Abort();
						// Join waits until the aborted thread has really ended, so a later true
						// cannot start a second worker while the first is still running.
						harvestThread.Join();
						harvestThread = null;
					}
				}
				else
				{//Start..
					if (harvestThread == null)
					{
						harvestThread = new Thread(new ThreadStart(PerformHarvestQueriesFromTray));
						harvestThread.Start();
					}
				}
			}
		}

		/// <summary>
		/// Serializes the request as a tray file named verb.metadataPrefix.UTC-stamp.counter.xml.
		/// Only the first row supplies the name. The tray loop's exit test counts files whose names
		/// begin with "ListIdentifiers.", so the verb must lead the name.
		/// </summary>
		public Verbs Request 
		{
			set 
			{
                string timeStamp = DateTime.UtcNow.ToString("yyyyMMddThhmmss")+"Z";
				trayOrder++;
                // The counter is padded to three digits, so 7 becomes "007". From 1000 on, it
                // simply grows longer.
                string fileName = TrayDirectory +
                                value.request[0].verb         +
                                "."                             +
                                value.request[0].metadataPrefix +
                                "."                             +
                                timeStamp                       +
                                "."                             +
                                trayOrder.ToString("000")       +
                                ".xml";
				
                value.WriteXml(fileName);
			}
		}

		public CreateListOfIRs GetListIRs 
		{
			get 
            {
				// A fresh list is built from the repository folders on every read, replacing the
				// field.
				list = new CreateListOfIRs(this.IRDirectory);

				foreach(ListOfIRs.RecordRow ir in list.listOfIRs.Record) {
					// Each LastHarvest is replaced by the newer of itself and the repository's
					// DateStamp.txt, which LastGoodDateStamp may create or update.
					ir.LastHarvest = LastGoodDateStamp(ir.Directory, ir.LastHarvest);
				}
				// Marks the refreshed values as unchanged, so they do not count as pending edits
				// in the dataset.
				list.listOfIRs.AcceptChanges();
				return list;
			}
		}

        /// <summary>
        /// Build IR structure
        /// </summary>
		private void InitializeDirectories() 
		{

			// Creates the base, Tray, Tray\Delayed and repositories folders, then a GetRecord
			// folder inside each repository folder that already exists.
			if (!Directory.Exists(baseDirectory)) Directory.CreateDirectory(baseDirectory);

			TrayDirectory = baseDirectory + "Tray\\";
			if (!Directory.Exists(TrayDirectory)) Directory.CreateDirectory(TrayDirectory);

			string DelayedDirectory = TrayDirectory + "Delayed\\";
			if (!Directory.Exists(DelayedDirectory)) Directory.CreateDirectory(DelayedDirectory);

			IRDirectory = baseDirectory + "Institutional repositories\\";
			if (!Directory.Exists(IRDirectory)) Directory.CreateDirectory(IRDirectory);

			//each IR's GetRecords dierctory
			foreach (string dir in Directory.GetDirectories(IRDirectory))  {
				// GetDirectories returns paths without a trailing separator, so one is added here.
				// Elsewhere, repository paths are joined to file names with no separator and are
				// expected to end with a backslash.
				string getRecordsDir = dir + "\\GetRecord\\";
				if (!Directory.Exists(getRecordsDir)) Directory.CreateDirectory(getRecordsDir);
			}
		}

		/// <summary>
		/// CurrentIR must be set. Any failure is logged and turned into a null result, and the two
		/// methods below work the same way.
		/// </summary>
		public Identify GetIdentifier() 
		{
			string url = CurrentIR.URL;
			try 
			{
				OAI oaiInstance = new OAI(url);
				return oaiInstance.identify();
			}
			catch (Exception e) 
			{
				ReportEvent.exception = e;
				return null;
			}
		}

		public ListSet GetListSets(ResumptionToken token) 
		{
			string url = CurrentIR.URL;

			try 
			{
				OAI oaiInstance = new OAI(url);
				// A null token asks for the first page, and the page's own token asks for the next
				// one.
				return oaiInstance.ListSets(token);
			}
			catch (Exception e) 
			{
				ReportEvent.exception = e;
				return null;
			}
		}

		public ListMetadataFormats GetListMetadataPrefici() 
		{
			string url = CurrentIR.URL;
			try 
			{
				OAI oaiInstance = new OAI(url);
				return oaiInstance.listMetadataFormats();
			}
			catch (Exception e) 
			{
				ReportEvent.exception = e;
				return null;
			}
		}

		private void UpdateListSets() 
		{
			//we'll only update once in a week
			string file;
			// The set list is refreshed at most once in seven days. A file written 6 days and 23
			// hours ago gives Days = 6 and is kept, while one 7 days old is rewritten.
			string searchTablesDirectory = CurrentIR.Directory + "Search tables and weights\\";
			if (!Directory.Exists(searchTablesDirectory)) Directory.CreateDirectory(searchTablesDirectory);
			file = CurrentIR.Directory + "Search tables and weights\\ListSets.xml";
            
			if (File.Exists(file)) {
				TimeSpan old = DateTime.Now - File.GetLastWriteTime(file);
				if (old.Days < 7) return;
			}
			// UTF8Encoding(false) writes no byte order mark. The file is opened before any page is
			// fetched, so a failure on the first page still leaves an empty ListSets element with
			// a fresh write time.
			XmlTextWriter writer = new XmlTextWriter(file, new UTF8Encoding(false));
			writer.WriteStartDocument();
			writer.WriteStartElement("OAI-PMH");

			writer.WriteStartElement("ListSets");
			ResumptionToken token = null;
			// Pages through the set list, following resumption tokens until none is returned or a
			// page cannot be fetched.
			do 
			{
				ListSet list = GetListSets(token);
				if (list != null) 
				{
					foreach (OAI_LIST l in list.listset) 
					{
						writer.WriteStartElement("set");//	<set>
						writer.WriteElementString("setSpec", l.setSpec);
						writer.WriteElementString("setName", l.setName);
						writer.WriteEndElement();//	</set>
					}
					token = list.token;
				}
				else token = null;
			} while (token != null);

			writer.WriteEndElement();//</ListSets>

			writer.WriteEndElement();//</OAI-PMH>
			writer.WriteEndDocument();
			writer.Close();
		}
		
        /// <summary>
        /// Prepares the harvest. I.e. fills trays with requests
        /// </summary>
		public void RunHarvest() 
		{
			// GatherSettings is matched to listOfIRs.Record by position, and count tracks that
			// position. It starts at -1 so the first increment gives 0.
			ArrayList settings = list.GatherSettings;

            int count = -1;
            if (settings != null)
            {
                foreach (ListSets CurrentIRHarvestSettings in settings)
                {
                    count++;
                    CurrentIR = list.listOfIRs.Record[count];
                    // Skipping an unready repository happens after count has advanced, so the
                    // pairing of settings and records stays aligned.
                    if (!CurrentIR.IsReady) continue;
                    UpdateListSets();

                    Verbs request = new Verbs();
                    // MetadataFormatOption 0 queues a single oai_dc request. Any other value
                    // queues one request for each metadata format listed in the settings.
                    if (CurrentIRHarvestSettings.HarvestOptions[0].MetadataFormatOption == 0)
                    {
                        Verbs.requestRow row = request.request.NewrequestRow();
                        row.SetParentRow(null);
                        row.request_Text = CurrentIR.URL;
                        row.verb = "ListIdentifiers";
                        row.sender = CurrentIR.Directory;
                        CurrentIR.LastHarvest = LastGoodDateStamp(CurrentIR.Directory, CurrentIR.LastHarvest);
                        row.metadataPrefix = "oai_dc";
                        // The pattern is cut to the length of the repository's granularity:
                        // "YYYY-MM-DD" is 10 characters and gives "yyyy-MM-dd", while the
                        // 20-character second granularity keeps the whole pattern.
                        string format = ("yyyy-MM-ddTHH:mm:ssZ").Substring(0, CurrentIR.granularity.Length);


                        // DateStampOption 0 harvests from just after the last harvest. Option 1
                        // uses the fixed range in the settings, and any other value leaves both
                        // bounds unset.
                        switch (CurrentIRHarvestSettings.HarvestOptions[0].DateStampOption)
                        {
                            case 0:
                                // The next stamp is parsed and reformatted, so it always matches
                                // the repository's granularity.
                                string next = GetNextDateStamp(CurrentIR.LastHarvest, CurrentIR.earliestDatestamp, CurrentIR.granularity);
                                row.from = DateTime.Parse(next).ToString(format);
                                break;
                            case 1:
                                string from = CurrentIRHarvestSettings.DateStamp[0].from;
                                string until = CurrentIRHarvestSettings.DateStamp[0].until;

                                // A bound that is not given stays null and is left out of the request.
                                row.from = (from == null) ? null : DateTime.Parse(from).ToString(format);
                                row.until = (until == null) ? null : DateTime.Parse(until).ToString(format);
                                break;
                        }

                        request.request.AddrequestRow(row);
                        // Writing the request produces its tray file. Clear empties the dataset
                        // before it is reused, because the tray loop acts only on files holding
                        // exactly one row.
                        this.Request = request;
                        request.Clear();
                    }
                    else
                    {
                        foreach (ListSets.metadataFormatRow format in CurrentIRHarvestSettings.metadataFormat)
                        {
                            Verbs.requestRow row = request.request.NewrequestRow();
                            row.SetParentRow(null);
                            row.request_Text = CurrentIR.URL;
                            row.verb = "ListIdentifiers";
                            row.sender = CurrentIR.Directory;
                            CurrentIR.LastHarvest = LastGoodDateStamp(CurrentIR.Directory, CurrentIR.LastHarvest);
                            row.metadataPrefix = format.metadataPrefix;

                            switch (CurrentIRHarvestSettings.HarvestOptions[0].DateStampOption)
                            {
                                case 0:
                                    // In this branch, the next stamp and the settings' range are
                                    // passed as they are, without reformatting to the granularity.
                                    row.from = GetNextDateStamp(CurrentIR.LastHarvest, CurrentIR.earliestDatestamp, CurrentIR.granularity);
                                    break;
                                case 1:
                                    row.from = CurrentIRHarvestSettings.DateStamp[0].from;
                                    row.until = CurrentIRHarvestSettings.DateStamp[0].until;
                                    break;
                            }

                            request.request.AddrequestRow(row);
                            this.Request = request;
                            request.Clear();
                        }
                    }
                }
            }
		}
		#region HarvestMethods

        /// <summary>
        /// Implements of OAI verb ListIdentifier
        /// </summary>
		private void ListIdentifiers(Verbs.requestRow ListIdentifierRow, string trayFile) 
		{
			//move a delayed file out of Tray
			string trayFileDelayed = trayFile.Replace(TrayDirectory, TrayDirectory + "Delayed\\");
			string requestFile = trayFile.Replace(TrayDirectory, ListIdentifierRow.sender + "Request history\\");

			// The filters come from the sender's ListSets.xml. Without that file the method
			// returns at once and leaves the tray file in place, so a later pass reads it again.
			ListSets CurrentIRHarvestSettings = new ListSets ();
			string setFile = ListIdentifierRow.sender + "ListSets.xml";

            if (!File.Exists(setFile)) return;
            CurrentIRHarvestSettings.ReadXml(setFile);

            // The request's own range is copied into the in-memory settings, so passFilter's date
            // check uses this request's bounds. The settings file itself is not rewritten.
            if (CurrentIRHarvestSettings.DateStamp.Count == 1)
            {
                CurrentIRHarvestSettings.DateStamp[0].from  = ListIdentifierRow.from;
                CurrentIRHarvestSettings.DateStamp[0].until = ListIdentifierRow.until;
            }

                
			OAI oai = new OAI(ListIdentifierRow.request_Text);
            
            ListIdentifier list = null;
			// A request without a token is a first page. A request with a token continues an
			// earlier list, and a failure in either case moves the tray file to Delayed.
			if (ListIdentifierRow.ResumptionToken == null)
			{
				try
				{
					list = oai.ListIdenifiers (ListIdentifierRow.metadataPrefix, 
						ListIdentifierRow.from, ListIdentifierRow.until);
				}
				catch (Exception e) 
				{
					ReportEvent.exception = e;
					//Move File to TrayDelayed
					MoveFile(trayFile,trayFileDelayed);
					ReportEvent.Event = "Cannot verb ListIdentifier for "+ ListIdentifierRow.request_Text + "\r\nSender: " + ListIdentifierRow.sender;
					return;
				}
			}
			else
			{
				ResumptionToken token = new ResumptionToken();
				token.resumptionToken = ListIdentifierRow.ResumptionToken;
				try 
				{
					list = oai.ListIdenifiers (token);
				}
				catch (Exception e) 
				{
					ReportEvent.exception = e;
					//Move File to TrayDelayed
					MoveFile(trayFile,trayFileDelayed);
					ReportEvent.Event = "Cannot verb ListIdentifier for " + ListIdentifierRow.request_Text + 
						"\r\nResumptionToken: " + ListIdentifierRow.ResumptionToken  + 
						" (URL Encoding: " + urlFilter(ListIdentifierRow.ResumptionToken) + "\r\n" +
						"Sender: " + ListIdentifierRow.sender;
					return;
				}
			}

			if (list == null) 
			{
				// A first page that returns nothing has its tray file deleted. An empty
				// continuation is kept in Delayed and logged.
				if (ListIdentifierRow.ResumptionToken == null) 
				{
					File.Delete(trayFile);
				}
				else 
				{
					MoveFile(trayFile,trayFileDelayed);
					ReportEvent.Event = "Cannot verb ListIdentifier for " + ListIdentifierRow.request_Text + 
						"\r\nResumptionToken: " + ListIdentifierRow.ResumptionToken  + 
						" (URL Encoding: " + urlFilter(ListIdentifierRow.ResumptionToken) + "\r\n" +
						"Sender: " + ListIdentifierRow.sender;
				}
				return;
			}

			int max = list.count();
            for (int i = 0; i < max; i++)
            {
                Verbs subVerb = new Verbs();
				Verbs.requestRow subRow = subVerb.request.NewrequestRow();
				subRow.SetParentRow(null);
					
				
				Identifiers identifiers = (Identifiers)list.record[i];
				subRow.sender = ListIdentifierRow.sender;
				subRow.identifier = identifiers.header.identifier;
				// The header's setSpec list becomes a string array, stored as one space-separated
				// value. For example, math and phys become "math phys".
				Array setSpecs = identifiers.header.setSpec.ToArray(typeof(string));
				subRow.Set = String.Join(" ", (string[])setSpecs);
				subRow.status = identifiers.header.status;
				subRow.dateStamp = identifiers.header.datestamp; //harvestDate
				subRow.metadataPrefix = ListIdentifierRow.metadataPrefix;

				subRow.request_Text = ListIdentifierRow.request_Text;
				subRow.verb = "GetRecord";
				subVerb.request.AddrequestRow(subRow);
				subVerb.AcceptChanges();

				// This is where GetRecord writes the record: the first 10 characters of the
				// datestamp name a day folder, and the file is the identifier's SHA-1 plus prefix.
				// The datestamp needs at least 10 characters, or Substring throws.
				string fileName = ListIdentifierRow.sender     + 
                                "GetRecord\\"                    + 
                                identifiers.header.datestamp.Substring(0, 10) + "\\" + CreateCache(identifiers.header.identifier) + 
                                "."                            + 
                                ListIdentifierRow.metadataPrefix           +
                                ".xml";

				// The same path with "Invalid." placed in front of the day folder name.
				string fileNameBad = fileName.Replace (ListIdentifierRow.sender + "GetRecord\\", ListIdentifierRow.sender + "GetRecord\\Invalid.");

                // && binds tighter than ||, so a request is queued when overwriting is on, or when
                // neither file exists. After that it must still pass the set and date filters.
                if (OverwriteRecords || !OverwriteRecords && !File.Exists(fileName) && !File.Exists(fileNameBad))
                {
                    if (passFilter(CurrentIRHarvestSettings, ListIdentifierRow.sender, setSpecs, subRow.dateStamp))
                        this.Request = subVerb;
                }
				subVerb.Clear();
            }

			// The tray file is deleted only after every GetRecord file is written. An exception
			// inside the loop leaves it to be read again.
			File.Delete(trayFile);

			ResumptionToken token1 = list.token;
			if (token1 != null)
			{
				// A token shorter than two characters, such as an empty one, is taken as the end
				// of the list.
				if (token1.resumptionToken.Length < 2) return;

				Verbs more = new Verbs();
				Verbs.requestRow resumption = more.request.NewrequestRow();
				resumption.SetParentRow(null);
				resumption.request_Text = ListIdentifierRow.request_Text;
				resumption.verb = "ListIdentifiers";
				resumption.sender = ListIdentifierRow.sender;
                // The continuation carries no from or until. It is fetched by its token alone, and
                // the tray loop skips the until default for it because the token is set.
                resumption.ResumptionToken = token1.resumptionToken;
				resumption.metadataPrefix = ListIdentifierRow.metadataPrefix;
				more.request.AddrequestRow(resumption);
				more.AcceptChanges();

				this.Request = more;
				more.Clear();
			}



		}
		/// <summary>
		/// Gives every identifier a fixed 40-character name of uppercase hex SHA-1 digits from its
		/// UTF-8 bytes, whatever characters the identifier contains.
		/// </summary>
		private string CreateCache(string identifier) 
		{
            SHA1Managed sha = new SHA1Managed();
			byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(identifier)); 
             
            StringBuilder sb = new StringBuilder(); 
            foreach (byte b in hash) 
                sb.AppendFormat("{0:x2}", b);

            return sb.ToString().ToUpper();
		}
        
        /// <summary>
        /// Implements the OAI verb GetRecord
        /// </summary>
		private void GetRecord(Verbs.requestRow GetRecordRow, string trayFile) 
		{
            // Fetches one record and writes it as an OAI-PMH GetRecord response. On success the
            // tray file is deleted, and on any failure it goes to Delayed.
            string sha1               = CreateCache(GetRecordRow.identifier);
            string fileName           = sha1   + "." + GetRecordRow.metadataPrefix + ".xml";
            string finalFileName      = GetRecordRow.sender        + "GetRecord\\" + fileName;
            string finalFileNameBad   = finalFileName.Replace(GetRecordRow.sender + "GetRecord\\", GetRecordRow.sender + "GetRecord\\Invalid.");

            string trayFileDelayed = trayFile.Replace(TrayDirectory, TrayDirectory + "Delayed\\");


            Record record = null;
            bool saved = false;
			OAI oai;
			try
			{
				oai = new OAI(GetRecordRow.request_Text);

                record = oai.GetRecord (GetRecordRow.identifier, GetRecordRow.metadataPrefix);
			}
			catch(Exception e)
			{
				ReportEvent.Event = "Problem with record: "+trayFileDelayed;
				ReportEvent.exception = e;
                MoveFile(trayFile, trayFileDelayed);
                return;
			}

			if (record == null) 
			{
				ReportEvent.Event = "Cannot verb GetRecord for " + GetRecordRow.request_Text + "\r\nSender: " + GetRecordRow.sender;
				MoveFile(trayFile, trayFileDelayed);
				return;
			}

			XmlTextWriter writer = null;
			// The day folder is derived the same way as in ListIdentifiers, so the existence
			// checks made there refer to this file.
			string datestamp   = record.header.datestamp.Substring(0, 10);
            string responsedir = GetRecordRow.sender + "GetRecord\\" + datestamp + "\\";

			try 
			{
				// Rejects a datestamp whose first 10 characters would resolve outside GetRecord,
				// for example through "..". The throw reaches the catch below, so the tray file
				// ends in Delayed.
				if (!IsWithinDirectory(responsedir, GetRecordRow.sender + "GetRecord\\"))
					throw new IOException("Datestamp does not name a folder below GetRecord: " + record.header.datestamp);

				if (!Directory.Exists(responsedir))
					Directory.CreateDirectory(responsedir);
                

				writer = new XmlTextWriter(responsedir + fileName, new UTF8Encoding(false));
				writer.WriteStartDocument();
				writer.WriteStartElement("OAI-PMH");//<OAI-PMH>
				writer.WriteAttributeString("xmlns", "http://www.openarchives.org/OAI/2.0/");//<OAI-PMH xmlns="http://www.openarchives.org/OAI/2.0/">
				writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");//	xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"
				writer.WriteAttributeString("xsi:schemaLocation", //	xsi:schemaLocation=
					"http://www.openarchives.org/OAI/2.0/ http://www.openarchives.org/OAI/2.0/OAI-PMH.xsd");//"http://www.openarchives.org/OAI/2.0/ http://www.openarchives.org/OAI/2.0/OAI-PMH.xsd">
				// The row's dateStamp is the header datestamp that ListIdentifiers copied from the
				// list response.
				writer.WriteElementString("responseDate", GetRecordRow.dateStamp);//<responseDate>

				writer.WriteStartElement("request");//<request verb="GetRecord" 
				writer.WriteAttributeString("verb","GetRecord");
				writer.WriteAttributeString("identifier",GetRecordRow.identifier);
				writer.WriteAttributeString("metadataPrefix",GetRecordRow.metadataPrefix);
                writer.WriteString(GetRecordRow.request_Text);
                writer.WriteEndElement();//	</request>

                writer.WriteStartElement("GetRecord");//	<GetRecord>
				writer.WriteStartElement("record");//<record>
				
				
				//Header
				writer.WriteStartElement("header");//<header>
				writer.WriteElementString("identifier",record.header.identifier );//<identifier>
				writer.WriteElementString("datestamp",record.header.datestamp );//<datestamp>
				foreach (string sp in record.header.setSpec )  {
					writer.WriteElementString("setSpec",sp );//		<setSpec>
				}
				if (record.header.status != null) writer.WriteElementString("status", record.header.status);//status="deleted"
				writer.WriteEndElement();//</header>


				//No elements are allowed after metadata!
				writer.WriteStartElement("metadata");//<metadata>
				// The metadata is always written as oai_dc fields from record.metadata, whatever
				// metadataPrefix the row carries.
				writer.WriteStartElement("oai_dc","dc","http://www.openarchives.org/OAI/2.0/oai_dc/");

				writer.WriteAttributeString("xmlns","dc",null,"http://purl.org/dc/elements/1.1/");
				writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
				writer.WriteAttributeString("xsi:schemaLocation", //xsi:schemaLocation=
					"http://www.openarchives.org/OAI/2.0/oai_dc/ http://www.openarchives.org/OAI/2.0/oai_dc.xsd");

				OAI_DC dc = record.metadata;
				AddElements(writer, dc.title, "title");
				AddElements(writer, dc.subject, "subject");
				AddElements(writer, dc.description, "description");
				AddElements(writer, dc.creator, "creator");
				AddElements(writer, dc.contributor, "contributor");
				AddElements(writer, dc.coverage, "coverage");
				AddElements(writer, dc.language, "language");
				AddElements(writer, dc.date, "date");
				AddElements(writer, dc.format, "format");
				AddElements(writer, dc.type, "type");
				AddElements(writer, dc.identifier, "identifier");
				AddElements(writer, dc.publisher, "publisher");
				AddElements(writer, dc.relation, "relation");
				AddElements(writer, dc.source, "source");
				AddElements(writer, dc.rights, "rights");
				writer.WriteEndElement();//</dc>
				writer.WriteEndElement();//</metadata>

				writer.WriteEndElement();//</record>
				writer.WriteEndElement();//</GetRecord>
				writer.WriteEndDocument();
				writer.Close();
				// Set only after Close succeeds, so the finally block deletes the tray file only
				// when a complete file exists.
				saved = true;

			} 
			catch (Exception e) 
			{
				// The catch returns, but the finally block still runs, and because saved is false
				// it moves the tray file to Delayed.
				ReportEvent.Event = "Could not save " + finalFileName;
				ReportEvent.exception = e;
				// The file is released; when the disk failed, closing fails again but still
				// releases it.
				try { if (writer != null) writer.Close(); } catch (IOException) {}
				return;
			} 
			finally 
			{
				if (saved)  
                {
                    File.Delete(trayFile);
                }
				else 
				{
					MoveFile(trayFile,trayFileDelayed);
				}
			}
            // Reached only after a successful save. It raises the repository's DateStamp.txt when
            // this record is newer, and the returned value is not used.
            LastGoodDateStamp(GetRecordRow.sender, record.header.datestamp);
        }

        private void AddElements(XmlTextWriter writer, ArrayList list, string dcElement)
		{
			// Null or blank values are skipped. Each element uses the dc prefix declared on the
			// enclosing oai_dc element.
			foreach (string s in list) 
			{
				if (s == null || s.Trim().Length < 1) continue;
				writer.WriteStartElement("dc", dcElement, null);
				writer.WriteString(s);
				writer.WriteEndElement();
			}
		}

		#endregion //HarvestMethods

		#region TrayMethods
		private void MoveFile(string from, string to) 
		{
			// The target is deleted first because File.Move fails when the destination exists. A
			// source that is already gone is left alone.
			if(File.Exists(from)) 
			{
				File.Delete(to);
				File.Move(from, to);
			}
		}
		#endregion

		#region Helpers

		public DateTime ParseDatestamp(string dateStamp) 
		{
			// A null or empty stamp counts as 1970-01-01, so it compares older than any real
			// stamp.
			switch (dateStamp) 
			{
				case null :
				case "" :
					dateStamp = "1970-01-01";
					break;
				default: 
				{
					// A trailing Z is removed so the time is read as written, rather than
					// converted to local time by DateTime.Parse.
					dateStamp = dateStamp.EndsWith("Z") ? dateStamp.Substring(0, dateStamp.Length-1) : dateStamp;
					break;
				}
			}
			return DateTime.Parse(dateStamp);
		}

		private string GetNextDateStamp(string lastHarvestDatestamp, string earliestDatestamp, string granularity)
		{
			// Equal stamps mean nothing has been harvested past the start, so the earliest stamp
			// is returned without being advanced.
			if (earliestDatestamp.Equals(lastHarvestDatestamp)) 
				return earliestDatestamp;

			DateTime lastDay = ParseDatestamp(lastHarvestDatestamp);

			// Granularity without "hh:mm:ss", in any case, is treated as day-level: the next stamp
			// is the following day. Otherwise one second is added, so T10:15:59Z becomes
			// T10:16:00Z.
			if (granularity.ToLower().IndexOf("hh:mm:ss") == -1) 
			{
				DateTime nextDay = lastDay.AddDays(1);
				return nextDay.ToString("yyyy-MM-dd");
			}
			else
			{
				return lastDay.AddSeconds(1).ToString("s")+"Z";
			}
		}

		private string LastGoodDateStamp(string sender, string dateStamp) 
		{

			// The literal value "earliestDatestamp" is passed back without touching the file.
			if (dateStamp.Equals("earliestDatestamp")) return dateStamp;
			string FileName = sender+"DateStamp.txt";
			string LastHarvest = dateStamp;

			// With no file yet, the given stamp is stored and returned.
			if (!File.Exists(FileName)) {
				using (StreamWriter DataStampFile = new StreamWriter(FileName, false, Encoding.ASCII))
				{
					DataStampFile.Write(dateStamp);
				}
				return dateStamp;
			}

			using (StreamReader reader = new StreamReader(FileName))
			{
				LastHarvest = reader.ReadLine();
			}

			// Only the first line of the file is read. The result is always the later of the
			// stored and given stamps, and a newer given stamp overwrites the file.
			if (ParseDatestamp (LastHarvest) < ParseDatestamp (dateStamp)) 
			{
				using (StreamWriter DataStampFile = new StreamWriter(FileName, false, Encoding.ASCII))
				{
					DataStampFile.Write(dateStamp);
				}
				return dateStamp;
			}
			return LastHarvest;
		}

		private static bool IsWithinDirectory(string path, string baseDir)
		{
			string full = Path.GetFullPath(path);
			string root = Path.GetFullPath(baseDir);
			// The trailing separator keeps a sibling folder such as "GetRecordX" from matching
			// "GetRecord". The comparison ignores case, as Windows paths do.
			if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
				root += Path.DirectorySeparatorChar;
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		private string urlFilter(string text)
		{
			// Used only in log messages. Every % from URL encoding becomes _, so "a b/c" becomes
			// "a+b_2fc".
			string url = System.Web.HttpUtility.UrlEncode(text);
			return url.Replace("%","_");
		}

		private bool passFilter(ListSets CurrentIRHarvestSettings, string sender, Array setSpecs, string DateStamp) 
		{
                
			// The set filter applies only when SetOption is 1 and at least one set is listed. A
			// record passes if any of its setSpecs appears in the list.
			if (CurrentIRHarvestSettings.HarvestOptions[0].SetOption == 1 && CurrentIRHarvestSettings.Set.Count > 0) {

				// A record with no setSpecs is rejected either way. When the special first entry
				// is absent, the empty loop leaves includedSetSpec false.
				if (setSpecs.Length == 0 && CurrentIRHarvestSettings.Set[0].setSpec.Equals("Exclude empty setspecs")) 
					return false;
				else {
					Boolean includedSetSpec = false;
					foreach (string setSpec in setSpecs) 
					{
                        // Single quotes are doubled for DataTable.Select, so O'Brien becomes
                        // 'O''Brien'.
                        string expression = "setSpec='" + (setSpec == null ? null : setSpec.Replace("'", "''")) + "'";
                        DataRow[] setSearchResult = CurrentIRHarvestSettings.Set.Select (expression);
						includedSetSpec = setSearchResult.Length>0;
						if (includedSetSpec) break;
					}
					if (!includedSetSpec) return false;
				}
			}
            

                
			if (CurrentIRHarvestSettings.HarvestOptions[0].DateStampOption == 1 && 
				CurrentIRHarvestSettings.DateStamp.Count == 1) 
			{
				DateTime date = this.ParseDatestamp (DateStamp);
				string  datefrom = CurrentIRHarvestSettings.DateStamp[0].from;
				string  dateuntil = CurrentIRHarvestSettings.DateStamp[0].until;
                
				// Bit 1 marks a from bound and bit 2 an until bound, so 3 selects the default
				// case. Both bounds are inclusive.
				int filter = 0;
				filter += (datefrom==null ? 0 : 1);
				filter += (dateuntil==null ? 0 : 2);
				switch (filter) 
				{
					case 0: return true;
					case 1 : return date >= ParseDatestamp(datefrom);
					case 2 : return date <= ParseDatestamp(dateuntil);
					default: return date >= ParseDatestamp(datefrom) && 
							 date <= ParseDatestamp(dateuntil);
				}		
			}	
			return true;
		}
		
		#endregion //Helpers


        /// <summary>
        /// Runs the tray loop on the calling thread instead of the worker thread.
        /// </summary>
        public void tempF()
        {
            PerformHarvestQueriesFromTray();
        }

        /// <summary>
        /// Validates the OAI request and performs the requested action
        /// </summary>
        private void PerformHarvestQueriesFromTray() 
		{
			// Each pass lists only the Tray folder itself, so Delayed files are never picked up.
			// The loop ends when the tray is empty.
			string [] trayArray;
            int fileCount = 0;
			do {
				
				trayArray = Directory.GetFiles(TrayDirectory);
				fileCount = trayArray.Length;
				if (fileCount == 0) break;

				ArrayList trayFiles = new ArrayList(fileCount);
				foreach (string i in trayArray) 
				{
					trayFiles.Add(i);
				}
				// With more than 50 files, a Fisher–Yates shuffle mixes the order, so a pass does
				// not always take the same files first.
				if(fileCount > 50) 
				{
					Random rnd = new Random();
					for (int i = fileCount-1; i >= 0; i--) 
					{
						int n = rnd.Next(i+1);
						if (n != i) 
						{
							string t = (string)trayFiles[i];
							trayFiles[i] = trayFiles[n];
							trayFiles[n] = t;
						}
					}
				}
				fileCount = 0;
				foreach (string trayFile in trayFiles) 
				{
					// The post-increment compares the old count, so the values 0 through 50 get
					// through: 51 files per pass.
					if (fileCount++>50) break;

					Verbs verb = new Verbs();
					// A file that cannot be parsed moves to Delayed, and a missing file is
					// skipped. In both cases the dataset stays empty, and the row-count check
					// below ignores it.
					if (File.Exists(trayFile))
                        try {
                            verb.ReadXml(trayFile);
                        }
                        catch (Exception e) 
                        {
                            this.ReportEvent.Event = "File could not be parsed.";
                            this.ReportEvent.exception = e;
                            string trayFileDelayed = trayFile.Replace(TrayDirectory, TrayDirectory + "Delayed\\");
                            MoveFile(trayFile, trayFileDelayed);
                        }
					if (verb.request.Count == 1) 
					{
						Verbs.requestRow row = verb.request[0];
						// A fresh list request without an until bound gets one a year ahead, cut
						// to the length of from. A 10-character from gives a 10-character date.
						if (row.ResumptionToken == null && !row.verb.Equals("GetRecord")) 
						{
							if (row.until == null) 
							{
								row.until = DateTime.UtcNow.AddYears(1).ToString("yyyy-MM-ddThh:mm:ssZ").Substring(0,row.from.Length);
							}
							else if (row.until.Length == 0) 
							{
								row.until = DateTime.UtcNow.AddYears(1).ToString("yyyy-MM-ddThh:mm:ssZ").Substring(0,row.from.Length);
							}
						}
						// A file with any other verb is neither run nor removed.
						switch (row.verb) 
						{
							case "ListIdentifiers" : ListIdentifiers(row, trayFile); break;
							case "GetRecord" : GetRecord(row, trayFile); break;
						}
					}
				}
				// Another pass runs only while ListIdentifiers files outnumber repositories and
				// the harvest is active. With 3 repositories and 3 such files, the loop stops,
				// even if GetRecord files remain.
				trayArray = Directory.GetFiles (TrayDirectory, "ListIdentifiers.*");
			} while (trayArray.Length > this.list.listOfIRs.Record.Count && harvestIsActive);
            
            harvestIsActive = false;
        }

    }

}
