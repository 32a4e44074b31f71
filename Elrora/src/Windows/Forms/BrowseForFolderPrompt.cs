using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms
{
	/// <summary>
	/// Prompts the user to select a folder.
	/// </summary>
	public class BrowseForFolderPrompt : Component
	{
		private string _description = "";
		private string _folder = "";

		/// <summary>
		/// The text shown above the folder tree.
		/// </summary>
		[Category("Appearance")]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// The folder selected, which is also where the next prompt starts.
		/// </summary>
		[Category("Behavior")]
		public string Folder
		{
			get { return _folder; }
			set { _folder = value; }
		}

		/// <summary>
		/// Shows the prompt; on OK, <see cref="Folder"/> holds the folder chosen.
		/// </summary>
		public DialogResult ShowDialog(IWin32Window owner)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = Description;
				dialog.SelectedPath = Folder;
				DialogResult result = dialog.ShowDialog(owner);
				if (result == DialogResult.OK)
					Folder = dialog.SelectedPath;
				return result;
			}
		}
	}
}
