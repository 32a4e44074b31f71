/*
 * Installs an assembly into the Global Assembly Cache by running gacutil from the current
 * runtime's directory. Execute only checks that the file exists; the install itself happens in
 * Commit. When InstallAs is set, Commit first copies the file to the wizard's temporary folder
 * under that name and deletes the copy after gacutil exits. A nonzero exit code is reported and
 * returned as failure.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Elrora.Windows.Forms.Wizard
{
	public class InstallToGACTask : Task
	{
		private string _assembly = null;
		private string _installAs = null;

		public InstallToGACTask(string assembly, string installAs) 
		{
			this.Assembly = assembly;
			this.InstallAs = installAs;
		}

		public InstallToGACTask(string assembly) 
		{
			this.Assembly = assembly;
		}

		public string Assembly
		{
			get
			{
				return _assembly;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("Assembly", "Path to assembly may not be null or empty.");

				// Stored as a full path, so a relative value is resolved against the current
				// directory at the moment it is set.
				_assembly = Path.GetFullPath(value);
			}
		}

		public string InstallAs
		{
			get
			{
				return _installAs;
			}
			set
			{
				_installAs = value;
			}
		}

		protected string GetAssemblyName()
		{
			// With InstallAs "Bar.dll" the name is "Bar.dll"; without it, an assembly at
			// "lib\Foo.dll" gives "Foo".
			if (InstallAs == null || InstallAs == "")
				return Path.GetFileNameWithoutExtension(Assembly);
			else
				return InstallAs;
		}

		public override string GetTaskDescription(bool presentTense) 
		{
			return string.Format("{0} {1} into the Global Assembly Cache", (presentTense ? "Installing" : "Install"), GetAssemblyName());
		}

		protected override bool Execute()
		{
			if (!File.Exists(Assembly))
			{
				MessageBox.Show(string.Format("The assembly '{0}' does not exist.", Path.GetFileName(Assembly)), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			return true;
		}

		protected override bool Commit()
		{
			string actualAssembly = Assembly;
			if (!File.Exists(Assembly))
			{
				MessageBox.Show(string.Format("The assembly '{0}' does not exist.", Path.GetFileName(Assembly)), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			if (InstallAs != null && InstallAs != "")
			{
				actualAssembly = string.Format("{0}\\{1}", this.WizardData.TemporaryFolder, this.InstallAs);
				File.Copy(Assembly, actualAssembly, true);
			}

			ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "gacutil.exe"), string.Format("/nologo /i \"{0}\"", actualAssembly));
			startInfo.RedirectStandardOutput = true;startInfo.UseShellExecute = false;
			startInfo.CreateNoWindow = true;

			using (Process p = Process.Start(startInfo))
			{
				// Reading all redirected output before waiting keeps gacutil from blocking on a
				// full output buffer.
				p.StandardOutput.ReadToEnd();
				p.WaitForExit();

				if (InstallAs != null && InstallAs != "")
					File.Delete(actualAssembly);

				if (p.ExitCode != 0)
				{
					MessageBox.Show(string.Format("Could not install '{0}' into GAC", GetAssemblyName()));
				}

				return p.ExitCode == 0;
			}
		}
	}
}
