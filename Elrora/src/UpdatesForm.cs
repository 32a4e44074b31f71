/*
 * Checks whether a newer build of a given assembly is listed in a downloadable XML document, then
 * lets the user download that file to the temp directory and run it. A timer tick starts the fetch
 * on a worker thread and polls it, while CheckUpdatesNeeded waits for that worker, pumping
 * messages, and then compares the listed date with the assembly file's last write time. Download
 * and install run from the same button, whose caption records which step comes next. The UI thread
 * and the workers share _worker, _canceled and _checked. The static CheckForUpdates runs the whole
 * check on its own thread and shows the form only if updates are found.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Elrora
{
	/// <summary>
	/// Checks for, downloads and installs updates of an assembly.
	/// </summary>
	public partial class UpdatesForm : System.Windows.Forms.Form
	{
		Thread _worker = null;
		XmlDocument _updatesDoc = new XmlDocument();
		Assembly _assembly = null;
		string _downloadUrl = null;
		/// <summary>
		/// Set when the form closes; the download loop and CheckUpdatesNeeded read it so a worker
		/// stops between reads instead of carrying on.
		/// </summary>
		bool _canceled = false;
		string _destination = null;
		/// <summary>
		/// Null until a check completes; once set, later calls return the stored value instead of
		/// parsing again.
		/// </summary>
		object _checked = null;

		public event EventHandler UpdatesAvailable;
		public event EventHandler NoUpdates;

		protected virtual void OnUpdatesAvailable(EventArgs e)
		{
			if (UpdatesAvailable != null)
			{
				UpdatesAvailable(this, e);
			}
		}

		protected virtual void OnNoUpdates(EventArgs e)
		{
			if (NoUpdates != null)
			{
				NoUpdates(this, e);
			}
		}

		private System.Windows.Forms.Label _label;
		private System.Windows.Forms.Button _cancel;
		private System.Windows.Forms.Button _downloadInstall;
		private System.Windows.Forms.Timer _progressTimer;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ProgressBar _progress;
		private System.Windows.Forms.Label _progressLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Nothing is fetched here; the fetch starts on the first timer tick or the first
		/// CheckUpdatesNeeded call.
		/// </summary>
		public UpdatesForm(Assembly updateAssembly)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_assembly = updateAssembly;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Any worker still running when the form is disposed is aborted so it cannot touch
			// disposed controls.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (_worker != null)
				{
					_worker.Abort();
					_worker = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wraps the bar back to its minimum so it cycles as a busy indicator while the fetch
		/// length is unknown.
		/// </summary>
		private void _progressTimer_Tick(object sender, System.EventArgs e)
		{
			_progress.Increment(1);
			if (_progress.Value >= _progress.Maximum)
			{
				_progress.Value = _progress.Minimum;
			}

			// The first tick starts the fetch lazily.
			if (_worker == null)
			{
				_worker = new Thread(new ThreadStart(this.GetUpdates));
				_worker.Start();
			}

			// Once the fetch thread has ended, the bar is filled and the check runs; it then finds
			// the worker not alive and does not wait.
			if (_worker.ThreadState == ThreadState.Stopped
				|| _worker.ThreadState == ThreadState.Aborted)
			{
				_progressTimer.Enabled = false;
				_progress.Value = _progress.Maximum;

				CheckUpdatesNeeded();
			}

		}

		/// <summary>
		/// Runs on the worker thread. XML and web errors are swallowed and leave the document
		/// empty, which the check then reads as no matching entry, so the result is no updates.
		/// </summary>
		private void GetUpdates()
		{
			try
			{
				_updatesDoc.Load("http://www.downloads.example/Download.aspx?file=Downloads.xml");
			}
			catch (XmlException) { }
			catch (System.Net.WebException) { }
		}

		/// <summary>
		/// The lock is the same one OnClosing takes, so closing waits while a check holds it.
		/// </summary>
		bool CheckUpdatesNeeded()
		{
			if (_checked != null)
			{
				return (bool)_checked;
			}

			lock (this)
			{
				try
				{
					if (_worker == null)
					{
						_worker = new Thread(new ThreadStart(this.GetUpdates));
						_worker.Start();
					}

					ManualResetEvent mre = new ManualResetEvent(false);
					// Each pass waits about 100 ms on an event that is never set, sleeps another
					// 100 ms, then pumps messages so the form stays responsive.
					while (_worker != null && _worker.IsAlive)
					{
						WaitHandle.WaitAll(new ManualResetEvent[] { mre }, 100, true);
						Thread.Sleep(100);
						Application.DoEvents();
					}

					if (_canceled)
					{
						return false;
					}

					// Messages pumped above can run another check on this thread, since the lock
					// is re-entrant for it, so a result may already be stored.
					if (_checked != null)
					{
						return (bool)_checked;
					}

					// Picks the Download entry whose Assemblies/Assembly name attribute equals the
					// assembly's simple name.
					XmlNode assemblyUpdate = (null != _updatesDoc && null != _updatesDoc.DocumentElement)
						? _updatesDoc.DocumentElement.SelectSingleNode("//Downloads/Download[ Assemblies/Assembly/@name='" + _assembly.GetName().Name + "' ]")
						: null;

					if (null != assemblyUpdate)
					{
						// Inside that entry, the File marked updater='yes' supplies the Date and
						// Location elements; Date is parsed with the current culture.
						assemblyUpdate = assemblyUpdate.SelectSingleNode("Files/File[ @updater='yes' ]");
						DateTime updateDate = DateTime.Parse(
							assemblyUpdate["Date"].InnerText
							);
						if (updateDate > System.IO.File.GetLastWriteTime(new Uri(_assembly.CodeBase).LocalPath))
						{
							// Set only when the listed date is newer than the assembly file;
							// otherwise it stays null, and the branch below reports no updates.
							_downloadUrl = "http://www.downloads.example/Download.aspx?file=" + assemblyUpdate["Location"].InnerText;
						}
					}

					if (_downloadUrl == null)
					{
						_progressLabel.Text = "No new updates available.";
						_cancel.Text = "&Close";
						_checked = true;
						this.OnNoUpdates(EventArgs.Empty);
						return false;
					}
					else
					{
						_progressLabel.Text = "Updates are available. Click Download to being downloading.";
						_downloadInstall.Enabled = true;
						_checked = false;
						this.OnUpdatesAvailable(EventArgs.Empty);
						return true;
					}
				}
				catch (Exception ex)
				{
					// Missing elements or an unparsable date end here; _checked stays null, so a
					// later call parses the document again.
					MessageBox.Show(this, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Could not get updates: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return false;
		}

		/// <summary>
		/// Runs on a worker thread started from the button; every UI change goes through the
		/// Invoke-marshalling helpers below.
		/// </summary>
		private void DownloadUpdate()
		{
			System.Net.WebRequest webReq = null;
			System.Net.WebResponse webRes = null;
			System.IO.FileStream fileOut = null;
			System.IO.Stream webStream = null;

			string filenameHint = null;

			int total = 0;
			int size = 0;
			int BUFFER_SIZE = 1024;
			int percent = 0;

			byte[] bytes = new byte[BUFFER_SIZE];

			long startTime = 0;
			long elapsedTime = 0;

			try
			{
				SetProgress("Connecting...", 0);
				webReq = System.Net.WebRequest.Create(_downloadUrl);
				webRes = webReq.GetResponse();
				webStream = webRes.GetResponseStream();

				if (_canceled)
				{
					SetToDownload();
					return;
				}

				string disposition = webRes.Headers["Content-Disposition"];

				// try to get proper filename
				if (disposition != null && disposition != "")
				{
					// For example, attachment; filename="setup.exe" skips the nine characters of
					// filename= and the opening quote, then ends at the next quote, giving
					// setup.exe; an unquoted value ends at ';' or at the end of the header.
					int index = disposition.IndexOf("filename=");
					int endIndex = -1;
					if (index > -1)
					{
						index += 9;
						if (disposition[index] == '"')
						{
							index++;
							endIndex = disposition.IndexOf('"', index);
						}
						else
						{
							endIndex = disposition.IndexOf(';', index);
						}
						if (endIndex == -1)
						{
							endIndex = disposition.Length;
						}
						filenameHint = disposition.Substring(index, endIndex - index);
					}
				}
				// only a plain file name is used from the header
				if (filenameHint != null
					&& (filenameHint.Length == 0
					|| filenameHint == "."
					|| filenameHint == ".."
					|| filenameHint.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) > -1))
				{
					filenameHint = null;
				}
				// alternate, use the non querystring part of the location
				if (filenameHint == null)
				{
					// With this class's download URL, AbsolutePath is /Download.aspx, so the
					// fallback name is Download.aspx.
					filenameHint = System.IO.Path.GetFileName(new Uri(_downloadUrl).AbsolutePath);
				}

				// Make file in system temporary directory.
				filenameHint = System.IO.Path.GetTempPath() + @"\" + filenameHint;

				// FileMode.Create overwrites a file of the same name left by an earlier download.
				fileOut = new System.IO.FileStream(filenameHint, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				startTime = DateTime.Now.Ticks;
				// With no length header, ContentLength is -1, and -1 / 1024 truncates to 0, so the
				// label shows 0KB.
				SetProgress(String.Format("0% of {0}KB", webRes.ContentLength / 1024), 0);
				do
				{
					size = webStream.Read(bytes, 0, BUFFER_SIZE);
					fileOut.Write(bytes, 0, size);
					total += size;
					// For example, 512000 of 1024000 bytes gives floor(50.0) = 50; an unknown
					// length gives 0.
					percent = webRes.ContentLength > 0 ? (int)Math.Floor((double)total / webRes.ContentLength * 100) : 0;
					elapsedTime = DateTime.Now.Ticks - startTime;
					// Ticks are 100 ns, so dividing by 10000 gives milliseconds per byte, scaled
					// by the bytes left. For example, 20,000,000 ticks for 100000 bytes with
					// 400000 left gives 0.02 × 400000 = 8000 ms, shown as 8 seconds.
					int timeRemaining = total > 0 && webRes.ContentLength > 0 ? (int)((elapsedTime / 10000d / total) * (webRes.ContentLength - total)) : 0;
					string timeRemainingStr = null;
					if (timeRemaining == 0)
					{
						timeRemainingStr = "";
					}
					else if (timeRemaining < 60000)
					{
						timeRemainingStr = String.Format("{0} seconds remaining.", timeRemaining / 1000);
					}
					else if (timeRemaining < 3600000)
					{
						timeRemainingStr = String.Format("{0} minutes remaining.", timeRemaining / 60000);
					}
					else if (timeRemaining < 86400000)
					{
						// For example, 5400000 ms gives 1 hour and 1800000 / 60000 = 30 minutes.
						timeRemainingStr = String.Format("{0} hours, {1} minutes remaining.", timeRemaining / 3600000, (timeRemaining % 3600000) / 60000);
					}
					else
					{
						timeRemainingStr = String.Format("{0} remaining.", TimeSpan.FromMilliseconds(timeRemaining));
					}
					SetProgress(String.Format("{0}% of {1}KB  |  {2}"
						, percent, webRes.ContentLength / 1024, timeRemainingStr)
						, percent);
				}
				while (size > 0 && !_canceled);
				_destination = filenameHint;

				fileOut.Close();

				if (_canceled)
				{
					SetToDownload();
					return;
				}

				SetProgress("Done", 100);
			}
			catch (System.Net.WebException ex)
			{
				MessageBox.Show(this
					, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Could not download updates: {0}", ex.Message)
					, "Error"
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				SetToDownload();
				return;
			}
			finally
			{
				if (webStream != null)
				{
					webStream.Close();
				}
				if (webRes != null)
				{
					webRes.Close();
				}
				if (fileOut != null)
				{
					fileOut.Close();
				}
			}
			// Reached only after a complete download; cancel and web errors return earlier.
			SetToInstall();
		}

		private delegate void SetProgress_(string text, int value);

		private void SetProgress(string text, int value)
		{
			if (this.InvokeRequired)
			{
				// Invoke blocks the worker until the UI thread has run this same method with the
				// arguments.
				this.Invoke(new SetProgress_(this.SetProgress), new object[] { text, value });
				return;
			}
			_progressLabel.Text = text;
			_progress.Value = value;
		}

		private void SetToInstall()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.SetToInstall));
				return;
			}
			_progressLabel.Text = "Updates downloaded. Click Install to begin installing.";
			_downloadInstall.Enabled = true;
			_progress.Value = 0;
			_downloadInstall.Text = "&Install";
			_downloadInstall.Enabled = true;
		}

		private void SetToDownload()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.SetToDownload));
				return;
			}
			_progressLabel.Text = "Updates are available. Click Download to begin downloading.";
			_downloadInstall.Enabled = true;
			_progress.Value = 0;
			_downloadInstall.Text = "&Download";
			_downloadInstall.Enabled = true;
			_downloadInstall.Focus();
		}

		/// <summary>
		/// These statics make only one background check run at a time.
		/// </summary>
		private static Thread _checkThread = null;
		private static Assembly _checkAssembly = null;

		public static bool CheckForUpdates(Assembly updateAssembly)
		{
			lock (typeof(UpdatesForm))
			{
				if (_checkThread != null && _checkThread.IsAlive)
				{
					return false;
				}

				if (_checkThread == null || !_checkThread.IsAlive)
				{
					_checkThread = new Thread(new ThreadStart(UpdatesForm.CheckForUpdates_));
				}
				// Read by CheckForUpdates_ on the new thread.
				_checkAssembly = updateAssembly;
				_checkThread.Start();
				return true;
			}
		}

		/// <summary>
		/// Builds the form on the check thread without showing it; the handlers below close it when
		/// there are no updates or show it as a modal dialog on this thread when there are.
		/// </summary>
		private static void CheckForUpdates_()
		{
			UpdatesForm updatesForm = new UpdatesForm(_checkAssembly);
			updatesForm.Closed += new EventHandler(UpdatesForm_Closed);
			updatesForm.NoUpdates += new EventHandler(UpdatesForm_NoUpdates);
			updatesForm.UpdatesAvailable += new EventHandler(UpdatesForm_UpdatesAvailable);

			updatesForm.CheckUpdatesNeeded();
		}

		private static void UpdatesForm_Closed(object sender, EventArgs e)
		{
			((UpdatesForm)sender).Dispose();
		}

		private static void UpdatesForm_NoUpdates(object sender, EventArgs e)
		{
			((UpdatesForm)sender).Close();
		}

		private static void UpdatesForm_UpdatesAvailable(object sender, EventArgs e)
		{
			((UpdatesForm)sender).ShowDialog();
		}

		private void _downloadInstall_Click(object sender, System.EventArgs e)
		{
			// The caption is the state: SetToInstall sets &Install, and any other caption starts a
			// fresh download worker.
			if (_downloadInstall.Text == "&Install")
			{
				System.Diagnostics.Process installer = new System.Diagnostics.Process();
				installer.StartInfo.FileName = _destination;
				installer.Start();
				this.Close();
			}
			else
			{
				_downloadInstall.Enabled = false;
				_worker = new Thread(new ThreadStart(this.DownloadUpdate));
				_worker.Start();
			}
		}

		/// <summary>
		/// While a worker is running, it is suspended during the confirmation and resumed whichever
		/// button is chosen. Cancel keeps the form open.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (_worker != null && _worker.ThreadState != ThreadState.Stopped &&
				_worker.ThreadState != ThreadState.Aborted &&
				_worker.ThreadState != ThreadState.Unstarted)
			{
				// we are not sure what is happening now, and we are about to close this form,
				// get confirmation
				lock (this)
				{
					_worker.Suspend();
					if (MessageBox.Show(this,
						"This will abort any current progress. Continue?"
						, "Abort Progress?"
						, MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
						== DialogResult.Cancel)
					{
						e.Cancel = true;
						_worker.Resume();
						return;
					}
					else
					{
						_worker.Resume();
					}
				}
			}

			_cancel.Enabled = false;
			_canceled = true;
			if (_worker != null && _worker.IsAlive)
			{
				ManualResetEvent mre = new ManualResetEvent(false);
				// Waits up to 100 passes of about 110 ms each, roughly 11 seconds, for the worker
				// to notice _canceled before aborting it.
				for (int i = 100; i > 0; i--)
				{
					WaitHandle.WaitAll(new ManualResetEvent[] { mre }, 100, true);
					if (!_worker.IsAlive)
					{
						break;
					}
					// give the thread a chance to die
					Thread.Sleep(10);
					Application.DoEvents();
				}
				if (_worker.IsAlive)
				{
					_worker.Abort();
				}
			}
		}
	}
}
