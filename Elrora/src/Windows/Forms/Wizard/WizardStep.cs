using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// The base class of every step shown by a <see cref="Wizard"/>. A step names its neighbours by key
	/// through <see cref="NextStep"/> and <see cref="PreviousStep"/>, and the wizard calls its show,
	/// commit and reset hooks as it moves.
	/// </summary>
	public class WizardStep : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The PreviousStep marker that the wizard replaces with the key of the step it came from.
		/// </summary>
		public const string AutoStep = "AUTO";

		private Wizard _wizard = null;
		private string _title = "";
		private string _subTitle = "";
		private string _nextStep = null;
		private string _previousStep = null;
		private bool _isFinish = false;

		/// <summary>
		/// Fired when <see cref="NextStep"/> changes.
		/// </summary>
		public event EventHandler NextStepChanged;

		/// <summary>
		/// Fired when <see cref="PreviousStep"/> changes.
		/// </summary>
		public event EventHandler PreviousStepChanged;

		[Browsable(false)]
		public Wizard Wizard
		{
			get { return _wizard; }
			set { _wizard = value; }
		}

		[Browsable(false)]
		public WizardData WizardData
		{
			get { return Wizard == null ? null : Wizard.WizardData; }
		}

		[Category("Wizard")]
		[Description("The title shown in the wizard's header while this step is active.")]
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		[Category("Wizard")]
		[Description("The sub title shown in the wizard's header while this step is active.")]
		public string SubTitle
		{
			get { return _subTitle; }
			set { _subTitle = value; }
		}

		[Browsable(false)]
		public string NextStep
		{
			get { return _nextStep; }
			set
			{
				_nextStep = value;
				OnNextStepChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		public string PreviousStep
		{
			get { return _previousStep; }
			set
			{
				_previousStep = value;
				OnPreviousStepChanged(EventArgs.Empty);
			}
		}

		[Category("Wizard")]
		[Description("Indicates if this step ends the wizard.")]
		public bool IsFinish
		{
			get { return _isFinish; }
			set { _isFinish = value; }
		}

		protected virtual void OnNextStepChanged(EventArgs e)
		{
			if (NextStepChanged != null) NextStepChanged(this, e);
		}

		protected virtual void OnPreviousStepChanged(EventArgs e)
		{
			if (PreviousStepChanged != null) PreviousStepChanged(this, e);
		}

		/// <summary>
		/// Called by the wizard each time the step is shown.
		/// </summary>
		protected internal virtual void OnShowStep(EventArgs e)
		{
		}

		/// <summary>
		/// Called by the wizard before it leaves the step with Next; setting Cancel keeps the step.
		/// </summary>
		protected internal virtual void OnCommitStep(CancelEventArgs e)
		{
		}

		/// <summary>
		/// Called by the wizard for every step when it loads.
		/// </summary>
		protected internal virtual void OnResetStep(EventArgs e)
		{
		}
	}
}
