/*
 * Drives frmMain and frmIdentifier against throwaway base folders, then checks the settings files
 * and tray requests they leave behind. One test serves a repository through StandIn so the
 * dialog's saved choices can be followed into RunHarvest's ListIdentifiers request. Another points
 * at a free port where nothing listens, so the dialog must fall back on the stored ListSets.xml.
 */
using System.IO;
using System.Windows.Forms;
using HarvestManager_GUI;
using Xunit;

namespace HarvestManager.Tests
{
	public class WindowsTests
	{
		/// <summary>
		/// Searches nested controls too; an unknown name throws, because the match array is empty.
		/// </summary>
		private static Control Find(Form form, string name)
		{
			return form.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Each test that calls this adds exactly one repository, so Record[0] is that repository.
		/// </summary>
		private static Manager ManagerOn(BaseFolder folder)
		{
			Manager manager = new Manager(folder.Path);
			manager.CurrentIR = manager.GetListIRs.listOfIRs.Record[0];
			return manager;
		}

		[Fact]
		public void The_main_window_lists_the_repositories_of_its_base_folder()
		{
			using (BaseFolder folder = new BaseFolder())
			{
				folder.AddRepository("Ready", BaseFolder.Identify("http://repository.example.org/oai", "http://repository.example.org/oai", "2020-01-01", "YYYY-MM-DD"));

				using (frmMain main = new frmMain(folder.Path))
				{
					DataGrid grid = (DataGrid)Find(main, "dataGrid1");
					Assert.Equal("Ready", ((ListOfIRs)grid.DataSource).Record[0].Name);
					Assert.Equal("Ready", Find(main, "textBox1").Text);
				}
			}
		}

		[Fact]
		public void The_main_window_on_an_empty_base_folder_stays_open_when_the_focus_leaves_the_grid()
		{
			// Creating the folder leaves a base folder that exists but holds no repositories.
			using (BaseFolder folder = new BaseFolder())
			using (frmMain main = new frmMain(Directory.CreateDirectory(folder.Path).FullName))
			{
				// Showing the form and pumping messages lets it finish loading before focus moves
				// off the grid.
				main.Show();
				Application.DoEvents();
				Find(main, "buttonPrepare").Focus();
				((Button)Find(main, "buttonPrepare")).PerformClick();
				Find(main, "button1").Focus();
				((Button)Find(main, "button1")).PerformClick();
				Application.DoEvents();
				Assert.True(main.Visible);
				// With no repository, neither button click may place any file in the tray.
				Assert.Empty(folder.Tray("*"));
			}
		}

		[Fact]
		public void The_settings_saved_in_frmIdentifier_are_what_RunHarvest_follows()
		{
			using (StandIn standIn = new StandIn())
			using (BaseFolder folder = new BaseFolder())
			{
				// All options start at zero, so every later value comes from the dialog.
				string repository = standIn.AddTo(folder, StandIn.Settings(0, 0, 0));
				Manager manager = ManagerOn(folder);

				using (frmIdentifier dialog = new frmIdentifier(manager))
				{
					dialog.Show();
					Assert.Contains("Repository name: Stand-in repository", Find(dialog, "textIdentify").Text);
					Assert.True(((ListView)Find(dialog, "listFormats")).Items.ContainsKey("oai_dc"));
					((ListView)Find(dialog, "listSets")).Items["theses"].Checked = true;
					((RadioButton)Find(dialog, "radioCheckedSets")).Checked = true;
					((RadioButton)Find(dialog, "radioBetween")).Checked = true;
					// These day-only dates are expected back in the request as midnight UTC
					// timestamps.
					Find(dialog, "textFrom").Text = "2020-02-01";
					Find(dialog, "textUntil").Text = "2020-04-30";
					((Button)Find(dialog, "buttonOK")).PerformClick();
				}
				ListSets settings = new ListSets();
				settings.ReadXml(Path.Combine(repository, "ListSets.xml"));
				// The checked-sets choice is stored as SetOption 1.
				Assert.Equal(1, settings.HarvestOptions[0].SetOption);
				Assert.Equal("theses", settings.Set[0].setSpec);
				manager.RunHarvest();

				// RunHarvest places a ListIdentifiers request in the tray; the first one found is
				// read back.
				Verbs.requestRow request = BaseFolder.Request(folder.Tray("ListIdentifiers.*")[0]);
				Assert.Equal("2020-02-01T00:00:00Z", request.from);
				Assert.Equal("2020-04-30T00:00:00Z", request.until);
			}
		}

		[Fact]
		public void frmIdentifier_edits_the_stored_settings_of_a_repository_that_does_not_answer()
		{
			using (BaseFolder folder = new BaseFolder())
			{
				// The port is free but nothing is started on it, so the Identify request fails.
				string url = "http://127.0.0.1:" + StandIn.FreePort() + "/oai";
				string repository = folder.AddRepository("Silent", BaseFolder.Identify(url, url, "2020-01-01", "YYYY-MM-DD"));
				// SetOption 1 with the theses set stored is what the dialog must show as checked
				// on opening.
				ListSets stored = StandIn.Settings(1, 0, 0);
				stored.Set.AddSetRow("theses", "Theses");
				stored.WriteXml(Path.Combine(repository, "ListSets.xml"));

				using (frmIdentifier dialog = new frmIdentifier(ManagerOn(folder)))
				{
					dialog.Show();
					Assert.Contains("could not be reached", Find(dialog, "textIdentify").Text);
					Assert.True(((ListView)Find(dialog, "listSets")).Items["theses"].Checked);
					Assert.True(((RadioButton)Find(dialog, "radioCheckedSets")).Checked);
					((RadioButton)Find(dialog, "radioAllSets")).Checked = true;
					// Between, with neither date given.
					((RadioButton)Find(dialog, "radioBetween")).Checked = true;
					((Button)Find(dialog, "buttonOK")).PerformClick();
				}
				ListSets settings = new ListSets();
				settings.ReadXml(Path.Combine(repository, "ListSets.xml"));
				// Choosing all sets stores SetOption 0, and Between with no dates gives
				// DateStampOption 0.
				Assert.Equal(0, settings.HarvestOptions[0].SetOption);
				Assert.Equal(0, settings.HarvestOptions[0].DateStampOption);
			}
		}
	}
}
