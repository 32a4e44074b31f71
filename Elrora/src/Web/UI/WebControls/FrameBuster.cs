/*
 * Adds a script to the page that makes the browser's top window load this page whenever the page
 * is shown inside a frame. The script is added only on the first request, not on postbacks. The
 * Bust flag is kept in view state, starts as true and can turn the script off.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Web.UI;

using Elrora.Web.UI.Design.WebControls;


namespace Elrora.Web.UI.WebControls
{
	/// <summary>
	/// Summary description for FrameBuster.
	/// </summary>
	[
	Designer( typeof( NonRenderingDesigner ) ),
	ToolboxBitmap(typeof(Elrora.Web.UI.Design.WebControls.DesignCommentDesigner), "FrameBuster.bmp" ),
	DefaultProperty( "Text" )
	]
	public class FrameBuster : Control
	{
		public FrameBuster()
		{
			// The Bust getter unboxes the view state entry directly, so a value has to be stored
			// here; otherwise reading Bust before it is set would fail on a null entry.
			Bust = true;
		}

		/// <summary>
		/// Indicates if the page should be busted.
		/// </summary>
		[
		Description( "Indicates if the page should be busted." ),
		Category( "Behavior" ),
		DefaultValue( true )
		]
		public bool Bust
		{
			get { return (bool)ViewState[ "Bust" ]; }
			set { ViewState[ "Bust" ] = value; }
		}


		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			if( Bust && !Page.IsPostBack )
			{
				// Because a fixed key is used, the script block is added only once per page, even
				// if several instances are present.
				Page.RegisterClientScriptBlock( "FrameBuster", "<script language=\"JavaScript\">if( window.top != self ){  window.top.location.replace( self.location ); }</script>" );
			}
		}
	}
}
