using System.Web.UI.Design;

namespace Elrora.Web.UI.Design.WebControls
{
    /// <summary>
    /// Designer that shows a design comment as a highlighted block at design time.
    /// </summary>
    public class DesignCommentDesigner : ControlDesigner
    {
        public DesignCommentDesigner() {}

        public override string GetDesignTimeHtml()
        {
            return string.Format("<div style=\"width: 100%; color: white; background-color: purple; font: messagebox; padding: 3px;\"><i>{0}</i>&nbsp;</div>", ((Elrora.Web.UI.WebControls.DesignComment) this.Component).GetRenderText());
        }
    }
}
