/*
 * Shows RTF text in a read-only rich text box and reloads it every time the step is shown. The
 * text comes from a file on disk when ReferenceType is empty, and otherwise from a manifest
 * resource in the assembly of the type named by ReferenceType. Any failure while loading shows a
 * plain message instead of throwing.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	public class ReadmeStep : StandardStep
	{
		private RichTextBox _readme = null;
		private System.ComponentModel.Container components = null;
		private string _filename = null;
		private string _referenceType = null;

		/// <summary>
		/// Default contstructor.
		/// </summary>
		public ReadmeStep()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public ReadmeStep(string filename, string referenceType)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Filename = filename;
			this.ReferenceType = referenceType;
		}
		public ReadmeStep(string filename, Type referenceType)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Filename = filename;
			// The assembly-qualified name lets Type.GetType find the type later even when it lives
			// in another assembly.
			this.ReferenceType = referenceType.AssemblyQualifiedName;
		}
		public ReadmeStep(string filename)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Filename = filename;
		}
		
		/// <summary>
		/// Cleans up any resources being used.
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
			this._readme = new RichTextBox();
			this.SuspendLayout();
			// 
			// _readme
			// 
			this._readme.Dock = System.Windows.Forms.DockStyle.Fill;
			this._readme.Name = "_readme";
			this._readme.ReadOnly = true;
			this._readme.Size = new System.Drawing.Size(546, 352);
			this._readme.TabIndex = 0;
			this._readme.Text = "";
			// 
			// ReadmeStep
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._readme});
			this.Name = "ReadmeStep";
			this.SubTitle = "Please read the following before continuing.";
			this.Title = "Read Me";
			this.ResumeLayout(false);

		}
		#endregion

		[Category("Wizard"), 
		EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor),typeof(System.Drawing.Design.UITypeEditor)), 
		Description("The path to the file that contains the readme text.")]
		public string Filename
		{
			get
			{
				// Null is reported as an empty string, and ReferenceType does the same;
				// LoadContents relies on the empty string to choose the disk path.
				if (_filename != null)
					return _filename;
				else
					return "";
			}
			set
			{
				_filename = value;
			}
		}

		[Category("Wizard"),
		Description("The name of the Type used to resolve the location of the file. If empty file is relative to the current application directory. Used to load text from files embedded in an assembly.")]
		public string ReferenceType
		{
			get
			{
				if (_referenceType != null)
					return _referenceType;
				else
					return "";
			}
			set
			{
				_referenceType = value;
			}
		}

		protected void LoadContents()
		{
			Stream s = null;
			StreamReader sr = null;
			try
			{
				if (this.ReferenceType == "")
				{
					// A relative Filename is resolved against the process's current directory.
					s = new FileStream(this.Filename,FileMode.Open,FileAccess.Read,FileShare.Read);
				} else
				{
					Type t = Type.GetType(this.ReferenceType);
					// The resource name is scoped by the type's namespace: type Setup.Docs.Marker
					// with Filename "License.rtf" looks up "Setup.Docs.License.rtf".
					s = t.Assembly.GetManifestResourceStream(t,this.Filename);					
				}

				sr = new StreamReader(s);
				// The whole content must be valid RTF. Plain text, an unresolved type or a missing
				// resource all end in the catch below.
				_readme.Rtf = sr.ReadToEnd();
			}
			catch
			{
				_readme.Text = "File not found.";
			}
			finally
			{
				if (sr != null)
					sr.Close();
				if (s != null)
					s.Close();
			}
		}
		
		internal protected override void OnShowStep(System.EventArgs e)
		{
			base.OnShowStep (e);

			this.LoadContents();
		}
	}
}
