namespace Elrora.Windows.Forms
{
	/// <summary>
	/// Matches the file prompt's return value.
	/// </summary>
	public enum FilePromptResult
	{
		/// <summary>
		/// Yes
		/// </summary>
		Yes,
		/// <summary>
		/// Yes to all
		/// </summary>
		YesToAll,
		/// <summary>
		/// No
		/// </summary>
		No,
		/// <summary>
		/// No to all
		/// </summary>
		NoToAll,
		/// <summary>
		/// Cancel
		/// </summary>
		Cancel,
		/// <summary>
		/// Nothing selected.
		/// </summary>
		Nothing
	}
}
