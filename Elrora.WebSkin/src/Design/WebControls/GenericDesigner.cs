namespace Elrora.WebSkin.Design.WebControls
{
	/// <summary>
	/// Designer of the Generic control.
	/// </summary>
	public class GenericDesigner : SkinControlDesigner
	{
		public GenericDesigner() {}
	}
}
