using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.IO;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// An abstract base class for <see cref="WizardStep"/> objects that start and manage a work process.
	/// </summary>
	/// <remarks>
	/// The <b>WorkStep</b> class provides functionality that makes it a bit easier to create <b>WizardStep</b>
	/// objects that perform the bulk of their work in a separate thread. For example, a step that performs a
	/// long copy operation from a network drive to a local disk, or a step that extracts all the files from a 
	/// zip file, or, the most common of <b>WorkStep</b> derived classes, a step that executes all of the tasks
	/// provided by the WizardData object passed into the wizard.
	/// </remarks>
	public class WorkStep : WizardStep
	{
		#region Private Members

		private System.Windows.Forms.ProgressBar _progress;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label _time;
		private System.Windows.Forms.Label _task;
		private System.Windows.Forms.Label _stage;
		private System.Windows.Forms.Label _group;
		private System.Windows.Forms.Label _subTask;
		private System.Windows.Forms.ProgressBar _subProgress;
		private System.Windows.Forms.Panel _subProgressPanel;
		private System.Windows.Forms.Label _note;

		private System.ComponentModel.IContainer components = null;
		
		private Thread	 _workThread = null;

		private bool _workCompleted = false;

		private ManualResetEvent _canceled = null;
		private ManualResetEvent _stopped = null;

		#endregion

		#region Constructor and Disposer
		
		/// <summary>
		/// Constructs a default instance of the WorkStep class.
		/// </summary>
		public WorkStep()
		{
			InitializeComponent();

			// Thread Syncronization objects
			_canceled = new ManualResetEvent(false);
			_stopped = new ManualResetEvent(false);
		}
		

		/// <summary>
		/// Performs clean-up operations when a WorkStep object is disposed of.
		/// </summary>
		/// <param name="disposing">Specifies whether managed controls and objects should also be disposed of.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				_canceled.Close();
				_stopped.Close();
			}

			base.Dispose( disposing );
		}
		
		#endregion

		#region Windows Forms Designer generated code

		/// <summary>
		/// Performs initialization of all controls for the WorkStep class.
		/// </summary>
		private void InitializeComponent()
		{
			this._progress = new System.Windows.Forms.ProgressBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this._group = new System.Windows.Forms.Label();
			this._stage = new System.Windows.Forms.Label();
			this._task = new System.Windows.Forms.Label();
			this._time = new System.Windows.Forms.Label();
			this._subProgressPanel = new System.Windows.Forms.Panel();
			this._subTask = new System.Windows.Forms.Label();
			this._subProgress = new System.Windows.Forms.ProgressBar();
			this._note = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this._subProgressPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _progress
			// 
			this._progress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._progress.Location = new System.Drawing.Point(0, 114);
			this._progress.Name = "_progress";
			this._progress.Size = new System.Drawing.Size(546, 23);
			this._progress.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this._note,
																				 this._group,
																				 this._stage,
																				 this._task,
																				 this._progress,
																				 this._time});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(546, 160);
			this.panel1.TabIndex = 1;
			// 
			// _group
			// 
			this._group.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._group.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._group.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._group.Location = new System.Drawing.Point(0, 36);
			this._group.Name = "_group";
			this._group.Size = new System.Drawing.Size(546, 23);
			this._group.TabIndex = 4;
			// 
			// _stage
			// 
			this._stage.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._stage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._stage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._stage.Location = new System.Drawing.Point(0, 59);
			this._stage.Name = "_stage";
			this._stage.Size = new System.Drawing.Size(546, 23);
			this._stage.TabIndex = 3;
			// 
			// _task
			// 
			this._task.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._task.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._task.Location = new System.Drawing.Point(0, 82);
			this._task.Name = "_task";
			this._task.Size = new System.Drawing.Size(546, 32);
			this._task.TabIndex = 2;
			// 
			// _time
			// 
			this._time.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._time.Location = new System.Drawing.Point(0, 137);
			this._time.Name = "_time";
			this._time.Size = new System.Drawing.Size(546, 23);
			this._time.TabIndex = 1;
			// 
			// _subProgressPanel
			// 
			this._subProgressPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this._subTask,
																							this._subProgress});
			this._subProgressPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._subProgressPanel.Location = new System.Drawing.Point(0, 160);
			this._subProgressPanel.Name = "_subProgressPanel";
			this._subProgressPanel.Size = new System.Drawing.Size(546, 56);
			this._subProgressPanel.TabIndex = 2;
			this._subProgressPanel.Visible = false;
			// 
			// _subTask
			// 
			this._subTask.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._subTask.Location = new System.Drawing.Point(0, 1);
			this._subTask.Name = "_subTask";
			this._subTask.Size = new System.Drawing.Size(546, 32);
			this._subTask.TabIndex = 0;
			this._subTask.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _subProgress
			// 
			this._subProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._subProgress.Location = new System.Drawing.Point(0, 33);
			this._subProgress.Name = "_subProgress";
			this._subProgress.Size = new System.Drawing.Size(546, 23);
			this._subProgress.TabIndex = 1;
			// 
			// _note
			// 
			this._note.Dock = System.Windows.Forms.DockStyle.Fill;
			this._note.Name = "_note";
			this._note.Size = new System.Drawing.Size(546, 36);
			this._note.TabIndex = 5;
			this._note.Text = "Please wait while the wizard performs the requested tasks...";
			// 
			// WorkStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._subProgressPanel,
																		  this.panel1});
			this.Name = "WorkStep";
			this.SubTitle = "Now performing the requested tasks. You may cancel at any time.";
			this.Title = "Working...";
			this.panel1.ResumeLayout(false);
			this._subProgressPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Methods, Accessors, and Events

		/// <summary>
		/// Gets a value indicating whether the work process has been started.
		/// </summary>
		/// <value><b>true</b> if the work process has been started; otherwise, <b>false</b>.</value>
		public bool Working
		{
			get { return _workThread != null; }
		}

		/// <summary>
		/// Gets a value indicating whether the user has requested that the work process be canceled.
		/// </summary>
		/// <value><b>true</b> if the user has requested a cancel; otherwise, <b>false</b>.</value>
		public bool IsCanceled
		{
			get 
			{ 
				return _canceled.WaitOne(0, true);
			}
		}

	
		/// <summary>
		/// Gets or sets the 'note' text displayed above the progress bar.
		/// </summary>
		public string Note
		{
			get { return _note.Text; }
			set { _note.Text = value; }
		}


		/// <summary>
		/// Called to start the work process.
		/// </summary>
		public virtual void Start()
		{
			StartWork();
		}
        
        /// <summary>
        /// Called to pause the work progress. 
        /// </summary>
		public void Pause()
		{
			PauseWork();
		}

		/// <summary>
		/// Called to resume the work process. 
		/// </summary>
		public void Resume()
		{
			ResumeWork();
		}



		/// <summary>
		/// Occurs when the work process was canceled or did not complete.
		/// </summary>
		public event EventHandler Canceled;
		
		/// <summary>
		/// Fires the <see cref="Canceled"/> event and initiates movement to an incomplete step.
		/// </summary>
		/// <param name="e">Event argument data.</param>
		/// <remarks>
		/// Classes that inherit from <b>WorkStep</b> can override this method to provide cancel notification.
		/// </remarks>
		protected virtual void OnCanceled(EventArgs e)
		{
			// Unregister from the wizard's cancel event
			Wizard.Canceled -= new EventHandler(WorkCanceled);

			if(Canceled != null)
				Canceled(this, e);

			Wizard.MoveIncomplete();
		}


		/// <summary>
		/// Occurs when all work in the <b>WorkStep</b> has completed.
		/// </summary>
		public event EventHandler Completed;
		
		/// <summary>
		/// Fires the <see cref="Completed"/> event and initiates movement to next step.
		/// </summary>
		/// <param name="e">Event argument data.</param>
		/// <remarks>
		/// Classes that inherit from <b>WorkStep</b> can override this method to provide 
		/// completed work notification.
		/// </remarks>
		protected virtual void OnCompleted(EventArgs e)
		{
			// Unregister from the wizard's cancel event
			Wizard.Canceled -= new EventHandler(WorkCanceled);

			if(Completed != null)
				Completed(this, e);

			Wizard.NextEnabled = true;
			Wizard.MoveNext();
		}
		#endregion

		#region Protected Methods
		
		/// <summary>
		/// Starts the process of running all tasks in the work thread.
		/// </summary>
		protected void StartWork()
		{
			// Register for the cancel event from the wizard (Thread synchronization)
			Wizard.Canceled += new EventHandler(WorkCanceled);
			Wizard.BackEnabled = false;

			if(_workThread == null)
			{
				// Disable the next and back buttons while working
				Wizard.NextEnabled = false;
				Wizard.BackEnabled = false;

				// A new run is neither canceled nor stopped
				_canceled.Reset();
				_stopped.Reset();
				
				// Start the worker thread
				MethodInvoker work = new MethodInvoker(DoWorkWrapper);

				work.BeginInvoke(new AsyncCallback(WorkFinished), work);
			}
		}

		/// <summary>
		/// Stops the executing work process if it is running.
		/// </summary>
		/// <param name="timeout">Specifies a timeout before the thread is aborted in milliseconds, 
		/// or -1 to specify an infinite time out.</param>
		protected void StopWork(int timeout)
		{
			// Set even before the worker has taken up its thread, so the request is not lost
			_canceled.Set();

			if(_workThread != null)
			{
				Wizard.CancelEnabled = false;

				while(_workThread != null && _workThread.IsAlive)
				{
					if(ManualResetEvent.WaitAll(new ManualResetEvent[] {_stopped}, 100, true))
						break;

					if(timeout != -1)
					{
						timeout -= 100;

						if(timeout <= 0)
							_workThread.Abort();
					}

					Application.DoEvents();
				}
			}
		}

		/// <summary>
		/// Pauses the execution of the work thread.
		/// </summary>
		protected void PauseWork()
		{
			if(_workThread != null)
				_workThread.Suspend();
		}

		/// <summary>
		/// Resumes the execution of the work thread.
		/// </summary>
		protected void ResumeWork()
		{
			if(_workThread != null)
				_workThread.Resume();
		}

		/// <summary>
		/// Do the work and call methods on this class to fire completed or canceled events.
		/// </summary>
		/// <remarks>
		/// Classes that use <b>WorkStep</b> should override this class and perform all necessary 
		/// work in this method. Rather than firing <see cref="Completed"/> and <see cref="Canceled"/>
		/// events directly, call <see cref="SetComplete"/> within this method to set the flag 
		/// that tells the base class which event to fire.
		/// </remarks>
		/// <example>
		/// The following example executes the basic tasks provided in the WizardData object
		/// that is passed into the wizard.
		/// <code>
		/// protected void DoWork()
		/// {
		///		// Execute all the tasks with this step as the parent.
		///		SetComplete(Wizard.WizardData.Execute(this));
		/// }
		/// </code>
		/// </example>
		protected virtual void DoWork()
		{    
			SetComplete(Wizard.WizardData.Execute(this));
		}
		
		#endregion

		#region Private Methods

		/// <summary>
		/// Thread wrapper for the DoWork() method.
		/// </summary>
		private void DoWorkWrapper()
		{
			try
			{
				// Assign thread before doing work
				_workThread = Thread.CurrentThread;

				SetSubProgressValues(0, 0);
				SetProgressValues(0, 0);
				UpdateProgress("", "", "", 0);
				UpdateSubProgress("", 0);
				
				// Work here
				DoWork();

				// Most work is done or being cancelled. Remove this thread.
				_workThread = null;
			}
			catch(ThreadAbortException e)
			{
				if(e != null)
					Invoke(new MethodInvoker(delegate { MessageBox.Show(this, "The work progress was not able to stop cleanly.",  "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning); }));

				SetComplete(false);
			}
			catch(Exception e)
			{
				Invoke(new MethodInvoker(delegate { MessageBox.Show(this,  string.Format("An unexpected error has occurred while processing the requested tasks.\n\n{0}", e.Message) ,
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }));
				SetComplete(false);
			}
		}

		/// <summary>
		/// Called when the work process has finished.
		/// </summary>
		/// <param name="ar">Async call interface.</param>
		private void WorkFinished(IAsyncResult ar)
		{
			if(InvokeRequired)
			{
				Invoke(new AsyncCallback(WorkFinished), new object[] {ar} );
				return;
			}

			if(ar.IsCompleted)
			{
				_stopped.Set();

				Wizard.CancelEnabled = true;

				if(_workCompleted && !IsCanceled)
					OnCompleted(EventArgs.Empty);
				else
					OnCanceled(EventArgs.Empty);

				_workThread = null;

				// Ends the asynchronous call; an exception that escaped the worker is raised here
				((MethodInvoker)ar.AsyncState).EndInvoke(ar);
			}
		}

		/// <summary>
		/// Event handler called when user cancels out of wizard.
		/// </summary>
		/// <param name="sender">Wizard object that initiated cancel.</param>
		/// <param name="e">Event argument data.</param>
		/// <remarks>
		/// Signals the work process to cancel and waits for it to stop.
		/// </remarks>
		private void WorkCanceled(object sender, EventArgs e)
		{	
			StopWork(-1);
		}
		#endregion
		
		#region Thread Syncronized Methods

		private delegate void BoolDelegate(bool complete);

		/// <summary>
		/// Sets the completed flag for the class, which is later checked in <see cref="WorkFinished"/>.
		/// </summary>
		/// <param name="complete">Indicates whether to set the work to completed.</param>
		protected void SetComplete(bool complete)
		{
			if(InvokeRequired)
			{
				Invoke(new BoolDelegate(SetComplete), new object[] {complete});
				return;
			}

			_workCompleted = complete;
		}

		private delegate void SetProgressValuesDelegate(int min, int max);
		/// <summary>
		/// Sets the progress bar minimum and maximum values.
		/// </summary>
		/// <param name="minimum">Progress bar minimum value.</param>
		/// <param name="maximum">Progress bar maximum value.</param>
		/// <example>
		/// SetProgressValues(0, fileList.Length);
		/// </example>
		public void SetProgressValues(int minimum, int maximum)
		{
			if(InvokeRequired)
			{
				Invoke(new SetProgressValuesDelegate(SetProgressValues), new object[] {minimum, maximum});
				return;
			}

			_progress.Minimum = minimum;
			_progress.Maximum = maximum;
			_progress.Value	 = minimum;
		}


		/// <summary>
		/// Sets the sub-progress bar minimum and maximum values.
		/// </summary>
		/// <param name="minimum">Sub-progress bar minimum value.</param>
		/// <param name="maximum">Sub-progress bar maximum value</param>
		/// <remarks>
		/// This method hides the sub-progress area if both the minimum and maximum are zero,
		/// and makes it visible otherwise.
		/// </remarks>
		/// <example>
		///	SetSubProgressValues(0, 50);
		/// </example>
		public void SetSubProgressValues(int minimum, int maximum)
		{
			if(InvokeRequired)
			{
				Invoke(new SetProgressValuesDelegate(SetSubProgressValues), new object[] {minimum, maximum});
				return;
			}

			if(minimum == 0 && maximum == 0)
			{
				_subProgressPanel.Visible = false;
			}
			else
			{
				_subProgressPanel.Visible = true;

				_subProgress.Minimum = minimum;			
				_subProgress.Maximum = maximum;
				_subProgress.Value	 = minimum;
			}
		}


		/// <summary>
		/// Updates the progress displays in the wizard step.
		/// </summary>
		/// <param name="task">Label displayed near the bottom of the control.</param>
		/// <param name="stage">Boldfaced label above the task label.</param>
		/// <param name="group">Boldfaced label above the stage.</param>
		/// <param name="progress">Progress bar position.</param>
		/// <remarks>
		/// If the value of the <i>task</i>, <i>stage</i>, or <i>group</i> variables is "~", the corresponding label is not updated.
		/// </remarks>
		public void UpdateProgress(string task, string stage, string group, int progress)
		{
			if(InvokeRequired)
			{
				Invoke(new UpdateProgress1(UpdateProgress), new object[] {task, stage, group, progress} );
				return;
			}

			UpdateProgress(task, stage, group);
			_progress.Value = progress;
		}


		private delegate void UpdateProgress1(string task, string stage, string group, int progress);
		private delegate void UpdateProgress2(string task, string stage, string group);
		private delegate void UpdateProgress3(string task);
		private delegate void UpdateProgress4(string task, int progress);
		private delegate void UpdateTimeRemainingDelegate(int remaining);


		/// <summary>
		/// Updates the progress displays in the wizard step.
		/// </summary>
		/// <param name="task">Label displayed near the bottom of the control.</param>
		/// <param name="stage">Boldfaced label above the task label.</param>
		/// <param name="group">Boldfaced label above the stage.</param>
		/// <remarks>
		/// If the value of the <i>task</i>, <i>stage</i>, or <i>group</i> variables is "~", the corresponding label is not updated.
		/// </remarks>
        public void UpdateProgress(string task, string stage, string group)
		{
			if(InvokeRequired)
			{
				Invoke(new UpdateProgress2(UpdateProgress), new object[] {task, stage, group} );
				return;
			}

			if(group != "~")
				_group.Text = group;

			if(stage != "~")
				_stage.Text = stage;

			if(task != "~")
				_task.Text = task;
		}


		/// <summary>
		/// Updates the progress displays in the wizard step.
		/// </summary>
		/// <param name="task">Label displayed near the bottom of the control.</param>
		/// <remarks>
		/// If the value of the <i>task</i> variable is "~", the corresponding label is not updated.
		/// </remarks>
		public void UpdateProgress(string task)
		{
			if(InvokeRequired)
			{
				Invoke(new UpdateProgress3(UpdateProgress), new object[] {task} );
				return;
			}

			if(task != "~")
				_task.Text = task;
		}


		/// <summary>
		/// Updates the progress displays in the wizard step.
		/// </summary>
		/// <param name="task">Label displayed near the bottom of the control.</param>
		/// <param name="progress">Progress bar position.</param>
		/// <remarks>
		/// If the value of the <i>task </i>variable is "~", the corresponding label is not updated.
		/// </remarks>
        public void UpdateProgress(string task, int progress)
		{
			if(InvokeRequired)
			{
				Invoke(new UpdateProgress4(UpdateProgress), new object[] {task, progress} );
				return;
			}

			if(task != "~")
				_task.Text = task;

			_progress.Value = progress;
		}


		/// <summary>
		/// Updates the sub-progress displays.
		/// </summary>
		/// <param name="task">Label displayed near the bottom of the sub-progress area.</param>
		/// <remarks>
		/// If the value of the <i>task</i> variable is "~", the corresponding label is not updated.
		/// </remarks>
		public void UpdateSubProgress(string task)
		{
			if(InvokeRequired)
			{
				Invoke(new UpdateProgress3(UpdateSubProgress), new object[] {task} );
				return;
			}

			if(task != "~")
				_subTask.Text = task;
		}


		/// <summary>
		/// Updates the sub-progress displays.
		/// </summary>
		/// <param name="task">Label displayed near the bottom of the sub-progress area.</param>
		/// <param name="progress">Sub-progress bar position.</param>
		/// <remarks>
		/// If the value of the <i >task </i>variable is "~", the corresponding label is not updated.
		/// </remarks>
        public void UpdateSubProgress(string task, int progress)
		{
			if(InvokeRequired)
			{
				Invoke(new UpdateProgress4(UpdateSubProgress), new object[] {task, progress} );
				return;
			}

			if(task != "~")
				_subTask.Text = task;

			_subProgress.Value = progress;
		}



		/// <summary>
		/// Increments the progress bar by one.
		/// </summary>
		/// <remarks>
		/// Linear increments of one.
		/// </remarks>
		/// <example>
		/// foreach(<i>WizardTasks</i> task in _taskList)
		/// {
		///		DoWork(task);
		///		IncrementProgress();
		///	}
		/// </example>
		public void IncrementProgress()
		{
			if(InvokeRequired)
			{
				Invoke(new MethodInvoker(IncrementProgress));
				return;
			}
			
			_progress.Increment(1);
		}


		/// <summary>
		/// Decrements the progress bar by one.
		/// </summary>
		/// <remarks>
		/// Linear decrement of one.
		/// </remarks>
		/// <example>
		/// for(int i=(int)_taskList.Count; i>0; i--)
		/// {
		///		UndoWork(i);
		///		DecrementProgress();
		///	}
		/// </example>
		public void DecrementProgress()
		{
			if(InvokeRequired)
			{
				Invoke(new MethodInvoker(DecrementProgress));
				return;
			}
			
			_progress.Increment(-1);
		}


		/// <summary>
		/// Increments the sub-progress bar by one.
		/// </summary>
		/// <remarks>
		/// Linear increment of one.
		/// </remarks>
		/// <example>
		/// foreach(FileInfo fileToCopy in fileList)
		/// {
		///		CopyFile(fileToCopy.FullName);
		///		IncrementSubProgress();
		///	}
		/// </example>
		public void IncrementSubProgress()
		{
			if(InvokeRequired)
			{
				Invoke(new MethodInvoker(IncrementSubProgress));
				return;
			}
			
			_subProgress.Increment(1);
		}


		/// <summary>
		/// Decrements the sub-progress bar by one.
		/// </summary>
		/// <remarks>
		/// Linear decrement of one.
		/// </remarks>
		/// <example>
		/// for(int i=(int)_fileList.Count; i>0; i--)
		/// {
		///		RemoveFile(i);
		///		DecrementSubProgress();
		///	}
		/// </example>
		public void DecrementSubProgress()
		{
			if(InvokeRequired)
			{
				Invoke(new MethodInvoker(DecrementSubProgress));
				return;
			}
			
			_subProgress.Increment(-1);
		}


		#endregion

		#region Thread Syncronized Methods

		/// <summary>
		/// Updates the time remaining display.
		/// </summary>
		/// <param name="remaining">Remaining time in milliseconds.</param>
		/// <remarks>
		/// To clear the time remaining display, pass in zero.
		/// </remarks>
		public void UpdateTimeRemaining(int remaining)
		{
			if(InvokeRequired)
			{
				Invoke(new UpdateTimeRemainingDelegate(UpdateTimeRemaining), new object[] {remaining});
				return;
			}

			if(remaining == 0)
				_time.Text = "";
			else
				if(remaining < 60000)
					_time.Text = string.Format("Time remaining: {0} seconds", remaining/1000);
				else
					if(remaining < 3600000)
					_time.Text = string.Format("Time remaining: {0} minutes", remaining/60000);
				else
					if (remaining < 86400000)
					_time.Text = string.Format("Time remaining: {0} hours, {1} minutes", remaining/3600000, (remaining%3600000)/60000);
				else
					_time.Text = string.Format("Time remaining: {0}", TimeSpan.FromMilliseconds(remaining));
		}
		#endregion

		#region WizardStep Implementation
		/// <summary>
		/// Called when the <b>WorkStep</b> is displayed moves into view.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		/// <remarks>
		/// This methods performs work necessary when the <b>WorkStep</b>
		/// moves into view, and is overridden from <see cref="WizardStep"/>.
		/// </remarks>
		protected internal override void OnShowStep(EventArgs e)
		{
			if(PreviousStep == AutoStep)
				throw new InvalidOperationException("You must explicitly assign a value to the PreviousStep value for WorkStep derived classes.");
			
			base.OnShowStep(e);
			Start();
		}
		#endregion
	}
}
