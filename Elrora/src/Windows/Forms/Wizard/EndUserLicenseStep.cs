/*
 * Shows a license text through the readme step it extends, and keeps the wizard's Next button
 * disabled until the user picks the accept option. Every showing resets the choice to reject. Each
 * change of either radio button recomputes Next through the overridable CanProceed check.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	public class EndUserLicenseStep : ReadmeStep
	{
		private System.Windows.Forms.Panel _acceptPanel;
		private System.Windows.Forms.RadioButton _accept;
		private System.Windows.Forms.RadioButton _reject;

		private System.ComponentModel.Container components = null;

		public EndUserLicenseStep()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Passes the file and type name to the readme base, which loads the text from an embedded
		/// resource when the type name is not empty.
		/// </summary>
		public EndUserLicenseStep(string filename, string referenceType) : base(filename, referenceType)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public EndUserLicenseStep(string filename) : base(filename)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._acceptPanel = new System.Windows.Forms.Panel();
			this._accept = new System.Windows.Forms.RadioButton();
			this._reject = new System.Windows.Forms.RadioButton();
			this._acceptPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _acceptPanel
			// 
			this._acceptPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this._accept,
																					   this._reject});
			this._acceptPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._acceptPanel.Location = new System.Drawing.Point(0, 296);
			this._acceptPanel.Name = "_acceptPanel";
			this._acceptPanel.Size = new System.Drawing.Size(546, 56);
			this._acceptPanel.TabIndex = 1;
			// 
			// _accept
			// 
			this._accept.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._accept.Location = new System.Drawing.Point(8, 8);
			this._accept.Name = "_accept";
			this._accept.Size = new System.Drawing.Size(336, 24);
			this._accept.TabIndex = 0;
			this._accept.Text = "I &Accept the terms of the license agreement.";
			this._accept.CheckedChanged += new System.EventHandler(this._accept_CheckedChanged);
			// 
			// _reject
			// 
			this._reject.Checked = true;
			this._reject.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._reject.Location = new System.Drawing.Point(8, 32);
			this._reject.Name = "_reject";
			this._reject.Size = new System.Drawing.Size(336, 24);
			this._reject.TabIndex = 0;
			this._reject.TabStop = true;
			this._reject.Text = "I DO &NOT accept the terms of the license agreement.";
			this._reject.CheckedChanged += new System.EventHandler(this._reject_CheckedChanged);
			// 
			// EndUserLicenseStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._acceptPanel});
			this.Name = "EndUserLicenseStep";
			this.SubTitle = "Please read the license and accept the terms to continue.";
			this.Title = "End User License";
			this._acceptPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		internal protected override void OnShowStep(System.EventArgs e)
		{
			base.OnShowStep (e);

			// Forces reject on every showing, so a user who returns to this step must accept again
			// before moving on.
			this._reject.Checked = true;

			this.Wizard.NextEnabled = CanProceed();
		}

		protected virtual bool CanProceed()
		{
			return _accept.Checked;
		}

		private void _accept_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Wizard.NextEnabled = CanProceed();
		}

		private void _reject_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Wizard.NextEnabled = CanProceed();
		}
	}
}
