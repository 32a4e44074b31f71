using System.Windows.Forms;

namespace Elrora.Windows.Forms
{
	/// <summary>
	/// Special folders for the folder browser.
	/// </summary>
	public enum FolderBrowserFolder
	{
		/// <summary>
		/// Desktop
		/// </summary>
		Desktop = 0,
		/// <summary>
		/// Favorites
		/// </summary>
		Favorites = 6,
		/// <summary>
		/// MyComputer
		/// </summary>
		MyComputer = 17,
		/// <summary>
		/// MyDocuments
		/// </summary>
		MyDocuments = 5,
		/// <summary>
		/// MyPictures
		/// </summary>
		MyPictures = 0x27,
		/// <summary>
		/// NetAndDialupConnections
		/// </summary>
		NetAndDialupConnections = 50,
		/// <summary>
		/// NetoworkNeighborhood
		/// </summary>
		NetoworkNeighborhood = 0x12,
		/// <summary>
		/// Printers
		/// </summary>
		Printers = 4,
		/// <summary>
		/// Recent
		/// </summary>
		Recent = 8,
		/// <summary>
		/// SendTo
		/// </summary>
		SendTo = 9,
		/// <summary>
		/// StartMenu
		/// </summary>
		StartMenu = 11,
		/// <summary>
		/// Templates
		/// </summary>
		Templates = 0x15
	}
}
