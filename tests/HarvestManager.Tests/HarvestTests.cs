using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using oai;
using Xunit;

namespace HarvestManager.Tests
{
	public class HarvestTests
	{
		private static string RecordFile(string repository, string identifier, string datestamp)
		{
			// Builds the expected path of a saved record: a folder named after the first ten
			// characters of the datestamp, e.g. 2020-02-10, then the SHA-1 of the UTF-8 identifier
			// in upper-case hex without dashes, then .oai_dc.xml. A datestamp shorter than ten
			// characters throws.
			string sha1 = BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(identifier))).Replace("-", "");
			return Path.Combine(repository, "GetRecord", datestamp.Substring(0, 10), sha1 + ".oai_dc.xml");
		}

		private static int Saved(string repository)
		{
			// Counts the .xml files in every day folder under GetRecord; this throws if the
			// GetRecord folder does not exist.
			return Directory.GetFiles(Path.Combine(repository, "GetRecord"), "*.xml", SearchOption.AllDirectories).Length;
		}

		/// <summary>
		/// Lists the repositories, as the main window does, and prepares the harvest.
		/// </summary>
		private static Manager Prepare(BaseFolder folder)
		{
			Manager manager = new Manager(folder.Path);
			CreateListOfIRs list = manager.GetListIRs;
			manager.RunHarvest();
			return manager;
		}

		/// <summary>
		/// Prepares the harvest and works the tray off, pass after pass, until it is empty.
		/// </summary>
		private static Manager Harvest(BaseFolder folder)
		{
			Manager manager = Prepare(folder);
			// At most 20 passes, so a request that keeps coming back fails the Assert below
			// instead of looping forever. A pass can queue new requests, such as a GetRecord per
			// identifier and the next page.
			for (int pass = 0; pass < 20 && folder.Tray("*.xml").Length > 0; pass++)
			{
				manager.tempF();
			}
			Assert.Empty(folder.Tray("*.xml"));
			return manager;
		}

		[Fact]
		public void RunHarvest_queues_a_ListIdentifiers_request_from_the_earliest_datestamp()
		{
			using (StandIn standIn = new StandIn())
			using (BaseFolder folder = new BaseFolder())
			{
				// With Settings(0, 0, 0), as this test and the next show, the harvest starts at
				// the earliest datestamp and takes all seven records.
				string repository = standIn.AddTo(folder, StandIn.Settings(0, 0, 0));
				Prepare(folder);

				string[] tray = folder.Tray("ListIdentifiers.oai_dc.*.001.xml");
				Assert.Single(tray);
				Verbs.requestRow request = BaseFolder.Request(tray[0]);
				Assert.Equal("ListIdentifiers", request.verb);
				Assert.Equal(standIn.URL, request.request_Text);
				// The sender is the repository folder with a trailing backslash, so this check
				// holds only for Windows-style paths.
				Assert.EndsWith("\\Institutional repositories\\Stand-in\\", request.sender);
				// Midnight stays midnight: a 12-hour clock would start at noon.
				Assert.Equal("2020-01-01T00:00:00Z", request.from);
				Assert.Null(request.until);
				XmlDocument sets = new XmlDocument();
				sets.Load(Path.Combine(repository, "Search tables and weights", "ListSets.xml"));
				Assert.Equal(3, sets.SelectNodes("OAI-PMH/ListSets/set/setSpec").Count);
			}
		}

		[Fact]
		public void Working_the_tray_off_saves_every_record_and_follows_resumption_tokens()
		{
			using (StandIn standIn = new StandIn())
			using (BaseFolder folder = new BaseFolder())
			{
				string repository = standIn.AddTo(folder, StandIn.Settings(0, 0, 0));
				Manager manager = Prepare(folder);

				manager.tempF();
				// The first page queues a GetRecord per identifier and the request for the next page.
				Assert.Equal(3, folder.Tray("GetRecord.*").Length);
				string[] next = folder.Tray("ListIdentifiers.*");
				Assert.Single(next);
				Assert.StartsWith("3|oai_dc|2020-01-01T00:00:00Z|", BaseFolder.Request(next[0]).ResumptionToken);

				Harvest(folder);

				// All seven records are saved: ListIdentifiers pages of 3, 3 and 1 identifiers,
				// the last closed by an empty token, and one GetRecord each, the deleted record
				// included.
				Assert.Equal(7, Saved(repository));
				XmlDocument record = new XmlDocument();
				record.Load(RecordFile(repository, "oai:standin:2", "2020-02-10"));
				XmlNamespaceManager ns = new XmlNamespaceManager(record.NameTable);
				ns.AddNamespace("oai", "http://www.openarchives.org/OAI/2.0/");
				ns.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
				Assert.Equal("articles", record.SelectSingleNode("//oai:header/oai:setSpec", ns).InnerText);
				Assert.Equal("Dyke maintenance costs", record.SelectSingleNode("//dc:title", ns).InnerText);
				Assert.Equal(2, record.SelectNodes("//dc:creator", ns).Count);
				record.Load(RecordFile(repository, "oai:standin:5", "2020-05-20"));
				Assert.Equal("deleted", record.SelectSingleNode("//oai:header/oai:status", ns).InnerText);
				// DateStamp.txt ends up holding the newest datestamp harvested, that of record 7.
				Assert.Equal("2020-07-04T12:00:00Z", File.ReadAllText(Path.Combine(repository, "DateStamp.txt")));
			}
		}

		[Fact]
		public void RunHarvest_keeps_the_sets_it_got_when_a_later_page_of_sets_fails()
		{
			// This repository gives a first page of sets with a resumption token, and an OAI-PMH
			// error for everything else.
			HttpListener paging = new HttpListener();
			string url = "http://127.0.0.1:" + StandIn.FreePort() + "/";
			paging.Prefixes.Add(url);
			paging.Start();
			Thread serve = new Thread(delegate()
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = paging.GetContext();
						// The path is not checked; only a first ListSets request without a token
						// gets sets, and every other request, including the second page, gets
						// badResumptionToken.
						string answer = (context.Request.QueryString["verb"] == "ListSets" && context.Request.QueryString["resumptionToken"] == null)
							? "<ListSets><set><setSpec>first</setSpec><setName>First</setName></set><resumptionToken>page2</resumptionToken></ListSets>"
							: "<error code=\"badResumptionToken\">Unknown token</error>";
						byte[] body = Encoding.UTF8.GetBytes("<OAI-PMH xmlns=\"http://www.openarchives.org/OAI/2.0/\">" + answer + "</OAI-PMH>");
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
				}
				catch (Exception)
				{
					// stopped
				}
			});
			serve.IsBackground = true;
			serve.Start();
			using (BaseFolder folder = new BaseFolder())
			{
				string repository = folder.AddRepository("Paging", BaseFolder.Identify(url + "oai", url + "oai", "2020-01-01", "YYYY-MM-DD"));
				StandIn.Settings(0, 0, 0).WriteXml(Path.Combine(repository, "ListSets.xml"));
				// Prepare runs on a background thread with 20 seconds to finish, so a RunHarvest
				// that loops on the failing page fails the test instead of hanging it.
				Thread prepare = new Thread(delegate() { Prepare(folder); });
				prepare.IsBackground = true;
				prepare.Start();

				Assert.True(prepare.Join(TimeSpan.FromSeconds(20)));
				XmlDocument sets = new XmlDocument();
				sets.Load(Path.Combine(repository, "Search tables and weights", "ListSets.xml"));
				Assert.Equal("first", sets.SelectSingleNode("OAI-PMH/ListSets/set/setSpec").InnerText);
				Assert.Single(folder.Tray("ListIdentifiers.*"));
			}
			// Abort closes the listener, which makes GetContext throw and ends the serving thread
			// through its catch.
			paging.Abort();
		}

		[Fact]
		public void A_repository_that_does_not_answer_sends_the_request_to_Delayed_with_the_cause_logged()
		{
			using (BaseFolder folder = new BaseFolder())
			{
				// Nothing is started on this port in this test, so the request has nothing to
				// connect to.
				string url = "http://127.0.0.1:" + StandIn.FreePort() + "/oai";
				string repository = folder.AddRepository("Silent", BaseFolder.Identify(url, url, "2020-01-01", "YYYY-MM-DD"));
				StandIn.Settings(0, 0, 0).WriteXml(Path.Combine(repository, "ListSets.xml"));
				Manager manager = Prepare(folder);

				manager.tempF();

				Assert.Empty(folder.Tray("*.xml"));
				Assert.Single(Directory.GetFiles(Path.Combine(folder.Path, "Tray", "Delayed"), "ListIdentifiers.oai_dc.*.xml"));
				// The progress log lies in the base folder and is named after the current UTC date
				// as yyyyMMdd, followed by .Progress.log.
				string log = File.ReadAllText(Path.Combine(folder.Path, DateTime.UtcNow.ToString("yyyyMMdd") + ".Progress.log"));
				Assert.Contains("Cannot verb ListIdentifier for " + url, log);
			}
		}

		[Fact]
		public void Harvest_false_stops_a_harvest_that_waits_on_a_repository()
		{
			// Port 0 lets the system pick a free port. Connections land in the backlog but are
			// never accepted or read, so the HTTP request waits for an answer that never comes.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			using (BaseFolder folder = new BaseFolder())
			{
				string url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/oai";
				string repository = folder.AddRepository("Hanging", BaseFolder.Identify(url, url, "2020-01-01", "YYYY-MM-DD"));
				StandIn.Settings(0, 0, 0).WriteXml(Path.Combine(repository, "ListSets.xml"));
				Manager manager = new Manager(folder.Path);
				CreateListOfIRs list = manager.GetListIRs;
				// Three separate Verbs objects of one request each are handed to Manager.Request.
				// Each is a ListIdentifiers request from 2020-01-01 for the only repository.
				for (int i = 0; i < 3; i++)
				{
					Verbs verbs = new Verbs();
					Verbs.requestRow row = verbs.request.NewrequestRow();
					row.request_Text = url;
					row.verb = "ListIdentifiers";
					row.metadataPrefix = "oai_dc";
					row.sender = list.listOfIRs.Record[0].Directory;
					row.from = "2020-01-01";
					verbs.request.AddrequestRow(row);
					manager.Request = verbs;
				}

				manager.Harvest = true;
				// Pending turns true once the harvest thread has connected, which proves a request
				// is under way before the stop; the wait lasts at most 10 seconds, in steps of 50
				// ms.
				Stopwatch waited = Stopwatch.StartNew();
				while (!silent.Pending() && waited.Elapsed.TotalSeconds < 10) Thread.Sleep(50);
				Assert.True(silent.Pending());
				// Harvest = false is set from another thread with a 20-second Join, so a setter
				// that blocks on the hung request fails the test rather than hanging it.
				Thread stop = new Thread(delegate() { manager.Harvest = false; });
				stop.Start();

				Assert.True(stop.Join(TimeSpan.FromSeconds(20)));
				// Gives the harvest thread half a second to move the abandoned request before the
				// files are counted.
				Thread.Sleep(500);
				// The request under way is given up to Delayed; the others wait in the tray.
				Assert.Equal(2, folder.Tray("*.xml").Length);
				Assert.Single(Directory.GetFiles(Path.Combine(folder.Path, "Tray", "Delayed")));
			}
			silent.Stop();
		}

		[Fact]
		public void SetOption_1_harvests_only_the_records_of_the_checked_sets()
		{
			using (StandIn standIn = new StandIn())
			using (BaseFolder folder = new BaseFolder())
			{
				// Settings(1, 0, 0) is the SetOption 1 of the test name. With theses as the only
				// checked set, three records are harvested, record 3 among them.
				ListSets settings = StandIn.Settings(1, 0, 0);
				settings.Set.AddSetRow("theses", "Theses");
				string repository = standIn.AddTo(folder, settings);

				Harvest(folder);

				Assert.Equal(3, Saved(repository));
				Assert.True(File.Exists(RecordFile(repository, "oai:standin:3", "2020-03-15")));
			}
		}

		[Theory]
		[InlineData("2020-02-01", "2020-04-30", "oai:standin:4", "2020-04-01")]
		// With no until, the range is open upwards.
		[InlineData("2020-05-01", null, "oai:standin:7", "2020-07-04")]
		public void DateStampOption_1_harvests_between_the_settings_from_and_until(string from, string until, string identifier, string datestamp)
		{
			using (StandIn standIn = new StandIn())
			using (BaseFolder folder = new BaseFolder())
			{
				// Settings(0, 1, 0) is the DateStampOption 1 of the test name, and the DateStamp
				// row supplies from and until. The range 2020-02-01 to 2020-04-30 takes three
				// records, record 4 among them; 2020-05-01 with no until takes three, record 7
				// among them.
				ListSets settings = StandIn.Settings(0, 1, 0);
				settings.DateStamp.AddDateStampRow(from, until);
				string repository = standIn.AddTo(folder, settings);

				Harvest(folder);

				Assert.Equal(3, Saved(repository));
				Assert.True(File.Exists(RecordFile(repository, identifier, datestamp)));
			}
		}

		[Fact]
		public void A_later_harvest_starts_after_the_last_datestamp_and_drops_a_request_that_matches_nothing()
		{
			using (StandIn standIn = new StandIn())
			using (BaseFolder folder = new BaseFolder())
			{
				string repository = standIn.AddTo(folder, StandIn.Settings(0, 0, 0));
				// A saved DateStamp.txt makes the harvest start after it: after
				// 2020-06-30T23:59:59Z only record 7, of 2020-07-04, is left.
				File.WriteAllText(Path.Combine(repository, "DateStamp.txt"), "2020-06-30T23:59:59Z");

				Harvest(folder);

				Assert.Equal(1, Saved(repository));
				Assert.True(File.Exists(RecordFile(repository, "oai:standin:7", "2020-07-04")));
				Manager manager = Prepare(folder);
				// The new from is one second after the newest datestamp saved, 12:00:00 giving
				// 12:00:01, so record 7 is not asked for again.
				Assert.Equal("2020-07-04T12:00:01Z", BaseFolder.Request(folder.Tray("ListIdentifiers.*")[0]).from);
				manager.tempF();
				Assert.Empty(folder.Tray("*.xml"));
				Assert.Empty(Directory.GetFiles(Path.Combine(folder.Path, "Tray", "Delayed")));
			}
		}

		[Fact]
		public void OverwriteRecords_decides_whether_saved_records_are_fetched_again()
		{
			using (StandIn standIn = new StandIn())
			using (BaseFolder folder = new BaseFolder())
			{
				ListSets settings = StandIn.Settings(0, 1, 0);
				settings.DateStamp.AddDateStampRow("2020-02-01", "2020-04-30");
				string repository = standIn.AddTo(folder, settings);
				Manager manager = Harvest(folder);

				// Without OverwriteRecords, the same date range queues no GetRecord, because all
				// three records are already saved.
				manager.RunHarvest();
				manager.tempF();
				Assert.Empty(folder.Tray("*.xml"));

				// With OverwriteRecords on, one pass queues the three saved records again.
				manager.OverwriteRecords = true;
				manager.RunHarvest();
				manager.tempF();
				Assert.Equal(3, folder.Tray("GetRecord.*").Length);
			}
		}

		[Fact]
		public void The_oai_client_gives_null_for_an_OAI_PMH_error_and_throws_for_no_answer()
		{
			using (StandIn standIn = new StandIn())
			{
				OAI client = new OAI(standIn.URL);
				ResumptionToken token = new ResumptionToken();
				token.resumptionToken = "no token";

				Assert.Equal("Stand-in repository", client.identify().repositoryName);
				Assert.Null(client.GetRecord("oai:standin:99", "oai_dc"));
				Assert.Null(client.GetRecord("oai:standin:1", "marc21"));
				Assert.Null(client.ListIdenifiers("oai_dc", "2030-01-01", null));
				Assert.Null(client.ListIdenifiers(token));
				Assert.Null(client.ListSets(token));
				Assert.Throws<WebException>(delegate() { new OAI(standIn.URL + "/missing").identify(); });
			}
		}
	}
}
