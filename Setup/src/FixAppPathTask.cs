/*
 * Replaces the "[AppPath]" placeholder in Skins\Skins.xml and in the Skin.xml of each immediate
 * subfolder of Skins. The root folder comes from SharedData["ApplicationRoot"], and the new path
 * is derived from SharedData["BaseUrl"]. Every file is backed up before it is rewritten, and
 * RollBack restores those backups.
 */
using System;

using Elrora.Windows.Forms.Wizard;

namespace Setup
{
	/// <summary>
	/// Replaces the [AppPath] placeholder in the skin files with the application path.
	/// </summary>
	public class FixAppPathTask : Elrora.Windows.Forms.Wizard.Task
	{
		public FixAppPathTask()
		{
		}
		
		protected override bool Execute()
		{
			System.IO.StreamReader reader = null;
			System.IO.StreamWriter writer = null;
			string content = null;
			// The value is read by key, so it must already be in SharedData before this task runs.
			string root = WizardData.SharedData["ApplicationRoot"] as string;
			//retrieve the application path from the base url
			string path = Elrora.FileUtility.AssureIsPath( new Uri( WizardData.SharedData["BaseUrl"] as string ).AbsolutePath, true );
			
			//fix the Skins.xml
			BackupFile(root + @"\Skins\Skins.xml", false);
			// The whole file is read and closed before the writer reopens the same path with
			// overwrite.
			reader = new System.IO.StreamReader(root + @"\Skins\Skins.xml");
			content = reader.ReadToEnd();
			reader.Close();
			writer = new System.IO.StreamWriter(root + @"\Skins\Skins.xml", false, System.Text.Encoding.UTF8);
			writer.Write(content.Replace("[AppPath]", path));
			writer.Close();
			//process all the Skin files
			string [] folders = System.IO.Directory.GetDirectories(root + @"\Skins");
			// Each subfolder is expected to hold a Skin.xml. If one is missing, the reader throws
			// and the remaining folders are skipped.
			foreach(string folder in folders)
			{
				BackupFile(String.Format(@"{0}\Skin.xml", folder), false);
				reader = new System.IO.StreamReader(String.Format(@"{0}\Skin.xml", folder));
				content = reader.ReadToEnd();
				reader.Close();
				writer = new System.IO.StreamWriter(String.Format(@"{0}\Skin.xml", folder), false, System.Text.Encoding.UTF8);
				writer.Write(content.Replace("[AppPath]", path));
				writer.Close();
			}
			
			// Failures surface as exceptions rather than as a false result.
			return true;
		}

		protected override bool RollBack()
		{
			// If the base rollback fails, no file is restored.
			if(!base.RollBack()) return false;
			string root = WizardData.SharedData["ApplicationRoot"] as string;
			// For the Skin.xml files, a file is restored only when its backup file exists.
			RestoreFile(root + @"\Skins\Skins.xml");
			//restore the Skin files that were backed up
			foreach(string folder in System.IO.Directory.GetDirectories(root + @"\Skins"))
				if(System.IO.File.Exists(GetBackupFilename(String.Format(@"{0}\Skin.xml", folder))))
					RestoreFile(String.Format(@"{0}\Skin.xml", folder));
			return true;
		}

		public override string GetTaskDescription(bool presentTense)
		{
			return String.Format("{0}  Skin AppPaths", (presentTense ? "Fixing" : "Fix"));
		}
	}
}
