using System;
using System.ComponentModel;
using System.Windows.Forms;

using Elrora.Windows.Forms.Wizard;

namespace Setup
{
	/// <summary>
	/// Wizard step that selects the application's root folder.
	/// </summary>
	public class ApplicationRootStep : Elrora.Windows.Forms.Wizard.SelectFolderStep
	{
		private System.ComponentModel.Container components = null;

		public ApplicationRootStep()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// ApplicationRootStep
			// 
			this.Name = "ApplicationRootStep";
			this.Note = "Please enter the location of the application\'s root folder. This is the folder that " +
				"contains the \\bin folder for your application and map to the base URL chosen in t" +
				"he previous step.";
			this.Title = "Application Root";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Called to validate the step when chaning panels
		/// </summary>
		protected override void OnCommitStep(CancelEventArgs e)
		{
			//check the root folder
			base.OnCommitStep (e);
			if(e.Cancel) return;
			//assure that a folder was selected
			if(base.Folder != null && base.Folder != "")
			{
                //assure that the target folder exists
                if(System.IO.Directory.Exists(base.Folder))
                {
                    //store it in the shared data
                    WizardData.SharedData["ApplicationRoot"] = base.Folder;

                    Stage assemblies = new CopyFileStage("Copy Skinning Assemblies", true, false);

                    //copy over the Elrora.WebSkin.dll and Elrora.dll
                    assemblies.Tasks.Add("elrora", new CopyFileTask("Elrora.dll", base.Folder + @"\bin\Elrora.dll", true, false));
                    assemblies.Tasks.Add("webskin", new CopyFileTask("Elrora.WebSkin.dll", base.Folder + @"\bin\Elrora.WebSkin.dll", true, false));
                    assemblies.Tasks.Add("licensing", new CopyFileTask("Elrora.Licensing.dll", base.Folder + @"\bin\Elrora.Licensing.dll", true, false));

                    base.Group.Stages.Add("assemblies", assemblies);

                    Stage copy = new CopyFolderStage("Copy Skins To Website", "WebSkin", base.Folder, true, false);
                    base.Group.Stages.Add("SkinningFiles", copy);

                    //create a stage to fix the AppPath
                    Stage fix = base.Group.Stages.Add("FixAppPath", "Fixing Skin AppPaths");
                    fix.Tasks.Add("Fix", new FixAppPathTask());
                }
                else
                {
                    MessageBox.Show(this, String.Format("'{0}' does not exist. You must select the folder of an existing application.", base.Folder));
                    e.Cancel = true;
                }
			}
			else
			{
				MessageBox.Show(this, "You must select a folder.");
				e.Cancel = true;
			}
		}
	}
}
