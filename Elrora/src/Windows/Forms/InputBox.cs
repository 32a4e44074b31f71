/*
 * A modal form with a prompt label, a single-line text box and OK/Cancel buttons. The static Show
 * sets the three texts, runs the form modally and hands back the typed text only when OK closes
 * it. AcceptButton and CancelButton map Enter and Esc to those two buttons.
 */
using System.Windows.Forms;

namespace Elrora.Windows.Forms
{
	/// <summary>
	/// InputBox for getting simple string values from users
	/// </summary>
	public class InputBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox _input;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button _ok;
		private System.Windows.Forms.Button _cancel;
		private System.Windows.Forms.Label _prompt;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="InputBox"/> class.
		/// </summary>
		public InputBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form"></see> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Docking does the layout. The text box and the button panel sit at the bottom, and the
		/// prompt label fills whatever is left above them, inside the form's 8-pixel padding.
		/// </summary>
		private void InitializeComponent()
		{
			this._input = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this._cancel = new System.Windows.Forms.Button();
			this._ok = new System.Windows.Forms.Button();
			this._prompt = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _input
			// 
			this._input.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._input.Location = new System.Drawing.Point(8, 76);
			this._input.Name = "_input";
			this._input.Size = new System.Drawing.Size(488, 20);
			this._input.TabIndex = 2;
			this._input.Text = "";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this._cancel,
																				 this._ok});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(8, 96);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(488, 40);
			this.panel1.TabIndex = 3;
			// 
			// _cancel
			// 
			this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cancel.Location = new System.Drawing.Point(408, 8);
			this._cancel.Name = "_cancel";
			this._cancel.TabIndex = 1;
			this._cancel.Text = "&Cancel";
			// 
			// _ok
			// 
			this._ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._ok.Location = new System.Drawing.Point(328, 8);
			this._ok.Name = "_ok";
			this._ok.TabIndex = 0;
			this._ok.Text = "O&K";
			// 
			// _prompt
			// 
			this._prompt.Dock = System.Windows.Forms.DockStyle.Fill;
			this._prompt.Location = new System.Drawing.Point(8, 8);
			this._prompt.Name = "_prompt";
			this._prompt.Size = new System.Drawing.Size(488, 64);
			this._prompt.TabIndex = 4;
			// 
			// InputBox
			// 
			this.AcceptButton = this._ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this._cancel;
            this.ClientSize = new System.Drawing.Size(504, 144);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._prompt,
																		  this._input,
																		  this.panel1});
			this.DockPadding.All = 8;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Interface
		/// <summary>
		/// Prompt
		/// </summary>
		public string Prompt
		{
			get
			{
				return _prompt.Text;
			}
			set
			{
				_prompt.Text = value;
			}
		}

		/// <summary>
		/// Input
		/// </summary>
		public string Input
		{
			get
			{
				return _input.Text;
			}
			set
			{
				_input.Text = value;
			}
		}
		#endregion

		#region Public Static Interface
		/// <summary>
		/// Shows
		/// </summary>
		public static string Show(IWin32Window parent, string prompt, string title, string initialValue)
		{
			using (InputBox inputBox = new InputBox())
			{
				inputBox.Prompt = prompt;
				inputBox.Text = title;
				inputBox.Input = initialValue;

				string input = null;
				// Input is read before the using block disposes the form. Any result other than
				// OK, including closing the window, leaves null, while OK with an empty box
				// returns an empty string.
				if (inputBox.ShowDialog(parent) == DialogResult.OK)
				{
					input = inputBox.Input;
				}

				return input;
			}
		}
		#endregion
	}
}
