using System.Web.UI;
using System.Web.UI.WebControls;

namespace Elrora.WebSkin.Design.WebControls
{
	/// <summary>
	/// Offers the IDs of the labels of the page as values of a property.
	/// </summary>
	public class LabelTypeConverter : ControlIDConverter
	{
		public LabelTypeConverter() {}

		protected override bool FilterControl(Control control)
		{
			return control is Label;
		}
	}
}
