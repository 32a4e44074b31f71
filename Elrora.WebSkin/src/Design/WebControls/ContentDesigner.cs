using System.Web.UI.Design;

namespace Elrora.WebSkin.Design.WebControls
{
	/// <summary>
	/// Designer of the Content control: its child controls are edited in place.
	/// </summary>
	public class ContentDesigner : ContainerControlDesigner
	{
		public ContentDesigner() {}
	}
}
