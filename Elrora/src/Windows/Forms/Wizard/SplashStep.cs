using System;
using System.ComponentModel;

namespace Elrora.Windows.Forms.Wizard
{
	public class SplashStep : WizardStep
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SplashStep()
		{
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
			this.BackColor = System.Drawing.Color.White;
			this.Name = "SplashStep";
		}
		#endregion

		internal protected override void OnShowStep(System.EventArgs e)
		{
			base.OnShowStep (e);
			this.Wizard.WizardStyle = WizardStyle.Splash;
		}
	}
}
