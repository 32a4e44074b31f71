/*
 * Final wizard page, which writes tool-specific instructions and can open the example skinned page
 * when the wizard closes. When shown, it builds the note from the shared "DevelopmentTool" value
 * and then appends a sentence that is common to every tool. On close, it launches the example page
 * under the shared "BaseUrl" if the checkbox is still ticked.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Elrora.Windows.Forms.Wizard;

namespace Setup
{
	public class SetupFinishStep : Elrora.Windows.Forms.Wizard.FinishStep
	{
		private System.Windows.Forms.CheckBox _openSite;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SetupFinishStep()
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
			this._openSite = new System.Windows.Forms.CheckBox();
			this.actionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _openSite
			// 
			this.actionPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this._openSite});
			this._openSite.Checked = true;
			this._openSite.CheckState = System.Windows.Forms.CheckState.Checked;
			this._openSite.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._openSite.Location = new System.Drawing.Point(8, 8);
			this._openSite.Name = "_openSite";
			this._openSite.Size = new System.Drawing.Size(160, 24);
			this._openSite.TabIndex = 0;
			this._openSite.Text = "Open new skinned site";
			// 
			// SetupFinishStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.note,
																		  this.actionPanel,
																		  this.closeInstructions});
			this.Name = "SetupFinishStep";
			this.actionPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Setup-specific changes

		protected override void OnShowStep(EventArgs e)
		{
			base.OnShowStep (e);

			// A missing or non-string value becomes null through "as" and goes to the default
			// branch.
			switch(WizardData.SharedData["DevelopmentTool"] as string)
			{
				case "VisualStudio":
					note.Text = "The setup wizard has registered the Elrora.WebSkin assemblies so that you can add the controls to your toolbox directly from the development environment. Simply right click on the toolbox, select \"Customize Toolbox...\" and select any of the Elrora.WebSkin controls from the \".NET Framework Components\" tab.\n\n"; break;
				case "WebMatrix":
					note.Text = "You can add any of the Elrora.WebSkin components to the control toolbox in ASP.NET Web Matrix. Right click on the toolbox and select \"Add Local Toolbox Components...\" and browse for the Elrora.WebSkin assembly included with this package in the \\WebSkin\\bin folder.\n\n"; break;
				default:
					// Any unrecognised tool value is shown as the note text exactly as stored.
					note.Text = WizardData.SharedData["DevelopmentTool"] as string; break;
			}

			// Appended after the switch so it follows every branch; each tool text ends in "\n\n"
			// to separate the two.
			note.Text += "You will find example skins and skinned pages in the root folder of your application.\n\n";


		}

		protected override void DoClosingTasks()
		{
			if(_openSite.Checked)
				Process.Start((string)WizardData.SharedData["BaseUrl"] + "ExampleSkinnedPage.aspx");

		}


		#endregion

	}
}
