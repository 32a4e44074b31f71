using System.ComponentModel;
using System.Windows.Forms;

using Elrora.Windows.Forms.Wizard;

namespace Setup
{
	public class SetupWelcomeStep : Elrora.Windows.Forms.Wizard.WelcomeStep
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SetupWelcomeStep()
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
			this.SuspendLayout();
			// 
			// SetupWelcomeStep
			// 
			this.Link = "http://www.webskin-vendor.example/products/webskin/";
			this.Name = "SetupWelcomeStep";
			this.Note = "This wizard will guide you through the process of adding Elrora.WebSkin to your " +
				"ASP.NET web application. The setup program needs to have access to the root fold" +
				"er either on this computer or a computer on the network. ";
			this.SubTitle = "Adding Elrora.WebSkin To Your ASP.NET Application";
			this.Title = "Elrora.WebSkin Add To Site";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
