using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elrora.Licensing;
using Elrora.Web.UI;
using Elrora.WebSkin.Design.WebControls;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// This class provides a simple top/bottom template for a skinned form. This 
	/// also includes ValidationSummary, SectionWrapper and Button controls.
	/// </summary>
	[Description("Template for a skinned form.")]
	[ToolboxBitmap(typeof(SkinControlDesigner), "Form.bmp")]
	[ToolboxData("<webskin:ValidationSummary runat='server'></webskin:ValidationSummary>\r\n" +
		"<webskin:SectionWrapper runat='server' Section='FormTop'></webskin:SectionWrapper>\r\n" +
		"<webskin:SectionWrapper runat='server' Section='FormTitleTop'></webskin:SectionWrapper>\r\n" +
		"\tForm Title\r\n" +
		"<webskin:SectionWrapper runat='server' Section='FormTitleBottom'></webskin:SectionWrapper>\r\n" +
		"<webskin:SectionWrapper runat='server' Section='FormSectionTitleTop'></webskin:SectionWrapper>\r\n" +
		"\tSection Title\r\n" +
		"<webskin:SectionWrapper runat='server' Section='FormSectionTitleBottom'></webskin:SectionWrapper>\r\n" +
		"<TABLE cellSpacing='0' cellPadding='3' border='0' background=''>\r\n" +
		"\t<TR>\r\n" +
		"\t\t<TD vAlign='top' nowrap>\r\n" +
		"\t\t\t<asp:Label id='Label1' runat='server' EnableViewState='False' CssClass='FormLabel'>Label</asp:Label>\r\n" +
		"\t\t</TD>\r\n" +
		"\t\t<td valign='top'><webskin:Image id='Image5' runat='server' ImageUrl='images/requiredfield.gif' ImageAlign='AbsMiddle' /></td>\r\n" +
		"\t\t<TD vAlign='top' nowrap>\r\n" +
		"\t\t\t<asp:TextBox id='TextBox1' runat='server' width='150px' CssClass='FormField'></asp:TextBox>\r\n" +
		"\t\t</TD>\r\n" +
		"\t\t<TD class='FormTip' vAlign='top'>Tip for the current field.</TD>\r\n" +
		"\t</TR>\r\n" +
		"\t<TR>\r\n" +
		"\t\t<TD></TD>\r\n" +
		"\t\t<td></td>\r\n" +
		"\t\t<TD align='right'><BR>\r\n" +
		"\t\t\t<webskin:Button id='Button1' runat='server' Text='Submit'></webskin:Button>\r\n" +
		"\t\t</TD>\r\n" +
		"\t\t<TD class='FormTip' align='right'>\r\n" +
		"\t\t\t<webskin:Image id='Image5' runat='server' ImageUrl='images/requiredfield.gif' ImageAlign='AbsMiddle'></webskin:Image>&nbsp;Indicates a required field.</TD>\r\n" +
		"\t</TR>\r\n" +
		"</TABLE>\r\n" +
		"<webskin:SectionWrapper runat='server' Section='FormBottom'></webskin:SectionWrapper>")]
	public class Form : Control
	{
	}
}
