using System.Web.UI.Design.WebControls;

namespace Elrora.WebSkin.Design.WebControls
{
	/// <summary>
	/// Designer of the WebSkin validators.
	/// </summary>
	public class ValidatorDesigner : BaseValidatorDesigner
	{
		public ValidatorDesigner() {}
	}
}
