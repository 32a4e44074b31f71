namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Represents the method that handles the cancel step event.
	/// </summary>
	public delegate void CancelStepEventHandler(object sender, CancelStepEventArgs e);
}
