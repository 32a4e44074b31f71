/*
 * Holds a group's tasks in order and runs them through init, execute, roll back and commit. The
 * Do* wrappers refuse to run once the group is canceled, except for roll back, and record the
 * results in IsComplete and IsCommitted. CopyFileStage adds the overwrite answers used by its copy
 * tasks.
 */
using System;
using System.Threading;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// A named list of <see cref="Task"/> objects within a <see cref="Group"/>, taken through init,
	/// execute, roll back and commit in order.
	/// </summary>
	public class Stage : IDisposable
	{
		private string _name = null;
		private string _key = null;
		private Group _group = null;
		private TaskCollection _tasks = null;
		private bool _showInSummary = true;
		private bool _isComplete = false;
		private bool _isCommitted = false;

		public Stage(string name)
		{
			_tasks = new TaskCollection(this);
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
				this.Tasks.Dispose();
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Key
		{
			get { return _key; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("Key");

				// The key may be set freely until the stage has both a group and a key; after
				// that, only the same value is accepted.
				if (this.Group != null && _key != null && _key != value)
					throw new InvalidOperationException("Key cannot be changed once added to a collection.");

				_key = value;
			}
		}

		public Group Group
		{
			get { return _group; }
			set
			{
				// The group can be set only once, though assigning the same group again is
				// allowed.
				if (_group != null && _group != value)
					throw new InvalidOperationException("The Group for this Stage has already been set and cannot be changed.");

				_group = value;
			}
		}

		/// <summary>
		/// Requires Group to be set; otherwise this throws, and so does WorkStep, which goes
		/// through it.
		/// </summary>
		public WizardData WizardData
		{
			get { return this.Group.WizardData; }
		}

		public WorkStep WorkStep
		{
			get { return this.WizardData.WorkStep; }
		}

		public TaskCollection Tasks
		{
			get { return _tasks; }
		}

		public bool ShowInSummary
		{
			get { return _showInSummary; }
			set { _showInSummary = value; }
		}

		public bool IsComplete
		{
			get { return _isComplete; }
			set { _isComplete = value; }
		}

		public bool IsCommitted
		{
			get { return _isCommitted; }
			set { _isCommitted = value; }
		}

		protected virtual bool Init()
		{
			// The first failing task stops the loop and fails the stage. When the group's
			// IgnoreCancel is set, the remaining tasks still run and the stage returns true.
			for (int i=0; i<this.Tasks.Count; i++)
				if (!this.Tasks[i].DoInit() && !this.Group.IgnoreCancel)
					return false;

			return true;
		}

		public virtual bool Execute()
		{
			for (int i=0; i<this.Tasks.Count; i++)
			{
				if (!this.Tasks[i].DoExecute() && !this.Group.IgnoreCancel)
					return false;

				// After each task, the remaining-time estimate is refreshed and the calling thread
				// sleeps for TaskDelay milliseconds.
				this.WizardData.RefreshTimeRemaining();
				Thread.Sleep(this.WizardData.TaskDelay);
			}

			return true;
		}

		/// <summary>
		/// Rolls back the tasks that ran, newest first.
		/// </summary>
		public virtual bool RollBack()
		{
			bool success = true;
			// With 3 tasks, i goes 3, 2, 1, so tasks 2, 1 and 0 are visited. Placing DoRollBack
			// before && keeps earlier tasks rolling back after a failure, which short-circuiting
			// would otherwise skip.
			for (int i=this.Tasks.Count; i>0; i--)
			{
				if (this.Tasks[i - 1].HasExecuted)
					success = this.Tasks[i - 1].DoRollBack() && success;
			}

			return success;
		}

		public virtual bool Commit()
		{
			for (int i=0; i<this.Tasks.Count; i++)
				if (!this.Tasks[i].DoCommit() && !this.Group.IgnoreCancel)
					return false;

			return true;
		}

		internal protected bool DoInit()
		{
			// Once the group is canceled, the stage reports failure without initializing any task.
			if (this.Group.Canceled)
				return false;

			return this.Init();
		}

		internal protected bool DoExecute()
		{
			if (this.Group.Canceled)
				return false;

			// Shows the stage name in the progress display before its tasks run.
			this.WorkStep.UpdateProgress("", this.Name, "~");
			this.IsComplete = this.Execute();

			return this.IsComplete;
		}

		/// <summary>
		/// Unlike the other wrappers, this ignores Canceled, so the rollback still runs after a
		/// cancel.
		/// </summary>
		internal protected bool DoRollBack()
		{
			return this.RollBack();
		}

		internal protected bool DoCommit()
		{
			if (this.Group.Canceled)
				return false;

			this.IsCommitted = this.Commit();

			return this.IsCommitted;
		}
	}

	/// <summary>
	/// A stage of <see cref="CopyFileTask"/> objects that remembers the answers given when files
	/// already exist, so that "to all" answers hold for the whole stage.
	/// </summary>
	public class CopyFileStage : Stage
	{
		/// <summary>
		/// Nothing means no answer has been given yet for this stage.
		/// </summary>
		private FilePromptResult _overwriteExisting = FilePromptResult.Nothing;
		private FilePromptResult _overwriteNewer = FilePromptResult.Nothing;

		public CopyFileStage(string name) : base(name)
		{
		}

		/// <summary>
		/// True overwrites such files without asking; false asks as each task's own flags say.
		/// </summary>
		public CopyFileStage(string name, bool overwriteExisting, bool overwriteNewer) : base(name)
		{
			// A false argument leaves the answer as Nothing rather than setting a "no" answer.
			if (overwriteExisting) _overwriteExisting = FilePromptResult.YesToAll;
			if (overwriteNewer) _overwriteNewer = FilePromptResult.YesToAll;
		}

		public FilePromptResult OverwriteExisting
		{
			get { return _overwriteExisting; }
			set { _overwriteExisting = value; }
		}

		public FilePromptResult OverwriteNewer
		{
			get { return _overwriteNewer; }
			set { _overwriteNewer = value; }
		}
	}
}
