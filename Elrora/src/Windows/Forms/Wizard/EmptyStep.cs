using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	public class EmptyStep : Elrora.Windows.Forms.Wizard.WizardStep
	{
		private System.ComponentModel.IContainer components = null;

		#region constructor

		public EmptyStep()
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
				if (components != null) 
				{
					components.Dispose();
				}			
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region event handlers

		protected internal override void OnShowStep(EventArgs e)
		{
			base.OnShowStep (e);
			Wizard.WizardStyle = WizardStyle.Empty;
		}

		#endregion
	}
}
