/*
 * A dialog that shows the current repository's self-description and lets the user choose which
 * sets, datestamps and metadata formats to harvest. On Load it reads ListSets.xml from the
 * repository's directory into a ListSets dataset and fills the controls from it. It then asks the
 * Manager for the repository's Identify answer, its sets page by page and its formats, adding only
 * items not already listed. OK writes the controls back into the same dataset and saves it to the
 * same file, while Cancel leaves the file untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using HarvestManager;
using oai;

namespace HarvestManager_GUI
{
	/// <summary>
	/// Shows what the current repository says of itself, and edits its harvest settings.
	/// </summary>
	public class frmIdentifier : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textIdentify;
		private System.Windows.Forms.GroupBox groupSets;
		private System.Windows.Forms.RadioButton radioAllSets;
		private System.Windows.Forms.RadioButton radioCheckedSets;
		private System.Windows.Forms.ListView listSets;
		private System.Windows.Forms.GroupBox groupDates;
		private System.Windows.Forms.RadioButton radioLastHarvest;
		private System.Windows.Forms.RadioButton radioBetween;
		private System.Windows.Forms.TextBox textFrom;
		private System.Windows.Forms.Label labelAnd;
		private System.Windows.Forms.TextBox textUntil;
		private System.Windows.Forms.GroupBox groupFormats;
		private System.Windows.Forms.RadioButton radioOaiDc;
		private System.Windows.Forms.RadioButton radioCheckedFormats;
		private System.Windows.Forms.ListView listFormats;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Manager manager;
		/// <summary>
		/// Loaded in frmIdentifier_Load and saved in buttonOK_Click. OK relies on Load having
		/// created the HarvestOptions row.
		/// </summary>
		private ListSets settings = new ListSets();
		/// <summary>
		/// Built in Load by plain concatenation, so the repository's Directory must end with a path
		/// separator: "data\ir1\" gives "data\ir1\ListSets.xml".
		/// </summary>
		private string settingsFile;

		public frmIdentifier(Manager manager)
		{
			this.manager = manager;
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textIdentify = new System.Windows.Forms.TextBox();
			this.groupSets = new System.Windows.Forms.GroupBox();
			this.radioAllSets = new System.Windows.Forms.RadioButton();
			this.radioCheckedSets = new System.Windows.Forms.RadioButton();
			this.listSets = new System.Windows.Forms.ListView();
			this.groupDates = new System.Windows.Forms.GroupBox();
			this.radioLastHarvest = new System.Windows.Forms.RadioButton();
			this.radioBetween = new System.Windows.Forms.RadioButton();
			this.textFrom = new System.Windows.Forms.TextBox();
			this.labelAnd = new System.Windows.Forms.Label();
			this.textUntil = new System.Windows.Forms.TextBox();
			this.groupFormats = new System.Windows.Forms.GroupBox();
			this.radioOaiDc = new System.Windows.Forms.RadioButton();
			this.radioCheckedFormats = new System.Windows.Forms.RadioButton();
			this.listFormats = new System.Windows.Forms.ListView();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupSets.SuspendLayout();
			this.groupDates.SuspendLayout();
			this.groupFormats.SuspendLayout();
			this.SuspendLayout();
			// 
			// textIdentify
			// 
			this.textIdentify.Location = new System.Drawing.Point(8, 8);
			this.textIdentify.Multiline = true;
			this.textIdentify.Name = "textIdentify";
			this.textIdentify.ReadOnly = true;
			this.textIdentify.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textIdentify.Size = new System.Drawing.Size(536, 112);
			this.textIdentify.TabIndex = 0;
			this.textIdentify.Text = "";
			// 
			// groupSets
			// 
			this.groupSets.Controls.Add(this.radioAllSets);
			this.groupSets.Controls.Add(this.radioCheckedSets);
			this.groupSets.Controls.Add(this.listSets);
			this.groupSets.Location = new System.Drawing.Point(8, 128);
			this.groupSets.Name = "groupSets";
			this.groupSets.Size = new System.Drawing.Size(536, 144);
			this.groupSets.TabIndex = 1;
			this.groupSets.TabStop = false;
			this.groupSets.Text = "Sets";
			// 
			// radioAllSets
			// 
			this.radioAllSets.Location = new System.Drawing.Point(8, 16);
			this.radioAllSets.Name = "radioAllSets";
			this.radioAllSets.Size = new System.Drawing.Size(120, 24);
			this.radioAllSets.TabIndex = 0;
			this.radioAllSets.Text = "All sets";
			// 
			// radioCheckedSets
			// 
			this.radioCheckedSets.Location = new System.Drawing.Point(136, 16);
			this.radioCheckedSets.Name = "radioCheckedSets";
			this.radioCheckedSets.Size = new System.Drawing.Size(200, 24);
			this.radioCheckedSets.TabIndex = 1;
			this.radioCheckedSets.Text = "Only the checked sets";
			// 
			// listSets
			// 
			this.listSets.CheckBoxes = true;
			this.listSets.Columns.Add("setSpec", 160, System.Windows.Forms.HorizontalAlignment.Left);
			this.listSets.Columns.Add("setName", 330, System.Windows.Forms.HorizontalAlignment.Left);
			this.listSets.Location = new System.Drawing.Point(8, 44);
			this.listSets.Name = "listSets";
			this.listSets.Size = new System.Drawing.Size(520, 92);
			this.listSets.TabIndex = 2;
			this.listSets.View = System.Windows.Forms.View.Details;
			// 
			// groupDates
			// 
			this.groupDates.Controls.Add(this.radioLastHarvest);
			this.groupDates.Controls.Add(this.radioBetween);
			this.groupDates.Controls.Add(this.textFrom);
			this.groupDates.Controls.Add(this.labelAnd);
			this.groupDates.Controls.Add(this.textUntil);
			this.groupDates.Location = new System.Drawing.Point(8, 280);
			this.groupDates.Name = "groupDates";
			this.groupDates.Size = new System.Drawing.Size(536, 76);
			this.groupDates.TabIndex = 2;
			this.groupDates.TabStop = false;
			this.groupDates.Text = "Datestamps";
			// 
			// radioLastHarvest
			// 
			this.radioLastHarvest.Location = new System.Drawing.Point(8, 16);
			this.radioLastHarvest.Name = "radioLastHarvest";
			this.radioLastHarvest.Size = new System.Drawing.Size(240, 24);
			this.radioLastHarvest.TabIndex = 0;
			this.radioLastHarvest.Text = "From the last harvest on";
			// 
			// radioBetween
			// 
			this.radioBetween.Location = new System.Drawing.Point(8, 44);
			this.radioBetween.Name = "radioBetween";
			this.radioBetween.Size = new System.Drawing.Size(80, 24);
			this.radioBetween.TabIndex = 1;
			this.radioBetween.Text = "Between";
			// 
			// textFrom
			// 
			this.textFrom.Location = new System.Drawing.Point(96, 46);
			this.textFrom.Name = "textFrom";
			this.textFrom.Size = new System.Drawing.Size(160, 20);
			this.textFrom.TabIndex = 2;
			this.textFrom.Text = "";
			// 
			// labelAnd
			// 
			this.labelAnd.Location = new System.Drawing.Point(264, 48);
			this.labelAnd.Name = "labelAnd";
			this.labelAnd.Size = new System.Drawing.Size(32, 20);
			this.labelAnd.TabIndex = 3;
			this.labelAnd.Text = "and";
			// 
			// textUntil
			// 
			this.textUntil.Location = new System.Drawing.Point(304, 46);
			this.textUntil.Name = "textUntil";
			this.textUntil.Size = new System.Drawing.Size(160, 20);
			this.textUntil.TabIndex = 4;
			this.textUntil.Text = "";
			// 
			// groupFormats
			// 
			this.groupFormats.Controls.Add(this.radioOaiDc);
			this.groupFormats.Controls.Add(this.radioCheckedFormats);
			this.groupFormats.Controls.Add(this.listFormats);
			this.groupFormats.Location = new System.Drawing.Point(8, 364);
			this.groupFormats.Name = "groupFormats";
			this.groupFormats.Size = new System.Drawing.Size(536, 120);
			this.groupFormats.TabIndex = 3;
			this.groupFormats.TabStop = false;
			this.groupFormats.Text = "Metadata formats";
			// 
			// radioOaiDc
			// 
			this.radioOaiDc.Location = new System.Drawing.Point(8, 16);
			this.radioOaiDc.Name = "radioOaiDc";
			this.radioOaiDc.Size = new System.Drawing.Size(120, 24);
			this.radioOaiDc.TabIndex = 0;
			this.radioOaiDc.Text = "oai_dc";
			// 
			// radioCheckedFormats
			// 
			this.radioCheckedFormats.Location = new System.Drawing.Point(136, 16);
			this.radioCheckedFormats.Name = "radioCheckedFormats";
			this.radioCheckedFormats.Size = new System.Drawing.Size(200, 24);
			this.radioCheckedFormats.TabIndex = 1;
			this.radioCheckedFormats.Text = "The checked formats";
			// 
			// listFormats
			// 
			this.listFormats.CheckBoxes = true;
			this.listFormats.Columns.Add("metadataPrefix", 100, System.Windows.Forms.HorizontalAlignment.Left);
			this.listFormats.Columns.Add("schema", 200, System.Windows.Forms.HorizontalAlignment.Left);
			this.listFormats.Columns.Add("metadataNamespace", 200, System.Windows.Forms.HorizontalAlignment.Left);
			this.listFormats.Location = new System.Drawing.Point(8, 44);
			this.listFormats.Name = "listFormats";
			this.listFormats.Size = new System.Drawing.Size(520, 68);
			this.listFormats.TabIndex = 2;
			this.listFormats.View = System.Windows.Forms.View.Details;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(388, 492);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(468, 492);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmIdentifier
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(552, 524);
			this.Controls.Add(this.textIdentify);
			this.Controls.Add(this.groupSets);
			this.Controls.Add(this.groupDates);
			this.Controls.Add(this.groupFormats);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmIdentifier";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Repository";
			this.Load += new System.EventHandler(this.frmIdentifier_Load);
			this.groupSets.ResumeLayout(false);
			this.groupDates.ResumeLayout(false);
			this.groupFormats.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the stored settings first, checked, then what the repository offers besides, so
		/// the settings stay editable when the repository does not answer.
		/// </summary>
		private void frmIdentifier_Load(object sender, EventArgs e)
		{
			this.Text = "Repository " + manager.CurrentIR.Name;
			settingsFile = manager.CurrentIR.Directory + "ListSets.xml";
			// ReadXml fills the empty settings dataset. Without a file every table stays empty and
			// the defaults below apply.
			if (File.Exists(settingsFile)) settings.ReadXml(settingsFile);
			if (settings.HarvestOptions.Count == 0)
			{
				ListSets.HarvestOptionsRow ho = settings.HarvestOptions.NewHarvestOptionsRow();
				ho.SetParentRow(null); // Must be an orphan row
				settings.HarvestOptions.AddHarvestOptionsRow(ho);
			}
			ListSets.HarvestOptionsRow options = settings.HarvestOptions[0];
			// A stored option other than 0 or 1 leaves both radio buttons of its group unchecked.
			radioAllSets.Checked = options.SetOption == 0;
			radioCheckedSets.Checked = options.SetOption == 1;
			radioLastHarvest.Checked = options.DateStampOption == 0;
			radioBetween.Checked = options.DateStampOption == 1;
			radioOaiDc.Checked = options.MetadataFormatOption == 0;
			radioCheckedFormats.Checked = options.MetadataFormatOption == 1;
			if (settings.DateStamp.Count > 0)
			{
				textFrom.Text = settings.DateStamp[0].from;
				textUntil.Text = settings.DateStamp[0].until;
			}
			foreach (ListSets.SetRow set in settings.Set)
			{
				// Stored entries go in first and checked, so when the repository later offers the
				// same setSpec or prefix, AddItem skips it and the stored check stays.
				AddItem(listSets, true, new string[] {set.setSpec, set.setName});
			}
			foreach (ListSets.metadataFormatRow format in settings.metadataFormat)
			{
				AddItem(listFormats, true, new string[] {format.metadataPrefix, format.schema, format.metadataNamespace});
			}

			Identify identify = manager.GetIdentifier();
			// A null answer is reported as unreachable. The stored sets and formats stay listed,
			// and OK still saves them.
			if (identify == null)
			{
				textIdentify.Text = "The repository could not be reached: " + manager.CurrentIR.URL + "\r\n" +
					"The stored settings can still be edited.";
				return;
			}
			textIdentify.Text = "Repository name: " + identify.repositoryName + "\r\n" +
				"Base URL: " + identify.baseURL + "\r\n" +
				"Protocol version: " + identify.protocolVersion + "\r\n" +
				"Admin e-mail: " + identify.adminEmail + "\r\n" +
				"Earliest datestamp: " + identify.earliestDatestamp + "\r\n" +
				"Deleted records: " + identify.deletedRecord + "\r\n" +
				"Granularity: " + identify.granularity;

			ResumptionToken token = null;
			// Each page may carry a token for the next. The loop ends when a page has no token or
			// a call returns null, and items already added stay listed.
			do
			{
				ListSet list = manager.GetListSets(token);
				if (list == null) break;
				foreach (OAI_LIST set in list.listset)
				{
					AddItem(listSets, false, new string[] {set.setSpec, set.setName});
				}
				token = list.token;
			} while (token != null);

			ListMetadataFormats formats = manager.GetListMetadataPrefici();
			if (formats == null) return;
			foreach (MetadataFormat format in formats.formats)
			{
				AddItem(listFormats, false, new string[] {format.metadataPrefix, format.schema, format.metadataNamespace});
			}
		}

		/// <summary>
		/// The first column is the key; an item already listed is not listed again.
		/// </summary>
		private void AddItem(ListView list, bool check, string[] columns)
		{
			// Items are keyed by Name, which is set below to the first column, so ContainsKey
			// finds an earlier item with the same setSpec or prefix.
			if (list.Items.ContainsKey(columns[0])) return;
			ListViewItem item = new ListViewItem(columns);
			item.Name = columns[0];
			item.Checked = check;
			list.Items.Add(item);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Index 0 exists because Load adds a HarvestOptions row when the file had none.
			ListSets.HarvestOptionsRow options = settings.HarvestOptions[0];
			options.SetOption = radioCheckedSets.Checked ? 1 : 0;
			options.DateStampOption = radioBetween.Checked ? 1 : 0;
			options.MetadataFormatOption = radioCheckedFormats.Checked ? 1 : 0;

			// Clearing first makes the saved sets exactly the checked items, so an unchecked
			// stored set is dropped. item.Text is the first column.
			settings.Set.Clear();
			foreach (ListViewItem item in listSets.CheckedItems)
			{
				settings.Set.AddSetRow(item.Text, item.SubItems[1].Text);
			}
			settings.metadataFormat.Clear();
			foreach (ListViewItem item in listFormats.CheckedItems)
			{
				settings.metadataFormat.AddmetadataFormatRow(item.Text, item.SubItems[1].Text, item.SubItems[2].Text);
			}
			settings.DateStamp.Clear();
			// An empty box becomes null, so giving only From saves a DateStamp row with until
			// unset.
			if (textFrom.Text.Length > 0 || textUntil.Text.Length > 0)
				settings.DateStamp.AddDateStampRow(textFrom.Text.Length > 0 ? textFrom.Text : null, textUntil.Text.Length > 0 ? textUntil.Text : null);
			// Between with neither date given is saved as from the last harvest on: RunHarvest
			// needs a DateStamp row for a range.
			if (settings.DateStamp.Count == 0) options.DateStampOption = 0;

			// Every row is marked unchanged, then the whole dataset overwrites settingsFile.
			settings.AcceptChanges();
			settings.WriteXml(settingsFile);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
