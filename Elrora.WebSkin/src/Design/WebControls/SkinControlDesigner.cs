using System.Web.UI.Design;

namespace Elrora.WebSkin.Design.WebControls
{
	/// <summary>
	/// Designer of skin controls: shows a placeholder, as the skin is only at hand at run time.
	/// </summary>
	public class SkinControlDesigner : ControlDesigner
	{
		public SkinControlDesigner() {}

		public override string GetDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("");
		}
	}
}
