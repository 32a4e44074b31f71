using System.Web.UI.Design;

namespace Elrora.Web.UI.Design.WebControls
{
    /// <summary>
    /// Designer that shows a placeholder for controls without visible output.
    /// </summary>
    public class NonRenderingDesigner : ControlDesigner
    {
        public NonRenderingDesigner() {}

        public override string GetDesignTimeHtml()
        {
            return this.CreatePlaceHolderDesignTimeHtml("");
        }
    }
}
