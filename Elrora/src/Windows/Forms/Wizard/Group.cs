/*
 * Runs an ordered list of stages through four phases (init, execute, commit and roll back),
 * raising a cancelable event before each phase and a plain event after it. The DoX methods are the
 * entry points: they check the wizard's cancel state, raise the events, call the matching virtual
 * phase method that loops over the stages, and record the result in IsComplete or IsCommitted.
 * WizardData must be set before any phase runs, as GroupCollection does when a group is added,
 * since cancel state, progress display and the delay between stages all come from it. IgnoreCancel
 * makes the group skip cancel checks and keep going past failed stages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Threading;

namespace Elrora.Windows.Forms.Wizard
{
	public class Group : IDisposable
	{
		public event System.ComponentModel.CancelEventHandler Initializing;
		protected virtual void OnInitializing(System.ComponentModel.CancelEventArgs e)
		{
			if (Initializing != null)
				Initializing(this, e);
		}
		public event System.EventHandler Initialized;
		protected virtual void OnInitialized(System.EventArgs e)
		{
			if (Initialized != null)
				Initialized(this, e);
		}

		public event System.ComponentModel.CancelEventHandler Executing;
		protected virtual void OnExecuting(System.ComponentModel.CancelEventArgs e)
		{
			if (Executing != null)
				Executing(this, e);
		}
		public event System.EventHandler Executed;
		protected virtual void OnExecuted(System.EventArgs e)
		{
			if (Executed != null)
				Executed(this, e);
		}

		public event System.ComponentModel.CancelEventHandler RollingBack;
		protected virtual void OnRollingBack(System.ComponentModel.CancelEventArgs e)
		{
			if (RollingBack != null)
				RollingBack(this, e);
		}
		public event System.EventHandler RolledBack;
		protected virtual void OnRolledBack(System.EventArgs e)
		{
			if (RolledBack != null)
				RolledBack(this, e);
		}
		
		public event System.ComponentModel.CancelEventHandler Committing;
		protected virtual void OnCommitting(System.ComponentModel.CancelEventArgs e)
		{
			if (Committing != null)
				Committing(this, e);
		}
		public event System.EventHandler Committed;
		protected virtual void OnCommitted(System.EventArgs e)
		{
			if (Committed != null)
				Committed(this, e);
		}

		private bool _isComplete = false;
		private bool _isCommitted = false;
		private bool _showInSummary = true;
		private string _name = null;
		private StageCollection _stages = null;
		private WizardData _wizardData = null;
		private bool _ignoreCancel = false;
		private string _key = null;

		public Group()
		{
			_stages = new StageCollection(this);
		}

		public Group(string name)
		{
			_stages = new StageCollection(this);

			_name = name;
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Stages.Dispose();
			}
		}

		public bool IsComplete
		{
			get
			{
				return _isComplete;
			}
			set
			{
				_isComplete = value;
			}
		}

		public bool IsCommitted
		{
			get
			{
				return _isCommitted;
			}
			set
			{
				_isCommitted = value;
			}
		}

		public bool ShowInSummary
		{
			get
			{
				return _showInSummary;
			}
			set
			{
				_showInSummary = value;
			}
		}

		public StageCollection Stages
		{
			get
			{
				return _stages;
			}
		}

		public WizardData WizardData
		{
			set
			{
				// Set-once: assigning the same instance again is allowed, but once a value is
				// stored any other value, including null, throws.
				if (_wizardData != null && _wizardData != value)
					throw new InvalidOperationException("The WizardData for this Group has already been set and cannot be changed.");

				_wizardData = value;
			}
			get
			{
				return _wizardData;
			}
		}

		public WorkStep WorkStep
		{
			get
			{
				return this.WizardData.WorkStep;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public bool IgnoreCancel
		{
			get
			{
				return _ignoreCancel;
			}
			set
			{
				_ignoreCancel = value;
			}
		}

		public bool Canceled
		{
			get
			{
				// Reads the work step through WizardData, so it throws NullReferenceException if
				// WizardData is not yet set.
				return (!this.IgnoreCancel && this.WorkStep.IsCanceled);
			}
		}

		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("Key");

				// The key can change freely until the group has WizardData; after that only a
				// first key or the same key is accepted.
				if (this.WizardData != null)
					if (_key != null && _key != value)
						throw new InvalidOperationException("Key cannot be changed once added to a collection.");
				
				_key = value;
			}
		}

		protected virtual bool Init()
		{
			// A failing stage stops the loop and fails the group unless IgnoreCancel is set. With
			// IgnoreCancel the failure is skipped and the result is still true.
			for (int i=0; i<this.Stages.Count; i++)
				if (!this.Stages[i].DoInit() && !this.IgnoreCancel)
						return false;

			return true;
		}

		public virtual bool Execute()
		{
			for (int i=0; i<this.Stages.Count; i++)
			{
				if (!this.Stages[i].DoExecute() && !this.IgnoreCancel) 
					return false;

				// Blocks the calling thread for the wizard's stage delay after each stage that
				// does not stop the loop.
				Thread.Sleep(this.WizardData.StageDelay);
			}

			this.IsComplete = true;
			return true;
		}

		public virtual bool RollBack()
		{
			// Undoes stages in reverse order: with three stages it calls indexes 2, 1, then 0. It
			// stops at the first failure regardless of IgnoreCancel.
			for (int i=this.Stages.Count; i>0; i--)
			{
				if (!this.Stages[i - 1].DoRollBack())
					return false;

				Thread.Sleep(this.WizardData.StageDelay);
			}

			return true;
		}

		public virtual bool Commit()
		{
			for (int i=0; i<this.Stages.Count; i++)
				if (!this.Stages[i].DoCommit() && !this.IgnoreCancel)
					return false;
					
			this.IsCommitted = true;
		
			return true;
		}

		internal protected bool DoInit()
		{
			if (this.Canceled)
				return false;
			
			CancelEventArgs e = new CancelEventArgs();
			this.OnInitializing(e);
			if (e.Cancel && !this.IgnoreCancel)
				return false;

			bool b = this.Init();
			this.OnInitialized(EventArgs.Empty);

			return b;
		}

		internal protected bool DoExecute()
		{
			// A canceled wizard stops the phase before any event is raised. DoRollBack has no such
			// check, so rollback still runs after a cancel.
			if (this.Canceled)
				return false;

			CancelEventArgs e = new CancelEventArgs();
			
			// Shows the group's name in the work step's progress display, passing empty strings
			// for the other two values.
			this.WorkStep.UpdateProgress("", "", this.Name);
			
			this.OnExecuting(e);
			if (e.Cancel && !this.IgnoreCancel)
				return false;

			// The Executed event fires whether or not the stages succeeded, so handlers must read
			// IsComplete to know the outcome.
			this.IsComplete = this.Execute();
			this.OnExecuted(EventArgs.Empty);

			return (this.IsComplete);
		}

		internal protected bool DoRollBack()
		{
			CancelEventArgs e = new CancelEventArgs();
			this.OnRollingBack(e);
			if (e.Cancel && !this.IgnoreCancel)
				return false;

			bool b = this.RollBack();
			this.OnRolledBack(EventArgs.Empty);
		
			return b;
		}

		internal protected bool DoCommit()
		{
			if (this.Canceled)
				return false;

			CancelEventArgs e = new CancelEventArgs();
			this.OnCommitting(e);
			if (e.Cancel && !this.IgnoreCancel)
				return false;

			this.IsCommitted = Commit();
			this.OnCommitted(EventArgs.Empty);
			
			return this.IsCommitted;
		}
	}
}
