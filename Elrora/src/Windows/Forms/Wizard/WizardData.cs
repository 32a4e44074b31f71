/*
 * Holds the shared state of one wizard run: a key/value table for steps, the ordered work groups,
 * a startup group, a cleanup group and a temporary folder that is created on demand. Execute takes
 * every group through init, execute and commit, with the startup group first. On any failure it
 * rolls back all groups, and the cleanup group and folder deletion run in every case. Progress,
 * errors and rollback notices go through the WorkStep passed to Execute, which is set only while
 * Execute runs, so RefreshTimeRemaining and the private helpers depend on being called during it.
 */
namespace Elrora.Windows.Forms.Wizard
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	public sealed class WizardData : System.IDisposable
	{
		private WorkStep _workStep = null;
		private System.Collections.Hashtable _sharedData = null;
		private GroupCollection _groups = null;
		private Group _cleanup = null;
		private Group _startup = null;
		private Stage _temporaryFiles = null;
		private string _temporaryFolder = null;
		/// <summary>
		/// Extra time units added per stage and per unfinished task in the time estimate. The
		/// setters store negative values as zero.
		/// </summary>
		private int _stageDelay = 0;
		private int _taskDelay = 0;

		public WizardData()
		{
			Reset();
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Disposes the groups and the temporary-files stage. The temporary folder itself is
			// removed only by Execute.
			if (Groups != null)
				Groups.Dispose();

			if (Cleanup != null)
				Cleanup.Dispose();

			if (Startup != null)
				Startup.Dispose();

			if (TemporaryFiles != null)
				TemporaryFiles.Dispose();
		}

		#endregion

		public System.Collections.Hashtable SharedData
		{
			get { return _sharedData; }
		}

		public GroupCollection Groups
		{
			get { return _groups; }
		}

		public Group Cleanup
		{
			get { return _cleanup; }
		}

		public Group Startup
		{
			get { return _startup; }
		}

		public Stage TemporaryFiles
		{
			get { return _temporaryFiles; }
		}

		public WorkStep WorkStep
		{
			get { return _workStep; }
		}

		public string TemporaryFolder
		{
			get
			{
				// Created on first use under the system temp path and reused until Execute deletes it.
				if (_temporaryFolder == null)
					_temporaryFolder = GetNewTemporaryFolder(System.IO.Path.GetTempPath());
				return _temporaryFolder;
			}
		}

		public int StageDelay
		{
			get { return _stageDelay; }
			set
			{
				if (value < 0)
					_stageDelay = 0;
				else
					_stageDelay = value;
			}
		}

		public int TaskDelay
		{
			get { return _taskDelay; }
			set
			{
				if (value < 0)
					_taskDelay = 0;
				else
					_taskDelay = value;
			}
		}

		public void Reset()
		{
			if (Groups != null)
				Groups.Dispose();

			if (Cleanup != null)
				Cleanup.Dispose();

			if (Startup != null)
				Startup.Dispose();

			if (TemporaryFiles != null)
				TemporaryFiles.Dispose();

			// Disposes any previous groups and builds fresh ones. The cleanup group always holds
			// the temporary-files stage under the key TemporaryFiles and has IgnoreCancel set.
			_sharedData = new System.Collections.Hashtable();
			_groups = new GroupCollection(this);
			_cleanup = new Group("Clean up");
			_startup = new Group("Initialize");
			_temporaryFiles = new Stage("Clean up temporary files");
			_cleanup.WizardData = this;
			_startup.WizardData = this;
			Cleanup.Stages.Add("TemporaryFiles", TemporaryFiles);
			Cleanup.IgnoreCancel = true;
		}

		public bool Execute(WorkStep step)
		{
			// The return value is true only when init, execute and commit succeed for startup and
			// every group.
			bool error = false;
			int tasks = 0;
			_workStep = step;
			// Progress starts as 0 of 1 until the task total is known.
			WorkStep.SetProgressValues(0, 1);
			WorkStep.UpdateProgress("Initializing...", "", "");

			// Initialize the startup group, the clean up group, then all other groups
			try
			{
				// Init runs on startup, then cleanup, then each group in order, stopping at the
				// first failure. If any init fails, execution and commit are skipped.
				error = !Startup.DoInit();
				if (!error)
					error = !Cleanup.DoInit();

				if (!error)
				{
					foreach (Group g in Groups)
					{
						error = !g.DoInit();
						if (error)
							break;
					}
				}
			}
			catch(Exception ex)
			{
				ShowException(ex);
				error = true;
				// Errors are shown and turned into a false result, but a thread abort is rethrown
				// after the message.
				if (ex is System.Threading.ThreadAbortException)
					throw;
			}

			if (!error)
			{
				// Count total number of tasks
				foreach (Group g in Groups)
				{
					// The progress range is the task total across all groups plus startup and
					// cleanup. For example, groups with 3 and 2 tasks, startup with 1 and cleanup
					// with 1 give a range of 0 to 7.
					foreach (Stage s in g.Stages)
					{
						tasks += s.Tasks.Count;
					}
				}

				foreach (Stage s in Startup.Stages)
				{
					tasks += s.Tasks.Count;
				}

				foreach (Stage s in Cleanup.Stages)
				{
					tasks += s.Tasks.Count;
				}

				WorkStep.SetProgressValues(0, tasks);

				try
				{
					error = !Startup.DoExecute();

				}
				catch(Exception ex)
				{
					ShowException(ex);
					error = true;
					if (ex is System.Threading.ThreadAbortException)
						throw;
				}

				// If any errors, roll back previous actions
				if (error)
				{
					RollBack();
				}
				else
				{
					// Execute all groups in order and stop at any error
					try
					{
						// Groups run in collection order and stop at the first failure. Rollback
						// then covers every group, not only those that ran.
						foreach (Group g in Groups)
						{
							error = !g.DoExecute();

							// If any errors, roll back previous actions
							if (error)
								break;
						}
					}
					catch(Exception ex)
					{
						ShowException(ex);
						error = true;
						if (ex is System.Threading.ThreadAbortException)
							throw;
					}

					// If any errors, roll back previous actions
					if (error)
					{
						RollBack();
					}
					else
					{
						// No errors occured on any stages,
						// so the commit stage of each group can be called
						try
						{
							// With Cancel disabled, OnClosing refuses to close before the finish
							// step until cleanup re-enables it.
							WorkStep.Wizard.CancelEnabled = false;

							if (!Startup.DoCommit())
							{
								error = true;
								MessageBox.Show(WorkStep, "Could not commit changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								RollBack();
							}
							else
							{
								foreach (Group g in Groups)
									if (!g.DoCommit())
									{
										error = true;
										RollBack();
										break;
									}
							}
						}
						catch(Exception ex)
						{
							error = true;
							ShowException(ex);
							if (ex is System.Threading.ThreadAbortException)
								throw;
							RollBack();
						}
					}
				}
			}

			// Cleanup runs on every path, including a failed init, and its results are ignored.
			// An error in it is shown and does not stop the folder deletion or the end of the run.
			WorkStep.UpdateProgress("", "", "Cleaning up...");

			// Cleanup temporary files
			try
			{
				Cleanup.DoExecute();
				Cleanup.DoCommit();
			}
			catch(Exception ex)
			{
				ShowException(ex);
				if (ex is System.Threading.ThreadAbortException)
					throw;
			}

			WorkStep.UpdateProgress("Deleting temporary files...");

			// Delete the temporary folder
			try
			{
				if (_temporaryFolder != null)
				{
					Directory.Delete(_temporaryFolder, true);
					_temporaryFolder = null;
				}
			}
			catch(Exception ex)
			{
				ShowException(ex);
				if (ex is System.Threading.ThreadAbortException)
					throw;
			}

			WorkStep.Wizard.CancelEnabled = true;

			_workStep = null;

			return !error;
		}

		private void ShowException(Exception ex)
		{
			MessageBox.Show(WorkStep, 
				string.Format("An unexpected error has occurred while processing the requested tasks.\n\n{0}", ex.Message),
				"Error", 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error);
		}

		private void RollBack()
		{
			bool success = false;

			WorkStep.Wizard.CancelEnabled = false;
			WorkStep.UpdateProgress("", "", "Rolling back changes...");

			// Rollback runs cleanup, then every group, then startup. It keeps going after a
			// failure, so each one is attempted, and a single message reports any failure.
			success = Cleanup.DoRollBack();
			foreach (Group g in Groups)
			{
				success = g.DoRollBack() && success;
			}
			success = Startup.DoRollBack() && success;
			if (!success)
			{
				MessageBox.Show(WorkStep, "Could not roll back changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private int GetTimeRemaining()
		{
			// Adds StageDelay for every group stage, plus each unfinished task's estimate and
			// TaskDelay. For example, one stage with tasks estimating 5 and 3, where the 3 is
			// complete, with StageDelay 2 and TaskDelay 1, gives 2 + 5 + 1 = 8 units. Startup and
			// cleanup are not counted.
			int units = 0;

			foreach (Group g in Groups)
			{
				foreach (Stage s in g.Stages)
				{
					units += StageDelay;
					foreach (Task t in s.Tasks)
					{
						if (!t.IsComplete)
							units += t.EstimatedTimeRemaining + TaskDelay;
					}
				}
			}

			return units;
		}

		public void RefreshTimeRemaining()
		{
			WorkStep.UpdateTimeRemaining(GetTimeRemaining());
		}

		/// <summary>
		/// Counters shared by all instances. Every name tried advances them, so names keep climbing
		/// within a process.
		/// </summary>
		private static int _lastTempFolderIndex = 0;
		private static int _lastTempFileIndex = 0;
		public static string GetNewTemporaryFolder(string path)
		{
			string basePath = System.IO.Path.GetFullPath(path);
			string result = null;
			do
			{
				// The hex index is appended to the full path itself, so from the temp path the
				// first candidate ends in _TMP0000 and the 27th in _TMP001A. Existing folders are
				// skipped.
				result = string.Format("{0}_TMP{1:X4}", basePath, _lastTempFolderIndex++);
			}
			while (System.IO.Directory.Exists(result));

			System.IO.Directory.CreateDirectory(result);
			return result;
		}

		public static string GetTemporaryFileName(string path)
		{
			string result = null;
			do
			{
				result = string.Format("{0}\\tmp{1:X5}.tmp", path, _lastTempFileIndex++);
			}
			while (System.IO.File.Exists(result));

			// The empty file is created and closed at once, so the name is taken before it is
			// returned. For example, index 10 gives tmp0000A.tmp in the given folder.
			System.IO.File.Create(result).Close();
			return result;
		}

		public string GetTemporaryFileName()
		{
			return GetTemporaryFileName(TemporaryFolder);
		}
	}
}
