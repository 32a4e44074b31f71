namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Specifies the behavior of the PromptOnCancel attribute.
	/// </summary>
	public enum CloseAction
	{
		/// <summary>
		/// No action.
		/// </summary>
		Nothing,
		/// <summary>
		/// The wizard cannot be canceled.
		/// </summary>
		Prevent,
		/// <summary>
		/// Warns the user before closing the wizard.
		/// </summary>
		Warn,
		/// <summary>
		/// Warns the user before canceling if the wizard was not completed.
		/// </summary>
		WarnIfNotFinished
	}
}
