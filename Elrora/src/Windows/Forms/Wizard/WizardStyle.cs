namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Wizard style attribute.
	/// </summary>
	public enum WizardStyle
	{
		/// <summary>
		/// Standard wizard style.
		/// </summary>
		Standard,
		/// <summary>
		/// Splash wizard style.
		/// </summary>
		Splash,
		/// <summary>
		/// Empty wizard style.
		/// </summary>
		Empty
	}
}
