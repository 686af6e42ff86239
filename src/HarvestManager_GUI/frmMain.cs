using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using HarvestManager;

namespace HarvestManager_GUI
{
	/// <summary>
	/// The main window: the repositories of the base folder, and the harvest.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private DisplayIRs displayIRs1;
		private System.Windows.Forms.Button buttonPrepare;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.CheckBox checkOverwrite;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Manager manager;

		/// <summary>
		/// The base folder is the first argument, else the program's own folder.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new frmMain((args.Length > 0) ? args[0] : Application.StartupPath));
		}

		public frmMain(string folder)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			manager = new Manager(folder);
			displayIRs1.Manager = manager;
			this.Text = "Harvest manager: " + folder;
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
			this.displayIRs1 = new HarvestManager_GUI.DisplayIRs();
			this.buttonPrepare = new System.Windows.Forms.Button();
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.checkOverwrite = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// displayIRs1
			// 
			this.displayIRs1.Location = new System.Drawing.Point(0, 0);
			this.displayIRs1.Name = "displayIRs1";
			this.displayIRs1.Size = new System.Drawing.Size(648, 344);
			this.displayIRs1.TabIndex = 0;
			// 
			// buttonPrepare
			// 
			this.buttonPrepare.Location = new System.Drawing.Point(8, 352);
			this.buttonPrepare.Name = "buttonPrepare";
			this.buttonPrepare.Size = new System.Drawing.Size(112, 23);
			this.buttonPrepare.TabIndex = 1;
			this.buttonPrepare.Text = "Prepare harvest";
			this.buttonPrepare.Click += new System.EventHandler(this.buttonPrepare_Click);
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(128, 352);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(112, 23);
			this.buttonStart.TabIndex = 2;
			this.buttonStart.Text = "Start harvest";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.Location = new System.Drawing.Point(248, 352);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(112, 23);
			this.buttonStop.TabIndex = 3;
			this.buttonStop.Text = "Stop harvest";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// checkOverwrite
			// 
			this.checkOverwrite.Location = new System.Drawing.Point(376, 352);
			this.checkOverwrite.Name = "checkOverwrite";
			this.checkOverwrite.Size = new System.Drawing.Size(160, 24);
			this.checkOverwrite.TabIndex = 4;
			this.checkOverwrite.Text = "Overwrite records";
			this.checkOverwrite.CheckedChanged += new System.EventHandler(this.checkOverwrite_CheckedChanged);
			// 
			// frmMain
			// 
			this.ClientSize = new System.Drawing.Size(648, 384);
			this.Controls.Add(this.displayIRs1);
			this.Controls.Add(this.buttonPrepare);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.buttonStop);
			this.Controls.Add(this.checkOverwrite);
			this.Name = "frmMain";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills the tray with the requests of every ready repository.
		/// </summary>
		private void buttonPrepare_Click(object sender, EventArgs e)
		{
			manager.RunHarvest();
		}

		/// <summary>
		/// The harvest thread ends by itself when its passes are done; a new one starts only
		/// after a stop.
		/// </summary>
		private void buttonStart_Click(object sender, EventArgs e)
		{
			manager.Harvest = true;
		}

		private void buttonStop_Click(object sender, EventArgs e)
		{
			manager.Harvest = false;
		}

		private void checkOverwrite_CheckedChanged(object sender, EventArgs e)
		{
			manager.OverwriteRecords = checkOverwrite.Checked;
		}

		private void frmMain_Closing(object sender, CancelEventArgs e)
		{
			manager.Harvest = false;
		}
	}
}
