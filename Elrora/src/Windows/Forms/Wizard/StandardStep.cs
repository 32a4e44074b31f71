using System;
using System.ComponentModel;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// A step shown in the Standard style, with its own <see cref="Group"/> of work in
	/// <see cref="WizardData.Groups"/> under the step's key.
	/// </summary>
	public class StandardStep : WizardStep
	{
		/// <summary>
		/// The step's group, made on first use. Groups run in the order they were first made.
		/// </summary>
		[Browsable(false)]
		public Group Group
		{
			get
			{
				string key = Wizard.Steps.KeyOf(this);
				Group group = WizardData.Groups[key];
				if (group == null)
				{
					group = new Group(Title);
					WizardData.Groups.Insert(key, group);
				}
				return group;
			}
		}

		protected internal override void OnShowStep(EventArgs e)
		{
			base.OnShowStep(e);
			Wizard.WizardStyle = WizardStyle.Standard;
		}

		/// <summary>
		/// Starts the step's group afresh, in its place, so that committing again after Back queues its
		/// work only once.
		/// </summary>
		protected internal override void OnCommitStep(CancelEventArgs e)
		{
			base.OnCommitStep(e);
			string key = Wizard.Steps.KeyOf(this);
			Group old = WizardData.Groups[key];
			if (old != null)
			{
				WizardData.Groups.Insert(key, new Group(Title));
				old.Dispose();
			}
		}
	}
}
