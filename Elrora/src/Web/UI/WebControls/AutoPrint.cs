/*
 * Writes a script that prints the page in the browser as soon as the page loads. OnPreRender
 * registers it only while the Print flag, kept in view state, is true. On IE 4 and later the
 * script inserts a zero-size object, calls its ExecWB with the print command and the no-prompt
 * option, then removes the object. On other browsers it calls self.print(). While it runs,
 * window.onerror is swapped for a handler that returns true, and the old handler is restored at
 * the end.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Drawing;
using Elrora.Web.UI.Design.WebControls;

namespace Elrora.Web.UI.WebControls
{
	/// <summary>
	/// Prints this page on the client-side.
	/// </summary>
	[DesignerCategory("Component"), 
	 ToolboxBitmap(typeof(DesignCommentDesigner),"AutoPrint.bmp"),
	 Designer(typeof(NonRenderingDesigner))]
	public class AutoPrint : Control
	{
        /// <summary>
		/// Constructor
		/// </summary>
		public AutoPrint() : base()
		{
            // The getter unboxes ViewState["Print"] directly, so setting it here means the entry
            // is never missing when the getter reads it.
            Print = true;
		}

		#region Properties

        /// <summary>
		/// Indicates whether or not the page is printed.
		/// </summary>
		[DefaultValue(true), 
         Category("Behavior"), 
         Description("Indicates if the page should be Printed.")]
        public bool Print
        {
            get 
            { 
                // Unboxing a missing entry (null) would throw; this works only because the
                // constructor always stores a value.
                return ((bool)ViewState["Print"]); 
            }
            set 
            {
                // Because the value lives in view state, a false set on one request carries over
                // postbacks.
                ViewState["Print"] = value;
            }
        }
		#endregion

		#region Events

		/// <summary>
		/// In this method, we register the client-side javascript.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			// The base call comes first so the PreRender event is raised whether or not the script
			// is added.
			base.OnPreRender(e);
			// When Print is false, nothing is registered and the page renders with no print
			// script.
			if (this.Print)
			{
				// The script calls _autoPrint_Print() straight away, so printing starts as soon as
				// the block is parsed, not on a later event.
				const string sPrintStuff =
					"<script language=\"JavaScript\">\r\n" +
					"var BrowserIs = { IE4Up: navigator.appName == \"Microsoft Internet Explorer\" && parseInt( navigator.appVersion ) >= 4 };\r\n" +
					"function _autoPrint_Print()\r\n" +
					"{\r\n" +
					"    function stopError() {\r\n" +
					"\t\tevent.returnValue = true;\r\n" +
					"        return true;\r\n" +
					"    };\r\n" +
					"    var oldOnError = window.onerror;\r\n" +
					"    window.onerror = stopError;\r\n" +
					"    if( BrowserIs.IE4Up ) {\r\n" +
					"        var OLECMDID_PRINT = 6;\r\n" +
					"        var OLECMDEXECOPT_DONTPROMPTUSER = 2;\r\n" +
					"        var OLECMDEXECOPT_PROMPTUSER = 1;\r\n" +
					"        var WebBrowser = \"<OBJECT ID=WebBrowser1 WIDTH=0 HEIGHT=0 CLASSID='CLSID:8856F961-340A-11D0-A96B-00C04FD705A2'></OBJECT>\";\r\n" +
					"\t\t\tdocument.body.insertAdjacentHTML( \"beforeEnd\", WebBrowser );\r\n" +
					"\t\t\tWebBrowser1.onerror = stopError;\r\n" +
					"\t\t\tWebBrowser1.ExecWB( OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER );\r\n" +
					"\t\t\tWebBrowser1.outerHTML = \"\";\r\n" +
					"\t\t} \r\n" +
					"\t\telse \r\n" +
					"\t{\r\n" +
					"\t\tself.print();\r\n" +
					"\t}\r\n" +
					"\twindow.onerror = oldOnError;\r\n" +
					"}\r\n" +
					"_autoPrint_Print();\r\n" +
					"</script>";

				// Registration is keyed by "AutoPrint", so several AutoPrint controls on one page
				// still emit the script only once.
				Page.RegisterClientScriptBlock("AutoPrint", sPrintStuff);
            }
        }
        #endregion
    }
}
