/*
 * Each time the step is shown, rebuilds a read-only text summary by walking WizardData.Groups,
 * each group's stages and each stage's tasks, indenting stages by four spaces and tasks by eight.
 * Anything with ShowInSummary false is skipped.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Lists, before the work step, what the wizard will do: each group, stage and task that is shown
	/// in the summary. It queues no work of its own.
	/// </summary>
	public class ConfirmStep : StandardStep
	{
		private System.Windows.Forms.TextBox _summary;

		public ConfirmStep()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this._summary = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _summary
			// 
			this._summary.BackColor = System.Drawing.Color.White;
			this._summary.Dock = System.Windows.Forms.DockStyle.Fill;
			this._summary.Multiline = true;
			this._summary.Name = "_summary";
			this._summary.ReadOnly = true;
			this._summary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._summary.Size = new System.Drawing.Size(546, 352);
			this._summary.TabIndex = 0;
			// 
			// ConfirmStep
			// 
			this.Controls.Add(this._summary);
			this.Name = "ConfirmStep";
			this.SubTitle = "The wizard will perform the following tasks when you select Next.";
			this.Title = "Confirm";
			this.ResumeLayout(false);
		}
		#endregion

		protected internal override void OnShowStep(EventArgs e)
		{
			base.OnShowStep(e);

			StringBuilder text = new StringBuilder();
			foreach (Group g in WizardData.Groups)
			{
				// A group with no stages is left out, but a group whose stages are all hidden
				// still prints its name on a line by itself.
				if (!g.ShowInSummary || g.Stages.Count == 0)
					continue;
				text.Append(g.Name).Append("\r\n");
				foreach (Stage s in g.Stages)
				{
					if (!s.ShowInSummary)
						continue;
					text.Append("    ").Append(s.Name).Append("\r\n");
					foreach (Task t in s.Tasks)
					{
						if (t.ShowInSummary)
							text.Append("        ").Append(t.GetTaskDescription(false)).Append("\r\n");
					}
				}
			}
			_summary.Text = text.ToString();
		}
	}
}
