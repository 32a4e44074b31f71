/*
 * Lets the user pick one of three radio options. On commit, the choice is recorded in
 * WizardData.SharedData under "DevelopmentTool". For the two tool options, the step also adds a
 * "CopyVS" stage to the wizard group that copies three assemblies into the tool's bin folder. That
 * folder comes from a registry default value for _visualstudio, or from the _webmatrixLocation
 * text box for _webmatrix. That text box sits in a panel that is enabled only while _webmatrix is
 * chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elrora.Windows.Forms.Wizard;
using Microsoft.Win32;

namespace Setup
{
	/// <summary>
	/// Wizard step that selects the target development tool.
	/// </summary>
	public class DevelopmentToolStep : StandardStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel linkLabel1;
		/// <summary>
		/// _visualstudio starts checked, so _webmatrixPanel starts disabled to match.
		/// </summary>
		private System.Windows.Forms.RadioButton _visualstudio;
		private System.Windows.Forms.RadioButton _webmatrix;
		private System.Windows.Forms.RadioButton _none;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel _webmatrixPanel;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Filled by typing or by the browse dialog. It is only read in OnCommitStep when
		/// _webmatrix is checked.
		/// </summary>
		private System.Windows.Forms.TextBox _webmatrixLocation;
		private System.Windows.Forms.Button _browse;
		private Elrora.Windows.Forms.BrowseForFolderPrompt _webmatrixBFF;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DevelopmentToolStep()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this._visualstudio = new System.Windows.Forms.RadioButton();
			this._webmatrix = new System.Windows.Forms.RadioButton();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this._none = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this._webmatrixPanel = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this._browse = new System.Windows.Forms.Button();
			this._webmatrixLocation = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this._webmatrixBFF = new Elrora.Windows.Forms.BrowseForFolderPrompt();
			this.panel1.SuspendLayout();
			this._webmatrixPanel.SuspendLayout();
			this.SuspendLayout();

			label1.Dock = System.Windows.Forms.DockStyle.Top;
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(546, 32);
			label1.TabIndex = 0;
			label1.Text = "Elrora.WebSkin provides design-time support for VisualStudio.NET and ASP.NET Web Ma" +
				"trix. Select the target development environment.";

			_visualstudio.Checked = true;
			_visualstudio.Dock = System.Windows.Forms.DockStyle.Top;
			_visualstudio.FlatStyle = FlatStyle.System;
			_visualstudio.Location = new System.Drawing.Point(16, 16);
			_visualstudio.Name = "_visualstudio";
			_visualstudio.Size = new System.Drawing.Size(514, 24);
			_visualstudio.TabIndex = 1;
			_visualstudio.TabStop = true;
			_visualstudio.Text = "VisualStudio.NET";
			_visualstudio.CheckedChanged += new System.EventHandler(this._visualstudio_CheckedChanged);

			_webmatrix.Dock = System.Windows.Forms.DockStyle.Top;
			_webmatrix.FlatStyle = FlatStyle.System;
			_webmatrix.Location = new System.Drawing.Point(16, 40);
			_webmatrix.Name = "_webmatrix";
			_webmatrix.Size = new System.Drawing.Size(514, 24);
			_webmatrix.TabIndex = 2;
			_webmatrix.Text = "ASP.NET Web Matrix";
			_webmatrix.CheckedChanged += new System.EventHandler(this._webmatrix_CheckedChanged);

			linkLabel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			linkLabel1.Location = new System.Drawing.Point(0, 304);
			linkLabel1.Name = "linkLabel1";
			linkLabel1.Size = new System.Drawing.Size(546, 16);
			linkLabel1.TabIndex = 3;
			linkLabel1.TabStop = true;
			linkLabel1.Text = "Download ASP.NET Web Matrix";
			linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);

			_none.Dock = System.Windows.Forms.DockStyle.Top;
			_none.FlatStyle = FlatStyle.System;
			_none.Location = new System.Drawing.Point(16, 128);
			_none.Name = "_none";
			_none.Size = new System.Drawing.Size(514, 24);
			_none.TabIndex = 4;
			_none.Text = "None";
			_none.CheckedChanged += new System.EventHandler(this._none_CheckedChanged);

			label2.Dock = System.Windows.Forms.DockStyle.Bottom;
			label2.Location = new System.Drawing.Point(0, 320);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(546, 32);
			label2.TabIndex = 5;
			label2.Text = "ASP.NET Web Matrix is a free community-supported, easy-to-use WYSIWYG applicatio" +
				"n development tool for ASP.NET.  It can be installed via a quick 1.2 MB download" +
				".";

			panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this._none,
																			this._webmatrixPanel,
																			this._webmatrix,
																			this._visualstudio});
			panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			panel1.DockPadding.All = 16;
			panel1.Location = new System.Drawing.Point(0, 32);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(546, 272);
			panel1.TabIndex = 6;

			_webmatrixPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.label4,
																					 this._browse,
																					 this._webmatrixLocation,
																					 this.label3});
			_webmatrixPanel.Dock = System.Windows.Forms.DockStyle.Top;
			_webmatrixPanel.Enabled = false;
			_webmatrixPanel.Location = new System.Drawing.Point(16, 64);
			_webmatrixPanel.Name = "_webmatrixPanel";
			_webmatrixPanel.Size = new System.Drawing.Size(514, 64);
			_webmatrixPanel.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label4.Location = new System.Drawing.Point(96, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(336, 40);
			this.label4.TabIndex = 3;
			this.label4.Text = "Select the install location of ASP.NET WebMatrix including the version folder. F" +
				"or example C:\\Program Files\\Microsoft ASP.NET Web Matrix\\v0.5.464";
			// 
			// _browse
			// 
			this._browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._browse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._browse.Location = new System.Drawing.Point(439, 0);
			this._browse.Name = "_browse";
			this._browse.TabIndex = 2;
			this._browse.Text = "Browse...";
			this._browse.Click += new System.EventHandler(this._browse_Click);
			// 
			// _webmatrixLocation
			// 
			this._webmatrixLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._webmatrixLocation.Location = new System.Drawing.Point(96, 0);
			this._webmatrixLocation.Name = "_webmatrixLocation";
			this._webmatrixLocation.Size = new System.Drawing.Size(336, 20);
			this._webmatrixLocation.TabIndex = 1;
			this._webmatrixLocation.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 23);
			this.label3.TabIndex = 0;
			this.label3.Text = "Install Location:";
			// 
			// _webmatrixBFF
			// 
			this._webmatrixBFF.Description = "";

			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.linkLabel1,
																		  this.label1,
																		  this.label2});
			this.Name = "DevelopmentToolStep";
			this.SubTitle = "Select your preferred development tool";
			this.Title = "Select Development Tool";
			this.panel1.ResumeLayout(false);
			this._webmatrixPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Opens the download page in the shell's default handler for the address.
			System.Diagnostics.Process.Start("http://www.asp.net/webmatrix/default.aspx?tabindex=4&tabid=46");
		}

		protected override void OnCommitStep(CancelEventArgs e)
		{
			base.OnCommitStep (e);
			// A cancel from the base validation stops here, so no stage is added and no choice is
			// recorded.
			if(e.Cancel) return;
			if(_none.Checked)
			{
				// Adds no stage, because nothing needs copying for this choice.
				WizardData.SharedData["DevelopmentTool"] = "None";
			}
			else if(_visualstudio.Checked)
			{
				//add a copy stage to copy the dlls to the VS designer folder
				//obtain the install folder from the registry
				try
				{
					// GetValue(null) below reads this key's default value. Each target path is
					// that value plus @"\bin\" and the assembly name.
					RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\VisualStudio\7.0\AssemblyFolders\PublicAssemblies");
					Stage copy = new CopyFileStage("Copy Designer Files", true, false);
					Group.Stages.Add("CopyVS", copy);
					copy.Tasks.Add("elrora", new CopyFileTask("Elrora.dll", key.GetValue(null) + @"\bin\Elrora.dll", true, false));
					copy.Tasks.Add("webskin", new CopyFileTask("Elrora.WebSkin.dll", key.GetValue(null) + @"\bin\Elrora.WebSkin.dll", true, false));
					copy.Tasks.Add("licensing", new CopyFileTask("Elrora.Licensing.dll", key.GetValue(null) + @"\bin\Elrora.Licensing.dll", true, false));
					key.Close();
					WizardData.SharedData["DevelopmentTool"] = "VisualStudio";
				}
				catch
				{
					// The catch shows a message but leaves e.Cancel unset, so the wizard still
					// moves on. The user is then left to copy the files by hand.
					MessageBox.Show(this, @"Could not determine VisualStudio.NET's install directory. You will need to copy all the files in the \WebSkin\bin folder in the setup package to the [VisualStudio.NET]\Common7\IDE\PublicAssemblies folder manually.");
				}
			}
			else 
			{
				// An empty box cancels the commit. A non-empty box must name an existing folder,
				// or the commit is also cancelled.
				if(_webmatrixLocation.Text != "")
				{
					if(System.IO.Directory.Exists(_webmatrixLocation.Text))
					{
						//add a copy stage to copy the dlls to the wm bin folder
						Stage copy = new CopyFileStage("Copy Designer Files", true, false);
						// Reuses the "CopyVS" key. Only one branch runs per commit, so this stage
						// and the registry branch's stage are never both added in one pass.
						Group.Stages.Add("CopyVS", copy);
						copy.Tasks.Add("elrora", new CopyFileTask("Elrora.dll", _webmatrixLocation.Text + @"\bin\Elrora.dll", true, false));
						copy.Tasks.Add("webskin", new CopyFileTask("Elrora.WebSkin.dll", _webmatrixLocation.Text + @"\bin\Elrora.WebSkin.dll", true, false));
						copy.Tasks.Add("licensing", new CopyFileTask("Elrora.Licensing.dll", _webmatrixLocation.Text + @"\bin\Elrora.Licensing.dll", true, false));
						WizardData.SharedData["DevelopmentTool"] = "WebMatrix";
					}
					else
					{
						MessageBox.Show(this, String.Format("'{0}' does not exist. Please select a valid folder.", _webmatrixLocation.Text));
						e.Cancel = true;
					}
				}
				else
				{
					MessageBox.Show(this, "Please select the ASP.NET Web Matrix install folder.");
					e.Cancel = true;
				}
			}
		}

		private void _webmatrix_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only this handler enables the panel. The other two handlers disable it, so the
			// location box is editable only for _webmatrix.
			_webmatrixPanel.Enabled = true;
		}

		private void _visualstudio_CheckedChanged(object sender, System.EventArgs e)
		{
			_webmatrixPanel.Enabled = false;
		}

		private void _none_CheckedChanged(object sender, System.EventArgs e)
		{
			_webmatrixPanel.Enabled = false;
		}

		private void _browse_Click(object sender, System.EventArgs e)
		{
			// The text box is updated only when the dialog returns OK. A cancelled dialog keeps
			// whatever was typed before.
			if(_webmatrixBFF.ShowDialog(this) == DialogResult.OK)
			{
				_webmatrixLocation.Text = _webmatrixBFF.Folder;
			}
		}
	}
}
