/*
 * Wizard step where the user picks either a downloadable free developer license or a production
 * license file, and which queues the matching install work when the step is committed. The two
 * radio buttons switch the panel that holds the path box and Browse button on or off, and Browse
 * fills the path from the open-file dialog. On commit, once the base step has accepted, it adds an
 * "InstallLicense" stage to Group. That stage holds either a copy task or a download task, and
 * both target the bin folder under the shared "ApplicationRoot" value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Elrora.Windows.Forms.Wizard;

namespace Setup
{
	public class SelectLicenseStep : Elrora.Windows.Forms.Wizard.StandardStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button _browse;
		private System.Windows.Forms.OpenFileDialog _licenseOFD;
		private System.Windows.Forms.Panel _licensePanel;
		private System.Windows.Forms.RadioButton _productionLicense;
		private System.Windows.Forms.RadioButton _freeLicense;
		private System.Windows.Forms.TextBox _licenseFile;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SelectLicenseStep()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this._licensePanel = new System.Windows.Forms.Panel();
			this._browse = new System.Windows.Forms.Button();
			this._licenseFile = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this._productionLicense = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this._freeLicense = new System.Windows.Forms.RadioButton();
			this._licenseOFD = new System.Windows.Forms.OpenFileDialog();
			this.panel1.SuspendLayout();
			this._licensePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(546, 48);
			this.label1.TabIndex = 1;
			this.label1.Text = "Elrora.WebSkin includes a design-time license that allows you to develop skinned w" +
				"eb applications. However to test the skinned pages on a web server you will need" +
				" a run-time license as well. Please select your license below.";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this._licensePanel,
																				 this.label3,
																				 this._productionLicense,
																				 this.label2,
																				 this._freeLicense});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.DockPadding.All = 16;
			this.panel1.Location = new System.Drawing.Point(0, 48);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(546, 304);
			this.panel1.TabIndex = 2;
			// 
			// _licensePanel
			// 
			this._licensePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this._browse,
																						this._licenseFile,
																						this.label4});
			this._licensePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._licensePanel.Enabled = false;
			this._licensePanel.Location = new System.Drawing.Point(16, 136);
			this._licensePanel.Name = "_licensePanel";
			this._licensePanel.Size = new System.Drawing.Size(514, 40);
			this._licensePanel.TabIndex = 6;
			// 
			// _browse
			// 
			this._browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._browse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._browse.Location = new System.Drawing.Point(432, 8);
			this._browse.Name = "_browse";
			this._browse.TabIndex = 7;
			this._browse.Text = "Browse...";
			this._browse.Click += new System.EventHandler(this._browse_Click);
			// 
			// _licenseFile
			// 
			this._licenseFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._licenseFile.Location = new System.Drawing.Point(64, 8);
			this._licenseFile.Name = "_licenseFile";
			this._licenseFile.Size = new System.Drawing.Size(360, 20);
			this._licenseFile.TabIndex = 5;
			this._licenseFile.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 8);
			this.label4.Name = "label4";
			this.label4.TabIndex = 6;
			this.label4.Text = "Location:";
			// 
			// label3
			// 
			this.label3.Dock = System.Windows.Forms.DockStyle.Top;
			this.label3.Location = new System.Drawing.Point(16, 104);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(514, 32);
			this.label3.TabIndex = 4;
			this.label3.Text = "You can purchase a production license from webskin-vendor.example. If you have already purchase" +
				"d a license you can download it from your \"My Account\" section.";
			// 
			// _productionLicense
			// 
			this._productionLicense.Dock = System.Windows.Forms.DockStyle.Top;
			this._productionLicense.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._productionLicense.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._productionLicense.Location = new System.Drawing.Point(16, 80);
			this._productionLicense.Name = "_productionLicense";
			this._productionLicense.Size = new System.Drawing.Size(514, 24);
			this._productionLicense.TabIndex = 1;
			this._productionLicense.Text = "Production License";
			this._productionLicense.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Location = new System.Drawing.Point(16, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(514, 40);
			this.label2.TabIndex = 2;
			this.label2.Text = "This license will allow you to develop on your local machine only. You must have" +
				" an active internet connection to download the license.";
			// 
			// _freeLicense
			// 
			this._freeLicense.Checked = true;
			this._freeLicense.Dock = System.Windows.Forms.DockStyle.Top;
			this._freeLicense.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._freeLicense.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._freeLicense.Location = new System.Drawing.Point(16, 16);
			this._freeLicense.Name = "_freeLicense";
			this._freeLicense.Size = new System.Drawing.Size(514, 24);
			this._freeLicense.TabIndex = 3;
			this._freeLicense.TabStop = true;
			this._freeLicense.Text = "Free license from webskin-vendor.example";
			this._freeLicense.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// _licenseOFD
			// 
			this._licenseOFD.DefaultExt = "lic";
			this._licenseOFD.FileName = "License.lic";
			this._licenseOFD.Filter = "Elrora.Licensing Files (*.lic)|*.lic|All Files (*.*)|*.*";
			this._licenseOFD.Title = "Select license file";
			// 
			// SelectLicenseStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.label1});
			this.Name = "SelectLicenseStep";
			this.SubTitle = "Select your run-time license";
			this.Title = "Run-time License";
			this.panel1.ResumeLayout(false);
			this._licensePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Disables the file-path panel whenever the free option's checked state changes, matching
		/// the panel's initial disabled state while the free option is checked by default.
		/// </summary>
		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			_licensePanel.Enabled = false;
		}

		/// <summary>
		/// Enables the file-path panel whenever the production option's checked state changes.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			_licensePanel.Enabled = true;
		}

		private void _browse_Click(object sender, System.EventArgs e)
		{
			// Only an OK result replaces the path, so cancelling the dialog keeps any text already
			// typed.
			if(_licenseOFD.ShowDialog(this) == DialogResult.OK)
			{
				_licenseFile.Text = _licenseOFD.FileName;
			}
		}

		protected override void OnCommitStep(CancelEventArgs e)
		{
			base.OnCommitStep (e);

			// A cancel from the base step ends the commit here, so no stage is added.
			if(e.Cancel)
				return;

			if(_productionLicense.Checked)
			{
				// With the production option chosen and an empty path, no stage is queued and the
				// step still commits.
				if(_licenseFile.Text != null && _licenseFile.Text != "")
				{
					if(File.Exists(_licenseFile.Text))
					{
						Stage s = Group.Stages.Add("InstallLicense", "Install Production License");

						// The destination is the application root plus "\bin", so a root of
						// "C:\Site" gives "C:\Site\bin".
						s.Tasks.Add("Copy", new CopyFileTask(_licenseFile.Text, (string)WizardData.SharedData["ApplicationRoot"] + @"\bin", true, false));
					}
					else
					{
						MessageBox.Show(this, string.Format("'{0}' does not exist. Please select a valid license file.", _licenseFile.Text));
						// Cancelling keeps the wizard on this step so the user can correct the
						// path.
						e.Cancel = true;
						return;
					}
				}
			}
			else
			{
				// Free License
				Stage s = Group.Stages.Add("InstallLicense", "Download Free Developers License");

				// Downloads into the same bin folder that the production copy task uses.
				DownloadFileTask t = new DownloadFileTask("http://www.webskin-vendor.example/products/webskin/developerlicense.aspx?download=true",
					(string)WizardData.SharedData["ApplicationRoot"] + @"\bin");
				s.Tasks.Add("Download", t);

			}

		}
	}
}
