using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using HarvestManager;

namespace HarvestManager_GUI
{
	/// <summary>
	/// Shows the list of repositories in a grid.
	/// </summary>
	public class DisplayIRs : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private ListOfIRs listOfIRs1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private Manager manager;

		public Manager Manager
		{  
			set
			{ 
				manager = value;
				CreateListOfIRs list = manager.GetListIRs;
				// With no repositories the grid stays unbound and listOfIRs1 keeps its empty
				// designer instance, and it is disabled: under Mono an unbound grid throws when
				// the focus leaves it.
				dataGrid1.Enabled = list.listOfIRs.Record.Count!=0;
				if(list.listOfIRs.Record.Count==0)
					return;
				listOfIRs1 = list.listOfIRs;
				dataGrid1.DataSource = listOfIRs1;
				try
				{
					dataGrid1.DataMember ="Record";
					// Fills the text box for the initial current row without waiting for a cell
					// change.
					dataGrid1_CurrentCellChanged(null,null);
				}
				catch(Exception)
				{
					// The retry repeats the same two steps, so a second failure is not caught
					// here.
					dataGrid1.DataMember ="Record";
					dataGrid1_CurrentCellChanged(null,null);
				}
			}
		}
		
		public DisplayIRs()
		{
			// This call is required by the Windows.Forms Form Designer.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listOfIRs1 = new HarvestManager.ListOfIRs();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.button1 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.listOfIRs1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// listOfIRs1
			// 
			this.listOfIRs1.DataSetName = "ListOfIRs";
			this.listOfIRs1.Locale = new System.Globalization.CultureInfo("en-US");
			// 
			// dataGrid1
			// 
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Top;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.Size = new System.Drawing.Size(648, 304);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(0, 312);
			this.button1.Name = "button1";
			this.button1.TabIndex = 1;
			this.button1.Text = "View/edit";
			this.button1.Click += new System.EventHandler(this.StoreSettings);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(80, 312);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(560, 20);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "";
			// 
			// DisplayIRs
			// 
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.dataGrid1);
			this.Name = "DisplayIRs";
			this.Size = new System.Drawing.Size(648, 344);
			((System.ComponentModel.ISupportInitialize)(this.listOfIRs1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The DataGrid doesn't support selection cell (only full rows, cells or columns);
		/// therefore we need to display the full-row-selected-mouse-click-stored-in-cell
		/// as a string on which we can execute methods. So what we see as a full line in
		/// the DataGrid we see at the bottom Textbox
		/// </summary>
		private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
		{
			DataGridCell currentCell = dataGrid1.CurrentCell;
			// Forcing column 0 makes the text box show the first column of the row, which
			// StoreSettings then uses as the lookup name.
			currentCell.ColumnNumber = 0;
			try
			{
				textBox1.Text = this.dataGrid1[currentCell].ToString();
			}
			catch{}
		}

		/// <summary>
		/// Show the panel button with the settings
		/// </summary>
		private void StoreSettings(object sender, EventArgs e)
		{
			if(textBox1.Text.Length==0) return;
			// FindByName looks up the name shown in the text box; a name not in the table gives a
			// null current IR.
			manager.CurrentIR = listOfIRs1.Record.FindByName(textBox1.Text);

			frmIdentifier identifierDlg = new frmIdentifier(manager);
			identifierDlg.ShowDialog(this);
			// A modal dialog is not disposed on close, so it is disposed here.
			identifierDlg.Dispose();
		}
	}
}
