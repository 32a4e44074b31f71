namespace Elrora.Windows.Forms.Wizard
{
	/// <summary>
	/// Represents the method that handles the wizard step events.
	/// </summary>
	public delegate void StepEventHandler(object sender, StepEventArgs e);
}
