/*
 * Collects a database connection string in a text box, either typed or built with
 * DatabaseConnectionStringPrompt, which the Select button opens. ConnectionString reads and writes
 * the text box directly, so it holds whatever the box shows at the moment it is read, with no
 * validation. Note sets the label that fills the space above the input.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Summary description for SelectDatabaseStep.
	/// </summary>
	public class SelectDatabaseStep : StandardStep
	{
		private System.Windows.Forms.TextBox _location;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button _browse;
		private System.Windows.Forms.Label _locationLabel;
		private System.Windows.Forms.Label _note;
		private Elrora.Windows.Forms.BrowseForFolderPrompt _locationBFFP;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SelectDatabaseStep()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this._location = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this._note = new System.Windows.Forms.Label();
			this._locationLabel = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this._browse = new System.Windows.Forms.Button();
			this._locationBFFP = new Elrora.Windows.Forms.BrowseForFolderPrompt();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// _location
			// 
			this._location.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._location.Location = new System.Drawing.Point(0, 108);
			this._location.Name = "_location";
			this._location.Size = new System.Drawing.Size(546, 20);
			this._location.TabIndex = 0;
			this._location.Text = "";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this._note,
																				 this._locationLabel,
																				 this._location,
																				 this.panel2});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(546, 168);
			this.panel1.TabIndex = 1;
			// 
			// _note
			// 
			this._note.Dock = System.Windows.Forms.DockStyle.Fill;
			this._note.Name = "_note";
			this._note.Size = new System.Drawing.Size(546, 85);
			this._note.TabIndex = 3;
			// 
			// _locationLabel
			// 
			this._locationLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._locationLabel.Location = new System.Drawing.Point(0, 85);
			this._locationLabel.Name = "_locationLabel";
			this._locationLabel.Size = new System.Drawing.Size(546, 23);
			this._locationLabel.TabIndex = 2;
			this._locationLabel.Text = "Please enter the connection string for the database or click \"Select\" to build wi" +
				"th a wizard.";
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this._browse});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 128);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(546, 40);
			this.panel2.TabIndex = 1;
			// 
			// _browse
			// 
			this._browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._browse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._browse.Location = new System.Drawing.Point(471, 8);
			this._browse.Name = "_browse";
			this._browse.TabIndex = 0;
			this._browse.Text = "&Select...";
			this._browse.Click += new System.EventHandler(this._browse_Click);
			// 
			// _locationBFFP
			// 
			this._locationBFFP.Description = "";
			// 
			// SelectDatabaseStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1});
			this.Name = "SelectDatabaseStep";
			this.SubTitle = "Either enter the name of the folder or select \"Browse\"";
			this.Title = "Select Folder";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
		
		}
		#region Public Browsable Properties

		[Category("Wizard")]
		[Description("The connection string to the database.")]
		public string ConnectionString
		{
			// This returns the raw text box contents, which may be empty.
			get{return _location.Text;}
			set{_location.Text = value;}
		}
	
		[Category("Wizard")]
		[Description("The text to display in the note area.")]
		public string Note 
		{
			get { return _note.Text; }
			set { _note.Text = value; }
		}
		#endregion

		private void _browse_Click(object sender, System.EventArgs e)
		{
			// An empty box seeds the prompt with "Provider=SQLOLEDB"; otherwise the current text
			// is passed in so it can be edited.
			string s = DatabaseConnectionStringPrompt.ShowDialog(this, (_location.Text == "") ? "Provider=SQLOLEDB" : _location.Text);
			// A null result from the prompt leaves the text box as it was.
			if(s != null)
				_location.Text = s;
		}
	}
}
