/*
 * Removes an assembly from the global assembly cache by running gacutil.exe from the current
 * runtime directory in the task's Commit phase. Execute does nothing and reports success.
 * GetTaskDescription returns "Removing …" or "Remove …" depending on presentTense.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Used to run the gacutil.exe program to remove an assembly from the GAC.
	/// </summary>
	public class RemoveFromGACTask : Task
	{

		private string _assembly = null;

		public RemoveFromGACTask(string assembly)
		{
			Assembly = assembly;
		}



		#region "Public Properties"
		public string Assembly
		{
			get { return _assembly; }
			set 
			{ 
				// Only null is rejected; an empty string is accepted.
				if(value == null)
				{
					throw new ArgumentNullException("Assembly", "Assembly name may not be null or empty.");
				}
				_assembly = value; 
			}
		}
		
		#endregion


		#region "Methods"

		public override string GetTaskDescription(bool presentTense)
		{
			return String.Format(
								"{0} {1} from the Global Assembly Cache",
								presentTense ? "Removing" : "Remove",
								Assembly
								);
		}



		/// <summary>
		/// Quotes are stripped so the whole name fits in one quoted argument; for example, My.Asm,
		/// Version=1.0 becomes /nologo /u "My.Asm, Version=1.0".
		/// </summary>
		protected override bool Commit()
		{
			// Create a new process to execute gacutil
			ProcessStartInfo psi = new ProcessStartInfo(
				Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "gacutil.exe"),
				String.Format(
							"/nologo /u \"{0}\"",
							Assembly.Replace("\"", "")
							)
				);
			psi.RedirectStandardOutput = true;
			psi.UseShellExecute = false;
			psi.CreateNoWindow = true;
			using (Process p = Process.Start(psi))
			{
				StreamReader output = p.StandardOutput;
				// Output is read to the end before WaitForExit so a full output pipe cannot block the
				// child process; the text itself is not used.
				output.ReadToEnd();
				p.WaitForExit();
				
				if(p.ExitCode != 0)
				{
					MessageBox.Show(
						String.Format(
							"Could not remove '{0}' from the GAC", Assembly));
				}
				
				// A nonzero exit code means failure, after the user has been shown a message box.
				return p.ExitCode == 0;
			}
		}

		protected override bool Execute()
		{
			return true;
		}

		#endregion

	}
}
