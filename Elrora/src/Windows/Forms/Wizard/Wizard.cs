/*
 * Hosts a sequence of WizardStep controls in one form. The active step is swapped into the content
 * panel, and navigation is driven from the Back, Next, Cancel and Help buttons. Steps name their
 * neighbours by key through NextStep and PreviousStep, which MoveTo resolves against Steps before
 * SetActiveStep swaps the control and rewires its change events. Loading resets all steps and then
 * shows FirstStep, so that key must name an owned step before the form is shown. Closing goes
 * through OnClosing, which decides whether to fire cancel events, ask for confirmation, jump to
 * IncompleteStep, or dispose the shared WizardData and steps.
 */
namespace Elrora.Windows.Forms.Wizard
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// Summary description for Wizard.
	/// </summary>
	public partial class Wizard : System.Windows.Forms.Form
	{
		private Button _help;
		private Button _next;
		private Button _back;
		private Button _cancel;
		private Panel _navPanel;
		private Panel _stepPanel;
		private Line _bottomBevel;
		private Label _shadowText;
        protected System.Windows.Forms.ToolTip toolTip;
		private PictureBox _splash;
		private PictureBox _logo;
		private Label _title;
		private Label _subTitle;
		private Panel _titleSpacer;
		private Panel _headerPanel;
		private Line _topBevel;
		private Panel _titlePanel;
		private Panel _stepContent;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _bugLabel;

        #region Events

        [Description("Fired before the active step is changed.")]
		[Category("Wizard")]
		public event CancelStepEventHandler StepChanging;
		protected virtual void OnStepChanging(CancelStepEventArgs e)
		{
			if (StepChanging != null) StepChanging(this, e);
		}

		[Description("Fired after the active step has changed.")]
		[Category("Wizard")]
		public event StepEventHandler StepChanged;
		protected virtual void OnStepChanged(StepEventArgs e)
		{
			if (StepChanged != null) StepChanged(this, e);
		}

		[Category("Wizard")]
		[Description("Fired when the wizard is attempting to cancel, but before it is canceled.")]
		public event System.ComponentModel.CancelEventHandler Canceling;
		protected virtual void OnCanceling(System.ComponentModel.CancelEventArgs e)
		{
			if (Canceling != null) Canceling(this, e);
		}

		[Category("Wizard")]
		[Description("Fired when the wizard is canceled.")]
		public event System.EventHandler Canceled;
		protected virtual void OnCanceled(System.EventArgs e)
		{
			if (Canceled != null) Canceled(this, e);
		}

		[Description("Fired after the wizard has moved to the next step.")]
		[Category("Wizard")]
		public event System.EventHandler Next;
		protected virtual void OnNext(System.EventArgs e)
		{
			if (Next != null) Next(this, e);
		}

		[Description("Fired after the wizard has moved to the previous step.")]
		[Category("Wizard")]
		public event System.EventHandler Previous;
		protected virtual void OnPrevious(System.EventArgs e)
		{
			if (Previous != null) Previous(this, e);
		}

		[Description("Fired after the wizard has finished regardless if successful or not.")]
		[Category("Wizard")]
		public event System.EventHandler Finish;
		/// <summary>
		/// Handlers run before the form is hidden. With AutoKill set, the whole application is then
		/// asked to exit, and any exception from that request is swallowed.
		/// </summary>
		protected virtual void OnFinish(System.EventArgs e)
		{
			if (Finish != null) Finish(this, e);
			this.Hide();
            if (AutoKill)
            {
                try
                {
                    Application.Exit();
                }
                catch { }
            }
		}

		[Description("Fired after the wizard has been canceled.")]
		[Category("Wizard")]
		public event System.EventHandler Incomplete;
		protected virtual void OnIncomplete(System.EventArgs e)
		{
			if (Incomplete != null) Incomplete(this, e);
		}

		[Category("Wizard")]
		[Description("Fired after the wizard has completed successfully.")]
		public event System.EventHandler Complete;
		protected virtual void OnComplete(System.EventArgs e)
		{
			if (Complete != null) Complete(this, e);
		}

		[Description("Fired when the Help button is clicked.")]
		[Category("Wizard")]
		public event StepEventHandler Help;
		protected virtual void OnHelp(StepEventArgs e)
		{
			if (Help != null) Help(this, e);
		}

        #endregion

		private StepDictionary _steps = null;
		private WizardStep _activeStep = null;
		/// <summary>
		/// By default the user is warned only when closing before a finish step.
		/// </summary>
		private CloseAction _closeAction = CloseAction.WarnIfNotFinished;
		private bool _isFinished = false;
		/// <summary>
		/// MoveFirst looks this key up in Steps, and OnLoad calls MoveFirst, so a missing or
		/// unknown key makes loading throw.
		/// </summary>
		private string _firstStep = null;
		private string _incompleteStep = null;
		private WizardStyle _wizardStyle = WizardStyle.Standard;
		private WizardData _wizardData = new WizardData();
		/// <summary>
		/// Set by MoveIncomplete. It stops Complete from firing on later steps and turns the result
		/// of finishing from OK into Cancel.
		/// </summary>
		private bool _canceled = false;

		public Wizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_steps = new StepDictionary(this);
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

		[Description("The title of the current step. Usually set automatically by the wizard.")]
		[Category("Wizard")]
		public string Title
		{
			get { return _title.Text; }
			set { _title.Text = value; }
		}

		[Description("The sub title of the current step. Usually set automatically by the wizard.")]
		[Category("Wizard")]
		public string SubTitle
		{
			get { return _subTitle.Text; }
			set { _subTitle.Text = value; }
		}

		[Description("The text to display shadowed on the edge of the button panel.")]
		[Category("Wizard")]
		public string ShadowText
		{
			get { return _shadowText.Text; }
			set { _shadowText.Text = value; }
		}

		[Description("The display style of the wizard.")]
		[Category("Wizard")]
		public WizardStyle WizardStyle
		{
			get { return _wizardStyle; }
			// Splash shows the splash image with the title area. Standard adds the spacer, top
			// bevel, shadow text and logo. Empty hides the title panel and paints the content area
			// in the control colour instead of white. Layout is suspended so all visibility
			// changes apply in one pass.
			set
			{
				_wizardStyle = value;
				SuspendLayout();
				_splash.Visible = value == WizardStyle.Splash;
				_titlePanel.Visible = value != WizardStyle.Empty;
				_titleSpacer.Visible = value == WizardStyle.Standard;
				_topBevel.Visible = value == WizardStyle.Standard;
				_shadowText.Visible = value == WizardStyle.Standard;
				_logo.Visible = value == WizardStyle.Standard;
				_stepContent.BackColor = value == WizardStyle.Empty ? SystemColors.Control : Color.White;
				ResumeLayout();
			}
		}

		[Browsable(false)]
		public bool HelpVisible
		{
			get { return _help.Visible; }
			set { _help.Visible = value; }
		}

		[Browsable(false)]
		public bool BackEnabled
		{
			get { return _back.Enabled; }
			set { _back.Enabled = value; }
		}

		[Browsable(false)]
		public bool NextEnabled
		{
			get { return _next.Enabled; }
			set { _next.Enabled = value; }
		}

		[Browsable(false)]
		public bool CancelEnabled
		{
			get { return _cancel.Enabled; }
			set
			{
				// While CloseAction is Prevent, this property can disable the button but never
				// re-enable it.
				if (this.CloseAction != CloseAction.Prevent || !value)
					_cancel.Enabled = value;
			}
		}

		[Browsable(false)]
		public StepDictionary Steps
		{
			get { return _steps; }
		}

		[Browsable(false)]
		public WizardStep ActiveStep
		{
			get { return _activeStep; }
		}

		[Description("The action to take when the form is closing.")]
		[Category("Wizard")]
		public CloseAction CloseAction
		{
			get { return _closeAction; }
			set
			{
				_closeAction = value;
				// Setting Prevent disables Cancel at once. Any other action re-enables it, even if
				// a step had disabled it.
				_cancel.Enabled = value != CloseAction.Prevent;
			}
		}

		[Browsable(false)]
		public bool IsFinished
		{
			get { return _isFinished; }
			set { _isFinished = value; }
		}

		[Browsable(false)]
		public bool IsOnFinishStep
		{
			// With no active step, or on a step that has no next key or is flagged as finish, the
			// wizard counts as being on its finish step. This decides whether Next finishes the
			// wizard and how closing is treated.
			get { return ActiveStep == null ? true : ActiveStep.NextStep == null || ActiveStep.IsFinish; }
		}

		[Description("The key for the first step.")]
		[Category("Wizard")]
		public string FirstStep
		{
			get { return _firstStep; }
			set { _firstStep = value; }
		}

		[Description("The key of the step to display when incomplete.")]
		[Category("Wizard")]
		public string IncompleteStep
		{
			get { return _incompleteStep; }
			set { _incompleteStep = value; }
		}

		[Description("The image to display when WizardStyle is set to Splash.")]
		[Category("Wizard")]
		public Image SplashImage
		{
			get { return _splash.Image; }
			set { _splash.Image = value; }
		}

		[Description("The image to display in the logo area when WizardStyle is set to Standard.")]
		[Category("Wizard")]
		public Image Logo
		{
			get { return _logo.Image; }
			set { _logo.Image = value; }
		}

		public WizardData WizardData
		{
			get { return _wizardData; }
		}

        private bool _autoKill = false;
        [Description("Indicates if the application should be terminated when the wizard closes.")]
        [Category("Behavior")]
        public bool AutoKill
        {
            get { return _autoKill; }
            set { _autoKill = value; }
        }

		protected override void OnClosing(CancelEventArgs e)
		{
			// Cancel events fire only when leaving before the finish step. For example, on a
			// middle step with WarnIfNotFinished, Canceling fires and the user is asked. If they
			// agree, Canceled fires and the wizard either jumps to IncompleteStep and stays open,
			// or disposes its data and hides.
			bool fireCanceled = true;

			// Prevent blocks every close. A disabled Cancel blocks closing anywhere but the finish
			// step, which is the case while WizardData.Execute is committing or cleaning up.
			if (this.CloseAction == CloseAction.Prevent ||
				(!CancelEnabled && !IsOnFinishStep))
			{
				e.Cancel = true;
				return;
			}

			if (IsOnFinishStep || IsFinished)
			{
				fireCanceled = false;
			}

			if (fireCanceled)
			{
				OnCanceling(e);
				if (e.Cancel)
					return;
			}

			// Warn always asks, and WarnIfNotFinished asks only before the finish step. Nothing
			// never asks.
			if (this.CloseAction == CloseAction.Warn || 
				(!IsFinished && !IsOnFinishStep &&
				this.CloseAction == CloseAction.WarnIfNotFinished))
			{
				e.Cancel = !ConfirmClose();
			}

			if (fireCanceled && !e.Cancel)
			{
				OnCanceled(EventArgs.Empty);

				// The close becomes a move to the incomplete step, so the form stays open.
				// MoveIncomplete also sets CloseAction to Nothing, so the next close goes straight
				// through.
				if (IncompleteStep != null && IncompleteStep != "")
				{
					MoveIncomplete();
					e.Cancel = true;
				}
			}

			// WizardData and the steps are disposed only when the close actually happens, so a
			// cancelled close leaves them usable.
			if (!e.Cancel)
			{
				this.WizardData.Dispose();
				Steps.Dispose();
				this.Hide();
			}
		}

		protected bool ConfirmClose()
		{
			// A running work step is paused while the question is shown and resumed whatever the
			// answer. The caller decides what a Yes means.
			WorkStep cStep = ActiveStep as WorkStep;
			if (cStep != null)
				cStep.Pause();

			bool result = MessageBox.Show(this, 
				"The wizard has not yet finished. Closing the wizard now will cancel any pending tasks.\n\nAre you sure you want to close?", 
				"Confirm Cancel", 
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning) == DialogResult.Yes;

			if (cStep != null)
				cStep.Resume();

			return result;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Skipped in the designer, so step reset hooks and the FirstStep check run only at run
			// time.
			if (!this.DesignMode)
			{
				ResetSteps();
				MoveFirst();
			}
		}

		/// <summary>
		/// Steps raise these when their links change, so the Back button and Next text follow.
		/// UpdateUIForStep ignores any step that is not active.
		/// </summary>
		private void Wizard_NextStepChanged(object sender, EventArgs e)
		{
			UpdateUIForStep(sender as WizardStep);
		}

		private void Wizard_PreviousStepChanged(object sender, EventArgs e)
		{
			UpdateUIForStep(sender as WizardStep);
		}

		private void _cancel_Click(object sender, System.EventArgs e)
		{
			// A modal wizard closes through DialogResult alone, while a modeless one must be
			// closed explicitly. Both paths reach OnClosing.
			DialogResult = DialogResult.Cancel;
			if (!Modal)
			{
				Close();
			}
		}

		private void _next_Click(object sender, System.EventArgs e)
		{
			MoveNext();
		}

		private void _back_Click(object sender, System.EventArgs e)
		{
			MoveBack();
		}

		private void _help_Click(object sender, System.EventArgs e)
		{
			OnHelp(new StepEventArgs(ActiveStep));
		}

		public void MoveNext()
		{
			if (!NextEnabled)
				return;

			// On the finish step, Next ends the wizard. Finish fires, and unless a handler already
			// set a result, OK is reported, or Cancel after MoveIncomplete.
			if (IsOnFinishStep)
			{
				IsFinished = true;
				OnFinish(EventArgs.Empty);
				if (DialogResult == DialogResult.None)
					DialogResult = _canceled ? DialogResult.Cancel : DialogResult.OK;
				if (!Modal)
				{
					Close();
				}
			}
			else
			{
				if (ActiveStep != null)
				{
					// The current step can veto leaving it through its commit hook, in which case
					// nothing moves.
					CancelEventArgs ce = new CancelEventArgs();
					ActiveStep.OnCommitStep(ce);
					if (ce.Cancel)
						return;
				}

				string prevKey = ActiveStep != null ? Steps.KeyOf(ActiveStep) : "";
				// A step whose PreviousStep is the marker AUTO takes its back link from the step
				// it is reached from, so one step can follow several others. The link is set
				// before the step shows, so the buttons its show hook sets are kept.
				WizardStep next = ActiveStep.NextStep == null ? null : Steps[ActiveStep.NextStep];
				if (next != null && next.PreviousStep == WizardStep.AutoStep)
					next.PreviousStep = prevKey;
				MoveTo(ActiveStep.NextStep);
				OnNext(EventArgs.Empty);
			}
		}

		public void MoveBack()
		{
			if (!BackEnabled)
				return;

			// Back moves to the active step's PreviousStep key. An empty key would finish the
			// wizard in MoveTo, but UpdateUIForStep keeps Back disabled in that case.
			MoveTo(ActiveStep.PreviousStep);
			OnPrevious(EventArgs.Empty);
		}

		public void MovePrevious()
		{
			MoveBack();
		}

		public void MoveFirst()
		{
			if (FirstStep == null || FirstStep == "" || !Steps.Contains(FirstStep))
				throw new System.InvalidOperationException("FirstStep has not yet been set.");

			MoveTo(FirstStep);
		}

		public void MoveIncomplete()
		{
			// Marks the run as cancelled and turns off close warnings before moving on. The
			// incomplete step can then close without a prompt, and finishing from it reports
			// Cancel.
			_canceled = true;
			OnIncomplete(EventArgs.Empty);
			this.CloseAction = CloseAction.Nothing;
			if (IncompleteStep != null && IncompleteStep != "")
				MoveTo(this.IncompleteStep);
			else
			{
				this.DialogResult = DialogResult.Cancel;
				if (!this.Modal)
				{
					Close();
				}
			}
		}

		public void MoveTo(string stepKey)
		{
			// An empty or null key means there is no further step, so the wizard finishes here.
			// Unlike MoveNext, the result defaults to OK even after MoveIncomplete.
			if (stepKey == "" || stepKey == null)
			{
				IsFinished = true;
				OnFinish(System.EventArgs.Empty);
				if (DialogResult == DialogResult.None)
					DialogResult = DialogResult.OK;
				if (!Modal)
				{
					Close();
				}
				return;
			}
			WizardStep step = Steps[stepKey];
			// A null lookup result is reported as an ArgumentException naming the key, rather than
			// being treated as a finish.
			if (step == null)
				throw new System.ArgumentException(string.Format("The wizard does not currently have a step with the key '{0}'.", stepKey), "stepKey");

			SetActiveStep(step);
		}

		protected void SetActiveStep(WizardStep step)
		{
			if (step == null)
				throw new System.ArgumentNullException("step", "Can not set the ActiveStep to null");

			if (!Steps.Contains(step))
				throw new System.ArgumentException("The wizard does not currently own the step.", "step");

			// Re-selecting the active step does nothing, so no events fire.
			if (ActiveStep == step)
				return;

			// Handlers get the outgoing step, which is null on the first move, and can veto the
			// change before anything is touched.
			CancelStepEventArgs ce = new CancelStepEventArgs(ActiveStep);
			OnStepChanging(ce);
			if (ce.Cancel)
				return;

			SuspendLayout();

			// The outgoing step's change handlers are detached, so only the active step stays
			// wired to the buttons.
			if (ActiveStep != null)
			{
				ActiveStep.NextStepChanged -= new System.EventHandler(this.Wizard_NextStepChanged);
				ActiveStep.PreviousStepChanged -= new System.EventHandler(this.Wizard_PreviousStepChanged);
				_stepContent.Controls.Remove(ActiveStep);
			}

			_activeStep = step;

			_stepContent.Controls.Add(ActiveStep);
			ActiveStep.Dock = System.Windows.Forms.DockStyle.Fill;

			ActiveStep.NextStepChanged += new System.EventHandler(this.Wizard_NextStepChanged);
			ActiveStep.PreviousStepChanged += new System.EventHandler(this.Wizard_PreviousStepChanged);

			Title = ActiveStep.Title;
			SubTitle = ActiveStep.SubTitle;

			UpdateUIForStep(ActiveStep);
			_next.Focus();

			// The show hook runs after the buttons are set, so changes it makes to button states
			// or links are kept.
			ActiveStep.OnShowStep(EventArgs.Empty);

			// Complete fires each time a finish step is shown on a run that was not cancelled,
			// before StepChanged.
			if (IsOnFinishStep && !_canceled)
				OnComplete(EventArgs.Empty);

			ResumeLayout();

			OnStepChanged(new StepEventArgs(ActiveStep));
		}

		public void UpdateUIForStep(WizardStep step)
		{
			if (step != ActiveStep)
				return;

			// Next is always re-enabled here, so a step that wants it disabled must do so
			// afterwards, for example in its show hook.
			NextEnabled = true;

			// A finish step disables Cancel and Back and relabels Next as Finish. Other steps
			// enable Back only for a real key, not an empty one or the unresolved AUTO marker.
			if (step.IsFinish)
			{
				_cancel.Enabled = false;
				_next.Text = "&Finish";
				BackEnabled = false;
			}
			else
			{
				_cancel.Enabled = this.CloseAction != CloseAction.Prevent;
				_next.Text = "&Next >>";
				BackEnabled = step.PreviousStep != null && step.PreviousStep != "" && step.PreviousStep != WizardStep.AutoStep;
			}

			// Help is enabled only while some handler is attached to the Help event.
			_help.Enabled = (Help != null);
		}

		public void ResetSteps()
		{
			foreach (WizardStep step in Steps.Values)
				step.OnResetStep(EventArgs.Empty);
		}
	}
}
