/*
 * Defines units of work that a wizard runs in stages, each with an Init, Execute, Commit and
 * RollBack step, plus concrete tasks for copying, creating, deleting and downloading files and
 * folders. Callers go through DoInit, DoExecute, DoCommit and DoRollBack, which check
 * Group.Canceled, raise a cancellable event before the step and a plain event after it, and report
 * progress to the owning WorkStep. Destructive tasks first save what they replace into
 * WizardData.TemporaryFolder under names derived from the path's hash, so RollBack can restore it
 * and Commit can discard it. A task reaches its Group, WizardData and WorkStep only through its
 * Stage, so Stage must be assigned before any of the Do methods or backup helpers run.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Web;

namespace Elrora.Windows.Forms.Wizard
{
	#region Task

	/// <summary>
	/// Subclasses override Execute and optionally Init, Commit and RollBack; the Do wrappers add
	/// the cancel checks, events and progress updates around those overrides.
	/// </summary>
	public abstract class Task : IDisposable
	{
		#region Members

		/// <summary>Defines a unique key for this Task within a <see cref="System.Collections.DictionaryBase">DictionaryBase</see> collection.</summary>
		private string _key = null;

		/// <summary>Gets the estimated amount of time for this Task to execute in seconds.</summary>
		private int _estimatedTime = 100;

		/// <summary>Gets or sets the remaining estimated time for this Task to execute in seconds.</summary>
		private int _estimatedTimeRemaining = 100;

		/// <summary>Returns true if the Task is complete.</summary>
		private bool _isComplete = false;

		/// <summary>Returns true if the Task has been committed.</summary>
		private bool _isCommitted = false;

		/// <summary>Returns true if the Task has been executed.</summary>
		private bool _hasExecuted = false;

		/// <summary>Returns true if the Task should show when the WorkStep completes</summary>
		private bool _showInSummary = true;

		#endregion

		#region Constructor & Destructor

		/// <summary>Constructor for Task.</summary>
		public Task()
		{
		}

		#region Dispose

		/// <summary>
		/// Dispose(true) runs the overridable cleanup, then finalization is suppressed; the base
		/// overload does nothing, so subclasses that hold resources override the protected one.
		/// </summary>
		public void Dispose()
		{
			// call dispose methods
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>Defines a unique key for this Task within a <see cref="System.Collections.DictionaryBase">DictionaryBase</see> collection.</summary>
		public string Key
		{
			get { return this._key; }
			set
			{
				if (value == null) { throw new ArgumentNullException("Key"); }
				// The key may be set freely until a Stage is assigned; after that, a different
				// value throws, while re-setting the same value or setting a key for the first
				// time is still allowed.
				if (Stage != null && this._key != null && this._key != value) { throw new InvalidOperationException("Key cannot be changed once added to a collection."); }
				this._key = value;
			}
		}

		/// <summary>Gets the estimated amount of time for this Task to execute in seconds.</summary>
		public int EstimatedTime
		{
			get { return this._estimatedTime; }
			set { this._estimatedTime = value; }
		}

		/// <summary>Gets or sets the remaining estimated time for this Task to execute in seconds.</summary>
		public int EstimatedTimeRemaining
		{
			// Once IsComplete is true, the remaining estimate reads as 0 whatever was stored, so
			// finished tasks drop out of any sum of remaining time.
			get { return (this.IsComplete ? 0 : this._estimatedTimeRemaining); }
			set { this._estimatedTimeRemaining = value; }
		}

		/// <summary>Returns true if the Task is complete.</summary>
		public bool IsComplete
		{
			get { return this._isComplete; }
			set { this._isComplete = value; }
		}

		/// <summary>Returns true if the Task has run.</summary>
		public bool HasExecuted
		{
			get { return this._hasExecuted; }
			set { this._hasExecuted = value; }
		}

		/// <summary>Returns true if the Task has been committed.</summary>
		public bool IsCommitted
		{
			get { return this._isCommitted; }
			set { this._isCommitted = value; }
		}

		/// <summary>Returns true if the Task should show when the WorkStep completes.</summary>
		public bool ShowInSummary
		{
			get { return this._showInSummary; }
			set { this._showInSummary = value; }
		}

		/// <summary>Returns the parent Stage of the <see cref="Task"/>.</summary>
		private Stage _stage = null;
		/// <summary>Returns the parent Stage of the <see cref="Task"/>.</summary>
		public Stage Stage
		{
			get { return this._stage; }
			set
			{
				// Stage is write-once: assigning it from null or to the same stage is allowed, but
				// any other value, including null after a stage is set, throws.
				if (this._stage != null && this._stage != value) { throw new InvalidOperationException("The Stage for this Task has already been set and cannot be changed."); }
				this._stage = value;
			}
		}

		/// <summary>Returns the parent Group of the <see cref="Task"/>.</summary>
		public Group Group
		{
			// Group, WizardData and WorkStep all go through Stage and throw NullReferenceException
			// while Stage is still null.
			get { return Stage.Group; }
		}

		/// <summary>Returns the parent WizardData of the <see cref="Task"/>.</summary>
		public WizardData WizardData
		{
			get { return Stage.WizardData; }
		}

		/// <summary>Returns the parent WorkStep of the <see cref="Task"/>.</summary>
		public WorkStep WorkStep
		{
			get { return Stage.WorkStep; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Execute's result becomes IsComplete in DoExecute; the default Init, Commit and RollBack
		/// return true so tasks without setup or undo work still succeed.
		/// </summary>
		protected abstract bool Execute();
		protected virtual bool RollBack() { return true; }
		protected virtual bool Commit() { return true; }
		protected virtual bool Init() { return true; }

		/// <summary>
		/// The base text is the literal "~"; subclasses override it, and DoExecute shows the
		/// present-tense form as the progress label.
		/// </summary>
		public virtual string GetTaskDescription(bool presentTense) { return "~"; }

		protected internal bool DoInit()
		{
			// A canceled group stops the step before any event is raised; a handler that sets
			// Cancel also stops it unless the group ignores cancels, and Initialized fires
			// whatever Init returned.
			if (Group.Canceled) { return false; }
			CancelEventArgs e = new CancelEventArgs();
			OnInitializing(e);
			if (e.Cancel && !this.Group.IgnoreCancel) { return false; }
			bool b = Init();
			OnInitialized(new EventArgs());
			return b;
		}

		protected internal bool DoExecute()
		{
			if (Group.Canceled) { return false; }
			// HasExecuted is set before the Executing event, so a task vetoed by a handler is
			// still marked as executed.
			HasExecuted = true;

			CancelEventArgs e = new CancelEventArgs();

			this.WorkStep.UpdateProgress(GetTaskDescription(true));
			OnExecuting(e);
			if (e.Cancel && !this.Group.IgnoreCancel) { return false; }
			// IncrementProgress runs even when Execute returns false, but an exception from
			// Execute propagates and skips both the Executed event and the progress step.
			IsComplete = Execute();
			OnExecuted(new EventArgs());

			this.WorkStep.IncrementProgress();

			return IsComplete;
		}

		protected internal bool DoRollBack()
		{
			// Rollback runs regardless of Group.Canceled and of any Cancel set by RollingBack
			// handlers, since it is what undoes work after a cancel.
			CancelEventArgs e = new CancelEventArgs();

			try
			{
				OnRollingBack(e);
				RollBack();
				OnRolledBack(new EventArgs());

				this.WorkStep.DecrementProgress();
			}
			catch { }

			return true;
		}

		protected internal bool DoCommit()
		{
			// Follows the same pattern as DoInit, and stores Commit's result in IsCommitted, which
			// DownloadFileTask.RollBack checks.
			if (Group.Canceled) { return false; }

			CancelEventArgs e = new CancelEventArgs();
			OnCommitting(e);
			if (e.Cancel && !this.Group.IgnoreCancel) { return false; }
			IsCommitted = Commit();
			OnCommitted(new EventArgs());

			return IsCommitted;
		}

		#region File and Folder backup and restore utility methods

		public static void SetReadOnly(string filename, bool protect)
		{
			FileAttributes fa = File.GetAttributes(filename);
			// Only the ReadOnly bit is changed; the file's other attributes are written back as
			// they were.
			if (protect) { fa |= FileAttributes.ReadOnly; }
			else { fa = fa & ~FileAttributes.ReadOnly; }
			File.SetAttributes(filename, fa);
		}

		public string GetBackupFilename(string filename)
		{
			string fullname = System.IO.Path.GetFullPath(filename);
			// Example: "C:\App\a.txt" becomes TemporaryFolder + "\a.txt." followed by the hex hash
			// of the full path, so same-named files from different folders get separate backups,
			// and the same path maps to the same name for BackupFile, RestoreFile and
			// CleanBackupFile.
			return WizardData.TemporaryFolder + "\\" + System.IO.Path.GetFileName(filename) + "." + fullname.GetHashCode().ToString("X");
		}

		/// <summary>
		/// A missing file is ignored; an existing backup is never overwritten, so the first saved
		/// copy, the state before any change, survives repeated calls.
		/// </summary>
		public void BackupFile(string filename, bool delete)
		{
			// get backup name
			string backup = GetBackupFilename(filename);

			// if file doesn't exist, forget about it
			if (!File.Exists(filename)) { return; }

			// backup the file
			if (!File.Exists(backup))
			{
				// The copy's read-only flag is cleared so the backup can later be deleted or
				// copied back without an access error.
				File.Copy(filename, backup);

				// clear the read-only flag
				SetReadOnly(backup, false);
			}

			// delete the file
			if (delete)
			{
				SetReadOnly(filename, false);
				// The read-only flag is cleared first because File.Delete cannot remove a
				// read-only file.
				File.Delete(filename);
			}
		}

		/// <summary>
		/// Restoring always removes the current file, so when no backup exists the file simply
		/// disappears, which matches a file that did not exist before; the backup itself stays
		/// until CleanBackupFile.
		/// </summary>
		public void RestoreFile(string filename)
		{
			// get backup name
			string backup = GetBackupFilename(filename);

			if (File.Exists(filename)) { File.Delete(filename); }

			// Create the folder if needed
			if (!Directory.Exists(System.IO.Path.GetDirectoryName(filename)) && File.Exists(backup))
			{ Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename)); }

			if (File.Exists(backup))
			{ File.Copy(backup, filename); }
		}

		public void CleanBackupFile(string filename)
		{
			// File.Delete does not complain when the backup file is already gone.
			File.Delete(GetBackupFilename(filename));
		}


		public string GetBackupFolder(string filename)
		{
			string fullname = System.IO.Path.GetFullPath(filename);
			// The folder backup lives in a subfolder named by the eight-digit hex hash of the full
			// path, with a trailing backslash, and holds a copy of the whole tree.
			return WizardData.TemporaryFolder + "\\" + fullname.GetHashCode().ToString("X8") + "\\";
		}

		public void BackupFolder(string folder, bool delete)
		{
			// An existing backup folder means the folder was already saved, and keeping it
			// preserves the earliest state.
			if (Directory.Exists(GetBackupFolder(folder)))
			{
				// Don't backup a second time.
				return;
			}
			CopyFolder(folder, GetBackupFolder(folder));
			if (delete)
			{
				Directory.Delete(folder, true);
			}
		}

		public void RestoreFolder(string folder, bool delete)
		{
			// With delete false, the backup is copied over the current folder, so files added
			// since the backup remain; with delete true the folder is removed first and must
			// exist.
			if (delete) { Directory.Delete(folder, true); }
			if (Directory.Exists(GetBackupFolder(folder)))
			{ CopyFolder(GetBackupFolder(folder), folder); }
		}

		public void CleanBackupFolder(string folder)
		{
			if (Directory.Exists(GetBackupFolder(folder))) { Directory.Delete(GetBackupFolder(folder), true); }
		}


		/// <summary>
		/// Recurses into each subfolder before copying that folder's files, overwriting files
		/// already in the destination; CreateDirectory does nothing if the folder exists.
		/// </summary>
		public static void CopyFolder(string source, string destination)
		{
			Directory.CreateDirectory(destination);

			foreach (string folder in Directory.GetDirectories(source))
			{ CopyFolder(source + @"\" + System.IO.Path.GetFileName(folder), destination + @"\" + System.IO.Path.GetFileName(folder)); }

			foreach (string file in Directory.GetFiles(source))
			{ File.Copy(source + @"\" + System.IO.Path.GetFileName(file), destination + @"\" + System.IO.Path.GetFileName(file), true); }
		}

		public static void CopyFile(string source, string destination)
		{
			if (!File.Exists(source)) { throw new FileNotFoundException("Source file was not found.", source); }

			string dName = null;
			// A destination that is an existing folder receives the file under its own name;
			// otherwise the destination is taken as the full target file name, and missing parent
			// folders are created.
			if (Directory.Exists(destination))
			{ dName = destination + @"\" + System.IO.Path.GetFileName(source); }
			else
			{ dName = destination; }
			if (!Directory.Exists(System.IO.Path.GetDirectoryName(dName))) { Directory.CreateDirectory(System.IO.Path.GetDirectoryName(dName)); }

			// clear the read-only flag so the file can be overwritten
			if (File.Exists(dName)) { SetReadOnly(dName, false); }

			// create the file
			File.Copy(source, dName, true);
		}

		#endregion

		#endregion

		#region overridable methods

		/// <summary>
		/// Each On method raises its event only when there are subscribers; an override that does
		/// not call the base suppresses the event.
		/// </summary>
		protected virtual void OnInitializing(CancelEventArgs e) { if (Initializing != null) { Initializing(this, e); } }
		protected virtual void OnInitialized(EventArgs e) { if (Initialized != null) { Initialized(this, e); } }
		protected virtual void OnExecuting(CancelEventArgs e) { if (Executing != null) { Executing(this, e); } }
		protected virtual void OnExecuted(EventArgs e) { if (Executed != null) { Executed(this, e); } }
		protected virtual void OnRollingBack(CancelEventArgs e) { if (RollingBack != null) { RollingBack(this, e); } }
		protected virtual void OnRolledBack(EventArgs e) { if (RolledBack != null) { RolledBack(this, e); } }
		protected virtual void OnCommitting(CancelEventArgs e) { if (Committing != null) { Committing(this, e); } }
		protected virtual void OnCommitted(EventArgs e) { if (Committed != null) { Committed(this, e); } }

		#endregion

		#region events

		/// <summary>Occurs before this <see cref="Task"/> is initialized.</summary>
		public event CancelEventHandler Initializing = null;
		/// <summary>Occurs after this <see cref="Task"/> is initialized.</summary>
		public event EventHandler Initialized = null;
		/// <summary>Occurs before this <see cref="Task"/> is executed.</summary>
		public event CancelEventHandler Executing = null;
		/// <summary>Occurs after this <see cref="Task"/> is executed.</summary>
		public event EventHandler Executed = null;
		/// <summary>Occurs before this <see cref="Task"/> is rolled back.</summary>
		public event CancelEventHandler RollingBack = null;
		/// <summary>Occurs after this <see cref="Task"/> is rolled back.</summary>
		public event EventHandler RolledBack = null;
		/// <summary>Occurs before this <see cref="Task"/> is committed.</summary>
		public event CancelEventHandler Committing = null;
		/// <summary>Occurs after this <see cref="Task"/> is committed.</summary>
		public event EventHandler Committed = null;

		#endregion
	}

	#endregion

	#region CopyFileTask

	/// <summary>
	/// Copies one file, asking before it overwrites an existing or newer destination, and saves the
	/// replaced file so RollBack can put it back.
	/// </summary>
	public class CopyFileTask : Task
	{
		private string _source = null;
		private string _destination = null;
		private bool _promptExisting = true;
		private bool _promptNewer = true;
		/// <summary>
		/// These three flags, set during Execute, tell RollBack whether to restore or delete the
		/// file and whether to remove the parent folder.
		/// </summary>
		private bool _fileExisted = false;
		private bool _folderExisted = false;
		private bool _copied = false;

		#region constructors

		public CopyFileTask(string source, string destination)
		{
			this.Source = source;
			this.Destination = destination;
		}

		public CopyFileTask(string source, string destination, bool promptNewer, bool promptExisting)
		{
			this.Source = source;
			this.Destination = destination;
			this.PromptExisting = promptExisting;
			this.PromptNewer = promptNewer;
		}

		#endregion

		#region properties

		public string Source
		{
			get { return this._source; }
			set
			{
				if (value == null || value == "") { throw new ArgumentNullException("Source", "Source can not be empty or null."); }
				// The byte length of the source, when it exists at the time of assignment, becomes
				// the task's estimate, so larger files weigh more in the progress total.
				if (File.Exists(value)) { EstimatedTime = (int)new FileInfo(value).Length; }

				this._source = System.IO.Path.GetFullPath(value);
			}
		}

		public string Destination
		{
			get { return this._destination; }
			set
			{
				if (value == null || value == "") { throw new ArgumentNullException("Destination", "Destination can not be empty or null."); }
				this._destination = System.IO.Path.GetFullPath(value);
			}
		}

		public bool PromptNewer
		{
			get { return this._promptNewer; }
			set { this._promptNewer = value; }
		}

		public bool PromptExisting
		{
			get { return this._promptExisting; }
			set { this._promptExisting = value; }
		}

		#endregion

		protected override bool Execute()
		{
			_copied = false;
			// The destination is resolved once and written back, so a folder destination becomes
			// folder + "\" + source file name for the rest of the run and for RollBack.
			Destination = GetDestinationFilename();

			if (!File.Exists(Source)) { throw new FileNotFoundException("Source file was not found.", Source); }

			// Don't copy a file to itself
			if ( Source == Destination ) { return true; }

			if (Group.Canceled) { return false; }

			EstimatedTimeRemaining = (int)new FileInfo(Source).Length;

			if (PromptNewer || PromptExisting)
			{
				if (File.Exists(Destination))
				{
					FilePromptResult result = FilePromptResult.Nothing;
					// True only when PromptNewer is set and the destination was last written after
					// the source, e.g. destination 10:05 and source 10:00.
					bool sourceNewer = PromptNewer && File.GetLastWriteTime(Destination) > File.GetLastWriteTime(Source);
					bool testExists = sourceNewer || PromptExisting;
					bool canRemember = Stage is CopyFileStage;

					// Answers remembered on a CopyFileStage apply to the rest of its files, kept
					// separately for newer and merely existing destinations; YesToAll copies
					// without asking, and NoToAll skips the file while still reporting success.
					if (Stage is CopyFileStage)
					{
						// Skip this file
						if (sourceNewer && ((CopyFileStage)Stage).OverwriteNewer == FilePromptResult.YesToAll) { testExists = false; }
						if (sourceNewer && ((CopyFileStage)Stage).OverwriteNewer == FilePromptResult.NoToAll) { return true; }
						if (!sourceNewer && ((CopyFileStage)Stage).OverwriteExisting == FilePromptResult.YesToAll) { testExists = false; }
						if (!sourceNewer && ((CopyFileStage)Stage).OverwriteExisting == FilePromptResult.NoToAll) { return true; }
					}

					if (testExists)
					{
						// Every answer other than Nothing is stored on the stage, but only
						// YesToAll and NoToAll affect later files; Cancel fails the task, and No
						// or NoToAll skip this file as a success with _copied left false.
						result = CopyFilePrompt.Prompt(WorkStep, Source, Destination, sourceNewer, canRemember);
						if (result != FilePromptResult.Nothing && Stage is CopyFileStage)
						{
							if (sourceNewer)
							{ ((CopyFileStage)Stage).OverwriteNewer = result; }
							else
							{ ((CopyFileStage)Stage).OverwriteExisting = result; }
						}
						if (result == FilePromptResult.Cancel) { return false; }
						if (result == FilePromptResult.No || result == FilePromptResult.NoToAll) { return true; }
					}
				}
			}

			// The state is recorded before BackupFile deletes the destination, since afterwards
			// neither existence check would reflect what was there before.
			_fileExisted = File.Exists(Destination);
			_folderExisted = Directory.Exists(System.IO.Path.GetDirectoryName(Destination));
			_copied = true;

			// backup the old file
			BackupFile(Destination, true);

			// copy the file
			CopyFile(Source, Destination);

			return true;
		}

		protected override bool RollBack()
		{
			// a skipped copy left the destination untouched
			if (!_copied) { return true; }

			// A file that existed is put back from its backup, a new one is deleted, and a parent
			// folder this copy created is removed again.
			if (_fileExisted) { RestoreFile(Destination); }
			else { File.Delete(Destination); }

			if (!_folderExisted) { Directory.Delete(System.IO.Path.GetDirectoryName(Destination)); }

			return true;
		}

		// Used to detemine if the destination name needs to be fully resolved.
		protected string GetDestinationFilename()
		{
			// Only an existing folder gets the source file name appended; any other destination is
			// returned unchanged.
			if (Directory.Exists(Destination))
			{ return Destination + @"\" + System.IO.Path.GetFileName(Source); }
			return Destination;
		}


		public override string GetTaskDescription(bool presentTense)
		{
			// Uses the resolved name, so the label shows the actual target file even before
			// Execute has written Destination back.
			return String.Format("{0} file '{1}'", (presentTense ? "Copying" : "Copy"), System.IO.Path.GetFileName(GetDestinationFilename()));
		}
	}

	#endregion

	#region CopyFolderStage

	/// <summary>
	/// A stage whose Init expands a folder tree into tasks, a CreateFolderTask for each destination
	/// folder missing at that moment and a CopyFileTask per file, with overwrite answers shared
	/// through CopyFileStage.
	/// </summary>
	public class CopyFolderStage : CopyFileStage
	{
		#region Members

		private string _source = null;

		private string _destination = null;

		#endregion

		#region Constructor

		public CopyFolderStage(string source, string destination) : base("Copy Folder") { this.Source = source; this.Destination = destination; }

		public CopyFolderStage(string name, string source, string destination, bool overwriteExisting, bool overwriteNewer) : base(name, overwriteExisting, overwriteNewer)
		{
			this.Source = source; this.Destination = destination;
		}

		#endregion

		#region properties

		public string Source { get { return _source; } set { if (value == null || value == "") { throw new ArgumentNullException("Source", "Source may not be null or empty."); } _source = System.IO.Path.GetFullPath(value); } }

		public string Destination { get { return _destination; } set { if (value == null || value == "") { throw new ArgumentNullException("Destination", "Destination may not be null or empty."); } _destination = System.IO.Path.GetFullPath(value); } }
		#endregion

		protected override bool Init()
		{
			AddFolder(Source, Destination);

			return true;
		}

		/// <summary>
		/// Tasks for a folder are added before those for its contents; folder tasks are keyed by
		/// destination path and file tasks by source path.
		/// </summary>
		protected void AddFolder(string source, string destination)
		{
			if (!Directory.Exists(source))
			{ throw new DirectoryNotFoundException(String.Format("'{0}' does not exist.", source)); }

			// a folder made by the copy is removed again on roll back
			if (!Directory.Exists(destination)) { Tasks.Add(destination, new CreateFolderTask(destination)); }

			foreach (string folder in Directory.GetDirectories(source))
			{
				AddFolder(source + @"\" + System.IO.Path.GetFileName(folder), destination + @"\" + System.IO.Path.GetFileName(folder));
			}

			foreach (string file in Directory.GetFiles(source))
			{
				// These copy tasks use the default constructor, so both prompt options are on.
				Tasks.Add(file, new CopyFileTask(file, destination + @"\" + System.IO.Path.GetFileName(file)));
			}
		}
	}

	#endregion

	#region CopyManifestResourceTask

	/// <summary>
	/// Copies a resource embedded in ScopeType's assembly instead of a file on disk; Source names
	/// the resource, whose file name is looked up within ScopeType's namespace.
	/// </summary>
	public class CopyManifestResourceTask : CopyFileTask
	{
		private Type _scopeType = null;

		public CopyManifestResourceTask(Type scopeType, string source, string destination, bool promptNewer, bool promptExisting) : base(source, destination, promptNewer, promptExisting)
		{ this.ScopeType = scopeType; }

		public CopyManifestResourceTask(Type scopeType, string source, string destination) : base(source, destination)
		{ this.ScopeType = scopeType; }


		public Type ScopeType
		{
			get { return this._scopeType; }
			set
			{
				if (value == null) { throw new ArgumentNullException("ScopeType"); }
				this._scopeType = value;
			}
		}

		protected override bool Execute()
		{
			// Copy the resource into the WizardTemp folder
			string temp = WizardData.TemporaryFolder + @"\" + System.IO.Path.GetFileName(GetDestinationFilename());

			// The resource is first written to a file in TemporaryFolder named like the
			// destination file, so the base copy logic can treat it as an ordinary source.
			FileStream outputStream = new FileStream(temp, FileMode.Create, FileAccess.Write, FileShare.None);
			Stream inputStream = ScopeType.Assembly.GetManifestResourceStream(ScopeType, System.IO.Path.GetFileName(Source));
			byte[] buffer = new byte[1024];
			int count = 0;
			string source = Source;
			try
			{
				if (inputStream == null) { throw new FileNotFoundException("Resource not found in the assembly.", Source); }
				// Copies in 1024-byte chunks until Read returns 0; the last Write of zero bytes
				// does nothing.
				do
				{
					count = inputStream.Read(buffer, 0, 1024);
					outputStream.Write(buffer, 0, count);
				}
				while (count > 0);
			}
			finally
			{
				if (outputStream != null) { outputStream.Close(); }
				if (inputStream != null) { inputStream.Close(); }
			}

			// Set the creation date from the scope type's assembly
			File.SetCreationTime(temp, File.GetCreationTime(new Uri(ScopeType.Assembly.CodeBase).LocalPath));

			// Execute as normal
			Source = temp; 
			// Source temporarily points at the extracted file so the base Execute handles
			// prompting, backup and copying; the finally block restores Source and deletes the
			// extracted file even if the copy throws.
			try { IsComplete = base.Execute(); }
			finally
			{
				Source = source;

				File.Delete(temp);
			}

			return IsComplete;
		}

	}

	#endregion

	#region CreateFolderTask

	/// <summary>
	/// Created is set only when this task made the folder, so RollBack deletes, recursively, just
	/// folders that did not exist before.
	/// </summary>
	public class CreateFolderTask : Task
	{
		private string _folder = null;

		private bool _created = false;

		public CreateFolderTask(string folder) { Folder = folder; }

		public string Folder { get { return this._folder; } set { this._folder = System.IO.Path.GetFullPath(value); } }

		public bool Created { get { return this._created; } set { this._created = value; } }

		protected override bool Execute()
		{
			if (!Directory.Exists(Folder))
			{ Directory.CreateDirectory(Folder); Created = true; }
			return true;
		}

		protected override bool RollBack()
		{
			if (Created) { Directory.Delete(Folder, true); }
			return true;
		}

		public override string GetTaskDescription(bool presentTense)
		{
			return String.Format("{0} folder '{1}'", (presentTense ? "Creating" : "Create"), Folder);
		}
	}

	#endregion

	#region DelayTask

	/// <summary>
	/// Sleeps for Delay milliseconds, uses the same number as its estimate, and stays out of the
	/// summary.
	/// </summary>
	public class DelayTask : Task
	{
		private int _delay = 0;

		public DelayTask(int delay) { this._delay = delay; ShowInSummary = false; EstimatedTime = delay; }

		public int Delay { get { return this._delay; } set { this._delay = value; } }

		protected override bool Execute()
		{
			System.Threading.Thread.Sleep(Delay); return true;
		}

		public override string GetTaskDescription(bool presentTense)
		{
			return "~";
		}
	}

	#endregion

	#region DeleteFilesTask

	/// <summary>
	/// Deletes files in two phases: Execute renames each to name + ".bak", RollBack renames them
	/// back, and Commit removes the ".bak" files.
	/// </summary>
	public class DeleteFilesTask : Task
	{
		private StringCollection _files = new StringCollection();

		private string _displayName = null;

		public DeleteFilesTask(string displayName, params string[] files)
		{
			DisplayName = displayName;
			// Constructor paths are stored as given, while AddFile and RemoveFile use full paths,
			// so RemoveFile only matches entries stored in full form.
			foreach (string file in files) { this.Files.Add(file); }
		}

		protected StringCollection Files { get { return this._files; } }

		public string DisplayName
		{
			get { return this._displayName; }
			set
			{
				if (value == null || value == "")
				{ throw new ArgumentNullException("DisplayName", "DisplayName may not be null or empty."); }
				this._displayName = value;
			}
		}

		public void AddFile(string file) { Files.Add(System.IO.Path.GetFullPath(file)); }

		public void RemoveFile(string file) { Files.Remove(System.IO.Path.GetFullPath(file)); }

		public override string GetTaskDescription(bool presentTense)
		{
			return String.Format("{0} '{1}'", (presentTense ? "Deleting" : "Delete"), DisplayName);
		}

		protected override bool Execute()
		{
			// A file that cannot be moved throws and stops the loop, leaving earlier files
			// renamed.
			foreach (string file in Files) { File.Move(file, file + ".bak"); }
			return true;
		}

		protected override bool RollBack()
		{
			foreach (string file in Files) { File.Move(file + ".bak", file); }
			return true;
		}

		protected override bool Commit()
		{
			foreach (string file in Files) { File.Delete(file + ".bak"); }
			return true;
		}
	}

	#endregion

	#region DeleteFolderTask

	/// <summary>
	/// Deletes a folder by moving it into a backup, so RollBack copies it back and Commit discards
	/// the backup.
	/// </summary>
	public class DeleteFolderTask : Task
	{
		private string _folder = null;

		private bool _recursive = true;

		public DeleteFolderTask(string folder, bool recursive) { Folder = folder; Recursive = recursive; }

		public string Folder { get { return this._folder; } set { if (value == null || value == "") { throw new ArgumentNullException("Folder"); } this._folder = System.IO.Path.GetFullPath(value); } }

		public bool Recursive { get { return this._recursive; } set { this._recursive = value; } }

		protected override bool Execute()
		{
			if (Directory.Exists(Folder))
			{
				// Without Recursive, only an empty folder is deleted; a non-empty one is left
				// alone and the task still succeeds.
				if (Recursive || (Directory.GetFiles(Folder).Length == 0 && Directory.GetDirectories(Folder).Length == 0))
				{ BackupFolder(Folder, true); }
			}
			return true;
		}

		protected override bool Commit() { CleanBackupFolder(Folder); return true; }

		protected override bool RollBack() { RestoreFolder(Folder, false); return true; }

		public override string GetTaskDescription(bool presentTense)
		{
			return String.Format("{0} folder '{1}'", (presentTense ? "Deleting" : "Delete"), Folder);
		}
	}

	#endregion

	#region DownloadFileTask

	/// <summary>
	/// Downloads a URL into a temporary file, then copies it over the destination after saving
	/// whatever was there.
	/// </summary>
	public class DownloadFileTask : Task
	{
		private string _url = null;
		private string _destination = null;
		private string _username = null;
		private string _password = null;
		private int _bufferSize = 1024;

		#region constructors

		public DownloadFileTask(string url, string destination, string username, string password, int bufferSize)
		{
			this.Url = url;
			this.Destination = destination;
			this.Username = username;
			this.Password = password;
			this.BufferSize = bufferSize;
			EstimatedTime = 5000;
		}

		public DownloadFileTask(string url, string destination, string username, string password)
		{
			this.Url = url;
			this.Destination = destination;
			this.Username = username;
			this.Password = password;
			EstimatedTime = 5000;
		}

		public DownloadFileTask(string url, string destination)
		{
			this.Url = url;
			this.Destination = destination;
			EstimatedTime = 5000;
		}

		public DownloadFileTask(string url)
		{
			this.Url = url;
			this.Destination = null;
			EstimatedTime = 5000;
		}

		#endregion

		#region properties

		/// <summary>
		/// The URL is normalized through Uri, so a malformed value throws when it is assigned
		/// rather than at download time.
		/// </summary>
		public string Url { get { return this._url; } set { if (value == null) { throw new ArgumentNullException("Url"); } this._url = new Uri(value).ToString(); } }

		/// <summary>
		/// An unset destination reads as ""; assigning null is ignored and keeps the previous
		/// value.
		/// </summary>
		public string Destination { get { if (this._destination != null) { return this._destination; } return ""; } set { if (value != null) { this._destination = System.IO.Path.GetFullPath(value); } } }

		public string Username { get { if (this._username != null) { return this._username; } return ""; } set { this._username = value; } }

		public string Password { get { if (this._password != null) { return this._password; } return ""; } set { this._password = value; } }

		public int BufferSize { get { return this._bufferSize; } set { this._bufferSize = value; } }

		#endregion

		public override string GetTaskDescription(bool presentTense)
		{
			return String.Format("{0} {1} from {2}", (presentTense ? "Downloading" : "Download"),
				System.IO.Path.GetFileName(Url), new Uri(Url).Host);
		}

		// Reduces a file name taken from a response header to a plain name within the destination folder.
		private static string GetHeaderFileName(string value)
		{
			// Keeps the text after the last slash or backslash, e.g. "..\x\report.pdf" gives
			// "report.pdf"; empty names, "." and "..", and names with invalid characters give null
			// so the caller falls back to the URL.
			string name = value.Substring(value.LastIndexOfAny(new char[] { '\\', '/' }) + 1).Trim();
			if (name == "" || name == "." || name == ".." || name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) > -1) { return null; }
			return name;
		}

		protected override bool Execute()
		{
			WebRequest webRequest = null;
			WebResponse webResponse = null;
			FileStream destinationStream = null;
			Stream responseStream = null;
			string destinationFile = null;
			int count = 0;
			int totalRead = 0;

			int streamSize = BufferSize;
			int percentComplete = 0;
			byte[] buffer = new byte[streamSize];

			long totalTicks = 0;
			long startTicks = 0;

			try
			{
				// reset the sub progress
				WorkStep.SetSubProgressValues(0, 1);
				WorkStep.UpdateSubProgress("Connecting...");

				//  create the request and get the response stream.
				webRequest = WebRequest.Create(Url);
				webRequest.Credentials = new NetworkCredential(Username, Password);
				if (Group.Canceled) { return false; }

				webResponse = webRequest.GetResponse();
				responseStream = webResponse.GetResponseStream();

				// Three cases: no destination gets a new temporary file name, an existing folder
				// gets a file name from the response or URL, and anything else is used as the
				// target file path.
				if (Destination == null || Destination == "")
				{
					// create the guarunteed unique filename
					destinationFile = WizardData.GetTemporaryFileName();
					Destination = destinationFile;
				}
				// is it a folder?
				else if (Directory.Exists(Destination))
				{
					// look for a filename in the response headers
					string disposition = webResponse.Headers["Content-Disposition"];
					if (disposition != null && disposition != "")
					{
						// cheack for a filename.
						int start = disposition.IndexOf("filename=");
						int end = -1;
						if (start > -1)
						{
							// bump past the filename to the actual value.
							start += 9;
							// Example: filename="a b.zip" ends at the closing quote giving "a
							// b.zip"; filename=a.zip; size=1 ends at the semicolon giving "a.zip";
							// with no terminator the value runs to the end of the header.
							if (disposition[start] == '"')
							{
								start++;
								end = disposition.IndexOf('"', start);
							}
							else
							{
								end = disposition.IndexOf(';', start);
							}
							if (end == -1) { end = disposition.Length; }

							string headerName = GetHeaderFileName(disposition.Substring(start, end - start));
							if (headerName != null) { destinationFile = Destination + @"\" + headerName; }
						}
					}
					// couldn't get the filename, make it from the URL
					if (destinationFile == null)
					{
						destinationFile = Destination + @"\" + System.IO.Path.GetFileName(new Uri(Url).AbsolutePath);
					}
				}
				else
				{
					destinationFile = Destination;
				}
				// The data goes to a separate temporary file so the destination is untouched until
				// the whole download has succeeded.
				destinationStream = new FileStream(WizardData.GetTemporaryFileName(), FileMode.Create, FileAccess.Write, FileShare.None);

				// store the content length as the estimated time
				EstimatedTimeRemaining = (int)webResponse.ContentLength;

				startTicks = DateTime.Now.Ticks;

				// reporting for task progress
				this.WorkStep.SetSubProgressValues(0, 100);
				this.WorkStep.UpdateSubProgress("0% of " + (webResponse.ContentLength / 1024) + "KB");

				if (Group.Canceled) { return false; }

				// read the file and save it.
				do
				{
					count = responseStream.Read(buffer, 0, streamSize);
					destinationStream.Write(buffer, 0, count);
					totalRead += count;

					// Example: 262,144 bytes read of 1,048,576 gives 25 percent.
					percentComplete = (int)Math.Floor((double)totalRead / (double)webResponse.ContentLength * 100);
					// no percentage without a content length (-1 when the server sends none)
					if (webResponse.ContentLength > 0) { WorkStep.UpdateSubProgress(percentComplete + "% of " + (webResponse.ContentLength / 1024) + "KB", percentComplete); }

					totalTicks = (DateTime.Now.Ticks - startTicks);
					// remaining bytes divided by the rate so far, in milliseconds
					if (totalRead > 0 && webResponse.ContentLength > 0) { EstimatedTimeRemaining = (int)((double)totalTicks / totalRead * (webResponse.ContentLength - totalRead) / TimeSpan.TicksPerMillisecond); }
					WizardData.RefreshTimeRemaining();
				}
				while (count > 0 && !Group.Canceled);
				// Closing before the timestamps are set and the copy is made releases the
				// exclusive lock on the temporary file.
				destinationStream.Close();

				if (Group.Canceled)
				{ WorkStep.UpdateSubProgress("Canceled..."); }
				else
				{
					// do the progress
					this.WorkStep.UpdateSubProgress("Done");

					// save the final name as the destination
					Destination = destinationFile;

					// reset the creation and modification time.
					if (webResponse.Headers["Last-Modified"] != null)
					{
						// The server's Last-Modified value is applied to the temporary file before
						// it is copied to the destination.
						DateTime newTime = DateTime.Parse(webResponse.Headers["Last-Modified"]);
						File.SetCreationTime(destinationStream.Name, newTime);
						File.SetLastWriteTime(destinationStream.Name, newTime);
					}

					// do the copy file operation.
					BackupFile(Destination, true);
					CopyFile(destinationStream.Name, Destination);
				}
			}
			catch (WebException exc)
			{
				// Network failures are rethrown with a readable message that keeps the original as
				// the inner exception; other exceptions pass through unchanged.
				throw new System.ApplicationException(String.Format("Could not download file:\n{0}", exc.Message), exc);
			}
			finally
			{
				if (responseStream != null) { responseStream.Close(); }
				if (webResponse != null) { webResponse.Close(); }
				// The temporary download file is always deleted, and the sub-progress bar is
				// cleared whether the download finished, was canceled or failed.
				if (destinationStream != null) { destinationStream.Close(); File.Delete(destinationStream.Name); }
				this.WorkStep.SetSubProgressValues(0, 0);
			}
			// A cancel during the download returns false with the destination left as it was.
			return !Group.Canceled;
		}

		protected override bool Commit()
		{
			CleanBackupFile(Destination);
			return true;
		}

		protected override bool RollBack()
		{
			// Already committed, nothing to roll back.
			if (IsCommitted) { return false; }

			RestoreFile(Destination);
			return true;
		}
	}
	#endregion
}
