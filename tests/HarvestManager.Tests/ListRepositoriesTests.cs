/*
 * Builds a throwaway base folder holding six repository folders, each with a different kind of
 * Identify answer: well formed, already harvested, hidden by a leading underscore, missing,
 * without a path, and cut short. It then checks which ones Manager.GetListIRs reports as rows and
 * what it writes to disk while listing them.
 */
using System.IO;
using Xunit;

namespace HarvestManager.Tests
{
	public class ListRepositoriesTests
	{
		[Fact]
		public void GetListIRs_lists_the_ready_repositories_and_lays_out_the_base_folder()
		{
			using (BaseFolder folder = new BaseFolder())
			{
				folder.AddRepository("Ready", BaseFolder.Identify("http://repository.example.org/oai", "http://proxy.example.org:8080/cgi/oai2", "2020-01-01", "YYYY-MM-DD"));
				string harvested = folder.AddRepository("Harvested", BaseFolder.Identify("http://other.example.org/oai", "http://other.example.org/oai", "2019-01-01T00:00:00Z", "YYYY-MM-DDThh:mm:ssZ"));
				// A later harvest date written here must take precedence over this repository's
				// earliest datestamp.
				File.WriteAllText(Path.Combine(harvested, "DateStamp.txt"), "2021-05-06T07:08:09Z");
				folder.AddRepository("_Hidden", BaseFolder.Identify("http://hidden.example.org/oai", "http://hidden.example.org/oai", "2020-01-01", "YYYY-MM-DD"));
				folder.AddRepository("NoIdentify", null);
				folder.AddRepository("NoPath", BaseFolder.Identify("http://nopath.example.org", "http://nopath.example.org", "2020-01-01", "YYYY-MM-DD"));
				string broken = BaseFolder.Identify("http://broken.example.org/oai", "http://broken.example.org/oai", "2020-01-01", "YYYY-MM-DD");
				// Keeping only the first half of the answer leaves the Identify document
				// incomplete.
				folder.AddRepository("Broken", broken.Substring(0, broken.Length / 2));

				ListOfIRs list = new Manager(folder.Path).GetListIRs.listOfIRs;

				// The three rows are Ready, Harvested and NoPath; _Hidden, NoIdentify and Broken
				// are left out.
				Assert.Equal(3, list.Record.Count);
				ListOfIRs.RecordRow ready = list.Record.FindByName("Ready");
				Assert.True(ready.IsReady);
				// The expected URL keeps the host of the first address passed to Identify and the
				// path of the second, with the port dropped.
				Assert.Equal("http://repository.example.org/cgi/oai2", ready.URL);
				Assert.Equal("2020-01-01", ready.earliestDatestamp);
				Assert.Equal("YYYY-MM-DD", ready.granularity);
				// Never harvested: the last harvest is the earliest datestamp, now kept in DateStamp.txt.
				Assert.Equal("2020-01-01", ready.LastHarvest);
				Assert.Equal("2020-01-01", File.ReadAllText(Path.Combine(folder.Repository("Ready"), "DateStamp.txt")));
				Assert.Equal("2021-05-06T07:08:09Z", list.Record.FindByName("Harvested").LastHarvest);
				Assert.Null(list.Record.FindByName("_Hidden"));
				// An address with no path is reported exactly as given.
				Assert.Equal("http://nopath.example.org", list.Record.FindByName("NoPath").URL);

				// Listing also creates the tray and per-repository folders.
				Assert.True(Directory.Exists(Path.Combine(folder.Path, "Tray", "Delayed")));
				Assert.True(Directory.Exists(Path.Combine(folder.Repository("Ready"), "GetRecord")));
			}
		}
	}
}
