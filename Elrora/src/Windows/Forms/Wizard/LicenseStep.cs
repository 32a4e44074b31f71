/*
 * Shows a license as RTF, loaded from a file or from a resource embedded in an assembly, and
 * enables the wizard's Next button only while the accept option is checked. When the step is
 * shown, OnShowStep sets NextEnabled from CanProceed and then loads the text. Both radio buttons'
 * CheckedChanged handlers recompute NextEnabled the same way. Reject starts checked, so Next
 * starts disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Wizard step that displays a license agreement the user must accept to continue.
	/// </summary>
	public class LicenseStep : WizardStep
	{
		private System.Windows.Forms.RadioButton _accept;
		private System.Windows.Forms.RadioButton _reject;
		private System.Windows.Forms.Panel _acceptPanel;
		private System.Windows.Forms.RichTextBox _license;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Null means unset; the FileName and ReferenceType getters turn null into an empty string.
		/// </summary>
		private string _fileName = null;
		private string _referenceType = null;

		public LicenseStep()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();


		}

		public LicenseStep(string filename, string referenceType)
		{
			InitializeComponent();

			FileName = filename;
			ReferenceType = referenceType;
		}

		/// <summary>
		/// referenceType must not be null, because its AssemblyQualifiedName is read before the
		/// other constructor runs.
		/// </summary>
		public LicenseStep(string filename, Type referenceType) :
			this(filename, referenceType.AssemblyQualifiedName)
		{
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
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
			this._reject = new System.Windows.Forms.RadioButton();
			this._accept = new System.Windows.Forms.RadioButton();
			this._license = new System.Windows.Forms.RichTextBox();
			this._acceptPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _acceptPanel
			// 
			this._acceptPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this._reject,
																					   this._accept});
			this._acceptPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._acceptPanel.Location = new System.Drawing.Point(0, 216);
			this._acceptPanel.Name = "_acceptPanel";
			this._acceptPanel.Size = new System.Drawing.Size(544, 64);
			this._acceptPanel.TabIndex = 1;
			// 
			// _reject
			// 
			this._reject.Checked = true;
			this._reject.Location = new System.Drawing.Point(16, 32);
			this._reject.Name = "_reject";
			this._reject.Size = new System.Drawing.Size(288, 24);
			this._reject.TabIndex = 1;
			this._reject.TabStop = true;
			this._reject.Text = "I &DO NOT accept the terms of the license";
			this._reject.CheckedChanged += new System.EventHandler(this._reject_CheckedChanged);
			// 
			// _accept
			// 
			this._accept.Location = new System.Drawing.Point(16, 8);
			this._accept.Name = "_accept";
			this._accept.Size = new System.Drawing.Size(288, 24);
			this._accept.TabIndex = 0;
			this._accept.Text = "I &Accept the terms of the license";
			this._accept.CheckedChanged += new System.EventHandler(this._accept_CheckedChanged);
			// 
			// _license
			// 
			this._license.Dock = System.Windows.Forms.DockStyle.Fill;
			this._license.Name = "_license";
			this._license.ReadOnly = true;
			this._license.Size = new System.Drawing.Size(544, 216);
			this._license.TabIndex = 2;
			this._license.Text = "";
			// 
			// LicenseStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._license,
																		  this._acceptPanel});
			this.Name = "LicenseStep";
			this.SubTitle = "Please read and accept the terms of the license agreement to continue.";
			this.Title = "License Agreement";
			this._acceptPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Properties

		[Category("Wizard")]
		[Description("The path to the file that contains the readme text.")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string FileName
		{
			get 
			{
				if(_fileName != null)
					return _fileName;
				else
					return "";
			}
			set
			{
				// CAN BE SET TO NULL
				_fileName = value;
			}
		}

		[Category("Wizard")]
		[Description("The name of the Type used to resolve the location of the file. If empty file is relative to the current application directory. Used to load text from files embedded in an assembly.")]
		public string ReferenceType
		{
			get 
			{
				if(_referenceType != null)
					return _referenceType;
				else
					return "";
			}
			set
			{
				// CAN BE SET TO NULL
				_referenceType = value;
			}
		}

		#endregion

		protected void LoadContents()
		{

			Stream s = null;
			StreamReader sr = null;

			try
			{
				// With no reference type, FileName is opened as a file path, and a relative path
				// resolves against the process's current directory.
				if(ReferenceType == null || ReferenceType == "")
				{

					// No reference type given, load from the file system

					s = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				}
				else
				{
		
					// Load embedded resource based upon the Type passed in.

					Type typ = Type.GetType(ReferenceType);

					// The resource name is the type's namespace plus "." plus FileName; for
					// example, a type in A.B with "License.rtf" gives "A.B.License.rtf". A missing
					// resource yields null, and an unresolved type name makes typ null; both end
					// in the catch below.
					s = typ.Assembly.GetManifestResourceStream(typ, FileName);

				}
				
				sr = new StreamReader(s);

				// The content must be RTF, because assigning plain text to Rtf throws, which also
				// lands in the catch.
				_license.Rtf = sr.ReadToEnd();

			}
			catch 
			{
				// Every failure shows this same message, whether it is a missing file or resource,
				// an unknown type, or content that is not RTF.
				_license.Text = "File not found.";
			}
			finally
			{
				// Closing the reader also closes the stream it wraps, so the second Close runs on
				// an already closed stream.
				if(sr != null)
					sr.Close();

				// Close the stream
				if(s != null)
					s.Close();
			}

		}

		protected internal override void OnShowStep(EventArgs e)
		{
			base.OnShowStep(e);

			// This runs before loading, so Next reflects the radio selection kept from an earlier
			// visit to this step.
			this.Wizard.NextEnabled = CanProceed();

			LoadContents();

		}


		private void _accept_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Wizard.NextEnabled = CanProceed();
		}

		private void _reject_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Wizard.NextEnabled = CanProceed();
		}

		protected virtual bool CanProceed()
		{
			return _accept.Checked;
		}
	}
}
