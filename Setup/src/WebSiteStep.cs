/*
 * Wizard step that asks for the application's base URL, checks it, and stores it in shared data as
 * "BaseUrl" in absolute form with a trailing slash, ready for later steps to append page names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elrora.Windows.Forms.Wizard;

namespace Setup
{
	public class WebSiteStep : Elrora.Windows.Forms.Wizard.StandardStep
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox _baseUrl;
		private System.Windows.Forms.TextBox textBox1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public WebSiteStep()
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
			this._baseUrl = new System.Windows.Forms.TextBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(546, 96);
			this.label1.TabIndex = 0;
			this.label1.Text = "Enter the base URL of your web application.";
			// 
			// _baseUrl
			// 
			this._baseUrl.Dock = System.Windows.Forms.DockStyle.Top;
			this._baseUrl.Location = new System.Drawing.Point(0, 96);
			this._baseUrl.Name = "_baseUrl";
			this._baseUrl.Size = new System.Drawing.Size(546, 20);
			this._baseUrl.TabIndex = 1;
			this._baseUrl.Text = "http://localhost/";
			// 
			// textBox1
			// 
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.textBox1.Location = new System.Drawing.Point(0, 116);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(546, 76);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "\r\nExamples:\r\n\thttp://localhost/ \r\n\thttp://localhost/WebApplication1/";
			// 
			// WebSiteStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox1,
																		  this._baseUrl,
																		  this.label1});
			this.Name = "WebSiteStep";
			this.SubTitle = "Select the url of your application";
			this.Title = "Web Site";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnCommitStep(CancelEventArgs e)
		{
			base.OnCommitStep(e);

			if(e.Cancel)
				return;

			// An empty box shows a prompt and cancels the commit, so "BaseUrl" is left unchanged.
			if(_baseUrl.Text != null && _baseUrl.Text != "")
			{
				try
				{
					// The Uri constructor throws on relative or malformed text, and the catch
					// below then reports the entry and cancels.
					Uri u = new Uri(_baseUrl.Text);

					string baseUrl = u.AbsoluteUri;

					if(baseUrl[baseUrl.Length-1] != '\\' && baseUrl[baseUrl.Length-1] != '/')
						baseUrl += '/';

					WizardData.SharedData["BaseUrl"] = baseUrl;
				}
				catch
				{	
					MessageBox.Show(this, string.Format("'{0}' is an invalid URL.", _baseUrl.Text));
					e.Cancel = true;
				}
			}
			else
			{
				MessageBox.Show(this, "Please enter the base URL of your application.");
				e.Cancel = true;
			}
		}
	}
}
