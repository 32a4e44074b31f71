/*
 * Asks the user whether to overwrite an existing file during a copy. The static Prompt builds the
 * dialog and fills in the size and modification time of both paths. It sets the message and
 * whether the "to all" buttons are enabled, shows the dialog modally and returns the button that
 * was chosen. Button handlers only set PromptResult, whose setter also sets DialogResult and so
 * closes the form. Closing the window any other way returns Nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Elrora.Windows.Forms
{
	[
		ToolboxItem(true),
		DesignTimeVisible(true),
	]
	public partial class CopyFilePrompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button _no;
		private System.Windows.Forms.Button _noToAll;
		private System.Windows.Forms.Button _cancel;
		private System.Windows.Forms.Button _yesToAll;
		private System.Windows.Forms.Button _yes;
		private System.Windows.Forms.Label _message;
		private System.Windows.Forms.Label _newFile;
		private System.Windows.Forms.Label _existingLabel;
		private System.Windows.Forms.Label _oldFile;
		private Elrora.Windows.Forms.Line _line;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;

		private System.ComponentModel.Container components = null;

		private string _source = null;
		private string _destination = null;
		/// <summary>
		/// Stays Nothing if the dialog closes without a button press.
		/// </summary>
		private FilePromptResult _result = FilePromptResult.Nothing;


		public CopyFilePrompt()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public string Source
		{
			get
			{
				return _source;
			}
			set
			{
				_source = value;
				
				// A null or empty path leaves the label unchanged; otherwise the file must exist
				// for FileInfo.Length to be read. For example, a 1536-byte file shows "1.5 KB".
				// Source details go into the _newFile label.
				if ( _source != null && _source != "" )
				{
					_newFile.Text = string.Format("{0:#########0.0} KB\nmodified: {1}", new FileInfo(value).Length / 1024.0, File.GetLastWriteTime(value));
				}
			}
		}

		public string Destination
		{
			get
			{
				return _destination;
			}
			set
			{
				_destination = value;
				
				if ( _destination != null && _destination != "" )
				{
					// Destination details go into the _oldFile label, with the same format and the
					// same need for an existing file.
					_oldFile.Text = string.Format("{0:#########0.0} KB\nmodified: {1}", new FileInfo(value).Length / 1024.0, File.GetLastWriteTime(value));
				}
			}
		}

		public FilePromptResult PromptResult
		{
			get
			{
				return _result;
			}
			set
			{
				_result = value;
				// Cancel maps to DialogResult.Cancel and every other choice to OK; setting
				// DialogResult on a modal form closes it.
				if ( _result == FilePromptResult.Cancel )
				{
					DialogResult = System.Windows.Forms.DialogResult.Cancel;
				}
				else
				{
					DialogResult = System.Windows.Forms.DialogResult.OK;
				}
			}
		}

		public bool ShowDatePrompt
		{
			get
			{
				// Tells which message is shown by searching the label text for "newer".
				return _message.Text.IndexOf("newer") != -1;
			}
			// The message uses Destination's file name, so Destination must be set before this
			// property, as Prompt does.
			set
			{
				if( value )
				{
					_message.Text = string.Format("The destination folder already contains a file named '{0}' that is newer then the file being copied.", Path.GetFileName(Destination));
				}
				else
				{
					_message.Text = string.Format("The destination folder already contains a file named '{0}'.", Path.GetFileName(Destination));
				}
			}
		}

		public bool AllEnabled
		{
			get
			{
				return _noToAll.Enabled;
			}
			set
			{
				_noToAll.Enabled = value;
				_yesToAll.Enabled = value;
			}
		}

		private void _yes_Click(object sender, System.EventArgs e)
		{
			PromptResult = FilePromptResult.Yes;
		}

		private void _yesToAll_Click(object sender, System.EventArgs e)
		{
			PromptResult = FilePromptResult.YesToAll;
		}

		private void _no_Click(object sender, System.EventArgs e)
		{
			PromptResult = FilePromptResult.No;
		}

		private void _noToAll_Click(object sender, System.EventArgs e)
		{
			PromptResult = FilePromptResult.NoToAll;
		}

		private void _cancel_Click(object sender, System.EventArgs e)
		{
			PromptResult = FilePromptResult.Cancel;
		}

		public static FilePromptResult Prompt(string source, string destination, bool showDatePrompt, bool allEnabled)
		{
			return Prompt(null, source, destination, showDatePrompt, allEnabled);
		}

		public static FilePromptResult Prompt(IWin32Window owner, string source, string destination, bool showDatePrompt, bool allEnabled)
		{
			CopyFilePrompt prompt = new CopyFilePrompt();
			FilePromptResult result = FilePromptResult.Cancel;
			
			prompt.Source = source;
			prompt.Destination = destination;
			prompt.ShowDatePrompt = showDatePrompt;
			prompt.AllEnabled = allEnabled;
			// Blocks until a button sets PromptResult or the window is closed.
			prompt.ShowDialog(owner);
			result = prompt.PromptResult;
			// A form shown with ShowDialog is not disposed on close, so it is disposed here after
			// its result has been read.
			prompt.Dispose();
			prompt = null;
		
			return result;
		}
	}
}
