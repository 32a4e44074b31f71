/*
 * Shows a modal username, password and domain form and tries to log the entered account on to
 * Windows through the LogonUser API, returning a WindowsIdentity built from the resulting token.
 * PromptAndLogon seeds the fields, then shows the same form up to three times, so entries carry
 * over between attempts; Cancel ends the prompt and returns null. A refused logon's nonzero error
 * code ends the method with an ExternalException. A false result without such a code leads to
 * another attempt, and running out of attempts returns null. The Validating handlers keep focus
 * in an empty username or password box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Security.Principal;
using System.Runtime.InteropServices;


namespace Elrora.Windows.Forms
{
	/// <summary>
	/// Summary description for PromptForCredentials.
	/// </summary>
	[ToolboxItem(true)]
	[DesignTimeVisible(true)]
	public class PromptForCredentials : Form
	{
		private System.Windows.Forms.Label _message;
		private System.Windows.Forms.Label _usernameLabel;
		private System.Windows.Forms.TextBox _username;
		private System.Windows.Forms.Label _passwordLabel;
		private System.Windows.Forms.TextBox _password;
		private System.Windows.Forms.Button _cancel;
		private System.Windows.Forms.Button _ok;
		private System.Windows.Forms.Label _domainLabel;
		private System.Windows.Forms.TextBox _domain;

		private System.ComponentModel.Container components = null;

		[DllImport("advapi32.dll", SetLastError = true)]
		public static extern bool LogonUser(string username, string domain,
			string password, int logonType, int logonProvider, out IntPtr token);

		[DllImport("Kernel32.dll")]
		public static extern int GetLastError();

		[DllImport("Kernel32.dll")]
		private static extern bool CloseHandle(IntPtr handle);

		/// <summary>
		/// Initializes a new instance of the <see cref="PromptForCredentials"/> class.
		/// </summary>
		public PromptForCredentials()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form"></see> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._message = new System.Windows.Forms.Label();
			this._usernameLabel = new System.Windows.Forms.Label();
			this._username = new System.Windows.Forms.TextBox();
			this._passwordLabel = new System.Windows.Forms.Label();
			this._password = new System.Windows.Forms.TextBox();
			this._cancel = new System.Windows.Forms.Button();
			this._ok = new System.Windows.Forms.Button();
			this._domainLabel = new System.Windows.Forms.Label();
			this._domain = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _message
			// 
			this._message.Location = new System.Drawing.Point(16, 16);
			this._message.Name = "_message";
			this._message.Size = new System.Drawing.Size(392, 48);
			this._message.TabIndex = 0;
			this._message.Text = "Please enter your username and password to continue.";
			// 
			// _usernameLabel
			// 
			this._usernameLabel.Location = new System.Drawing.Point(48, 72);
			this._usernameLabel.Name = "_usernameLabel";
			this._usernameLabel.TabIndex = 1;
			this._usernameLabel.Text = "&Username:";
			// 
			// _username
			// 
			this._username.Location = new System.Drawing.Point(128, 72);
			this._username.Name = "_username";
			this._username.Size = new System.Drawing.Size(232, 20);
			this._username.TabIndex = 2;
			this._username.Text = "";
			this._username.Validating += new System.ComponentModel.CancelEventHandler(this._username_Validating);
			// 
			// _passwordLabel
			// 
			this._passwordLabel.Location = new System.Drawing.Point(48, 104);
			this._passwordLabel.Name = "_passwordLabel";
			this._passwordLabel.TabIndex = 3;
			this._passwordLabel.Text = "&Password:";
			// 
			// _password
			// 
			this._password.Location = new System.Drawing.Point(128, 104);
			this._password.Name = "_password";
			this._password.PasswordChar = '*';
			this._password.Size = new System.Drawing.Size(232, 20);
			this._password.TabIndex = 4;
			this._password.Text = "";
			this._password.Validating += new System.ComponentModel.CancelEventHandler(this._password_Validating);
			// 
			// _cancel
			// 
			this._cancel.CausesValidation = false;
			this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cancel.Location = new System.Drawing.Point(336, 176);
			this._cancel.Name = "_cancel";
			this._cancel.TabIndex = 5;
			this._cancel.Text = "&Cancel";
			// 
			// _ok
			// 
			this._ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._ok.Location = new System.Drawing.Point(248, 176);
			this._ok.Name = "_ok";
			this._ok.TabIndex = 6;
			this._ok.Text = "O&K";
			// 
			// _domainLabel
			// 
			this._domainLabel.Location = new System.Drawing.Point(48, 136);
			this._domainLabel.Name = "_domainLabel";
			this._domainLabel.TabIndex = 7;
			this._domainLabel.Text = "&Domain:";
			// 
			// _domain
			// 
			this._domain.Location = new System.Drawing.Point(128, 136);
			this._domain.Name = "_domain";
			this._domain.Size = new System.Drawing.Size(232, 20);
			this._domain.TabIndex = 8;
			this._domain.Text = "";
			// 
			// PromptForCredentials
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 222);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._domain,
																		  this._domainLabel,
																		  this._ok,
																		  this._cancel,
																		  this._password,
																		  this._passwordLabel,
																		  this._username,
																		  this._usernameLabel,
																		  this._message});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PromptForCredentials";
			this.ShowInTaskbar = false;
			this.Text = "Enter username and password";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Username
		/// </summary>
		public string Username
		{
			get 
			{
				return _username.Text;
			}
			set 
			{
				_username.Text = value;
			}
		}

		/// <summary>
		/// Password
		/// </summary>
		public string Password
		{
			get 
			{
				return _password.Text;
			}
			set 
			{
				_password.Text = value;
			}
		}

		/// <summary>
		/// Domain
		/// </summary>
		public string Domain
		{
			get 
			{
				return _domain.Text;
			}
			set 
			{
				_domain.Text = value;
			}
		}

		/// <summary>
		/// DomainEnabled
		/// </summary>
		public bool DomainEnabled
		{
			get 
			{
				return _domain.Enabled;
			}
			// The label is enabled along with the box so both look unavailable together; the
			// getter reports only the box.
			set 
			{
				_domain.Enabled = value;
				_domainLabel.Enabled = value;
			}
		}

		/// <summary>
		/// Validates that a username was entered.
		/// </summary>
		private void _username_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Setting Cancel keeps focus in the empty box. The Cancel button has CausesValidation
			// off, so it can still be used while the box is empty.
			if (_username.Text.Length == 0)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Validates that a password was entered.
		/// </summary>
		private void _password_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_password.Text.Length == 0)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Prompts
		/// </summary>
		public static WindowsIdentity PromptAndLogon(string username, string password, string domain, bool domainEnabled)
		{
			using (PromptForCredentials promptForCreds = new PromptForCredentials())
			{
				// Null arguments become empty strings, so the form always starts from defined
				// text.
				promptForCreds.Username = username == null ? "" : username;
				promptForCreds.Password = password == null ? "" : password;
				promptForCreds.Domain = domain == null ? "" : domain;
				promptForCreds.DomainEnabled = domainEnabled;

				for (int i = 0; i < 3; i++)
				{
					// A result other than OK ends the prompt.
					if (promptForCreds.ShowDialog() == DialogResult.OK)
					{
						try
						{
							IntPtr logonToken = IntPtr.Zero;
							int lastError = 0;

							// per http://msdn.microsoft.com/library/default.asp?url=/library/en-us/win32/WIN32/Logonuser.asp
							//  LOGON32_LOGON_INTERACTIVE = 2
							//  LOGON32_LOGON_NETWORK     = 3
							bool retVal = LogonUser(promptForCreds.Username, promptForCreds.Domain, promptForCreds.Password, 3, 0, out logonToken);
							lastError = retVal ? 0 : Marshal.GetLastWin32Error();

							// Any nonzero code becomes an ExternalException that the handler below
							// rethrows. It therefore leaves the method instead of leading to
							// another attempt.
							if (lastError != 0)
							{
								throw new ExternalException("Exception while logging on.", unchecked((int)(0x80070000 | (lastError & 0xFFFF))));
							}

							if (retVal)
							{
								WindowsIdentity identity = new WindowsIdentity(logonToken);
								// The identity holds its own copy of the token.
								CloseHandle(logonToken);
								return identity;
							}
						}
						catch (ExternalException ex)
						{
							throw ex;
						}
						catch
						{
						}
					}
					else
					{
						break;
					}
				}
			}
			
			// Reached on Cancel or after three attempts that did not return an identity: failed
			// attempts and those ended by exceptions other than ExternalException.
			return null;
		}

		/// <summary>
		/// Prompts the and logon.
		/// </summary>
		public static WindowsIdentity PromptAndLogon()
		{
			// Starts with empty fields and an editable domain.
			return PromptAndLogon(null, null, null, true);
		}
	}
}
