/*
 * Entry point and main wizard window, which registers every setup step by name and runs the form.
 * The registration chain leads from Welcome through WebSite, ApplicationRoot, DevelopmentTool,
 * SelectLicense and Confirm to Work and then Finish. Steps pass values to each other through
 * WizardData.SharedData, so the order matters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Elrora.Windows.Forms.Wizard;

namespace Setup
{
	public class Setup : Elrora.Windows.Forms.Wizard.Wizard
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Setup()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// WebSiteStep stores "BaseUrl", and the later license and finish steps read
			// "ApplicationRoot", "BaseUrl" and "DevelopmentTool".
			Steps.Add("Welcome", new SetupWelcomeStep(), "WebSite");
			Steps.Add("WebSite", new WebSiteStep(), "ApplicationRoot");
			Steps.Add("ApplicationRoot", new ApplicationRootStep(), "DevelopmentTool");
			Steps.Add("DevelopmentTool", new DevelopmentToolStep(), "SelectLicense");
			Steps.Add("SelectLicense", new SelectLicenseStep(), "Confirm");
			Steps.Add("Confirm", new ConfirmStep(), "Work");
			Steps.Add("Work", new WorkStep(), "Finish", "Confirm");
			Steps.Add("Finish", new SetupFinishStep());
			// Registered with no following name; InitializeComponent names it as the wizard's
			// IncompleteStep.
			Steps.Add("Incomplete", new IncompleteStep());

			AutoKill = true;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Setup));
			this.SuspendLayout();
			//
			// Setup
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(548, 410);
			this.HelpVisible = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IncompleteStep = "Incomplete";
			this.MinimizeBox = true;
			this.Name = "Setup";
			this.ShowInTaskbar = true;
			this.Text = "Elrora.WebSkin Add To Site Wizard";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Windows Forms and common dialogs such as OpenFileDialog need a single-threaded
		/// apartment.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new Setup());
		}

	}
}
