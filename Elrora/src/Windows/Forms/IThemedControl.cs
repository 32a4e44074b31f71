using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrora.Windows.Forms
{
	/// <summary>
	/// Provides theme access for conrols and helps manage the theme.
	/// </summary>
	public interface IThemedControl
	{
		/// <summary>
		/// The native theme handle.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		IntPtr HTheme{get; set;}

	}
}
