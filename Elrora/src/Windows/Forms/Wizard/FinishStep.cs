/*
 * Final wizard step, marked as the finish step, that runs the overridable DoClosingTasks hook when
 * the wizard raises its Finish event. The handler is attached while the step is shown and detached
 * once the step commits without being canceled. A canceled commit leaves it attached, so a later
 * Finish still runs the closing tasks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	public class FinishStep : SplashStep
	{
		protected System.Windows.Forms.Label closeInstructions;
		protected System.Windows.Forms.Label note;
		/// <summary>
		/// Empty docked panel between the note and the close instructions, left for subclasses to
		/// fill with their own controls.
		/// </summary>
		protected System.Windows.Forms.Panel actionPanel;

		private System.ComponentModel.Container components = null;

		public FinishStep()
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.note = new System.Windows.Forms.Label();
			this.closeInstructions = new System.Windows.Forms.Label();
			this.actionPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// note
			// 
			this.note.Dock = System.Windows.Forms.DockStyle.Fill;
			this.note.Name = "note";
			this.note.Size = new System.Drawing.Size(546, 229);
			this.note.TabIndex = 0;
			// 
			// closeInstructions
			// 
			this.closeInstructions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.closeInstructions.Location = new System.Drawing.Point(0, 329);
			this.closeInstructions.Name = "closeInstructions";
			this.closeInstructions.Size = new System.Drawing.Size(546, 23);
			this.closeInstructions.TabIndex = 1;
			this.closeInstructions.Text = "Click \"Finish\" to close the wizard.";
			this.closeInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// actionPanel
			// 
			this.actionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.actionPanel.Location = new System.Drawing.Point(0, 229);
			this.actionPanel.Name = "actionPanel";
			this.actionPanel.Size = new System.Drawing.Size(546, 100);
			this.actionPanel.TabIndex = 2;
			// 
			// FinishStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.note,
																		  this.actionPanel,
																		  this.closeInstructions});
			this.IsFinish = true;
			this.Name = "FinishStep";
			this.SubTitle = "The wizard has completed all the requested tasks.";
			this.Title = "Finished";
			this.ResumeLayout(false);

		}
		#endregion
		internal protected override void OnShowStep(System.EventArgs e)
		{
			base.OnShowStep (e);

			// Shown again, the step keeps one handler
			this.Wizard.Finish -= new System.EventHandler(this.Wizard_Finish);
			this.Wizard.Finish += new System.EventHandler(this.Wizard_Finish);
		}

		internal protected override void OnCommitStep(System.ComponentModel.CancelEventArgs e)
		{
			base.OnCommitStep (e);
			
			if (e.Cancel)
				// Failed to execute step so do not close
				return;

			this.Wizard.Finish -= new System.EventHandler(this.Wizard_Finish);
		}

		protected virtual void DoClosingTasks()
		{
		}

		private void Wizard_Finish(object sender, System.EventArgs e)
		{
			this.DoClosingTasks();
		}
	}
}
