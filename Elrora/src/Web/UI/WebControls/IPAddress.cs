/*
 * Renders a dotted four-part address as four small text boxes. Each part is stored as a normalised
 * integer string, or null. Address joins the parts or splits them apart again. On a postback,
 * LoadPostData reads the four posted boxes and compares the joined result with the previous value;
 * when it differs, the framework calls RaisePostDataChangedEvent, which raises AddressChanged.
 * OnPreRender registers a shared key-up script, which moves focus between the boxes, and registers
 * the control so it receives post data.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;

using Elrora.Web.UI.Design.WebControls;



namespace Elrora.Web.UI.WebControls
{
	/// <summary>
	/// Summary description for IPAddress.
	/// </summary>
	[
	ValidationProperty( "Address" ),
	DefaultProperty( "Address" ),
	ToolboxBitmap(typeof(Elrora.Web.UI.Design.WebControls.NonRenderingDesigner), "IPAddress.bmp" )
	]
	public class IPAddress : WebControl, IPostBackDataHandler
	{
		/// <summary>
		/// The part fields are written only through the Part setters or cleared to null, so each
		/// one holds either digits produced by integer conversion or null.
		/// </summary>
		private string _part1 = null;
		private string _part2 = null;
		private string _part3 = null;
		private string _part4 = null;


		[
		Description( "Fired after the value of the address changes" ),
		Category( "Action" )
		]
		public event EventHandler AddressChanged;

		protected virtual void OnAddressChanged(EventArgs e)
		{
			if( AddressChanged != null ) AddressChanged( this, e );
		}
		

		/// <summary>
		/// The IP address
		/// </summary>
		[
		DefaultValue( "" ),
		Description( "The IP address" )
		]
		public string Address
		{
			get
			{
                StringBuilder builder = new StringBuilder( 16 );

				if( Part1 != null && Part1 != "" ) builder.Append( Part1 );
				if( Part2 != null && Part2 != "" ) builder.AppendFormat( ".{0}", Part2 );
				if( Part3 != null && Part3 != "" ) builder.AppendFormat( ".{0}", Part3 );
				if( Part4 != null && Part4 != "" ) builder.AppendFormat( ".{0}", Part4 );

				return builder.ToString();
			}
			set
			{
				string[] segments = value.Split( new char[] { '.' } );
				// All four parts are cleared first, so a shorter input leaves the later parts
				// null. "192.168.1" sets three parts and leaves Part4 null; segments after the
				// fourth are ignored.
				_part1 = _part2 = _part3 = _part4 = null;

				if( segments.Length > 0 ) Part1 = segments[ 0 ];
				if( segments.Length > 1 ) Part2 = segments[ 1 ];
				if( segments.Length > 2 ) Part3 = segments[ 2 ];
				if( segments.Length > 3 ) Part4 = segments[ 3 ];
			}
		}


		protected string Part1
		{
			get { return _part1; }
			set
			{
				// Parsing and re-formatting normalise the text, so "007" becomes "7". Text that is
				// empty, not numeric or too large for an int throws and leaves the part null. A
				// null string converts to 0 and is stored as "0". Values are not limited to 0-255,
				// so "300" is kept.
				try { _part1 = Convert.ToInt32( value ).ToString(); }
				catch { _part1 = null; }
			}
		}

		protected string Part2
		{
			get { return _part2; }
			set
			{
				try { _part2 = Convert.ToInt32( value ).ToString(); }
				catch { _part2 = null; }
			}
		}

		protected string Part3
		{
			get { return _part3; }
			set
			{
				try { _part3 = Convert.ToInt32( value ).ToString(); }
				catch { _part3 = null; }
			}
		}

		protected string Part4
		{
			get { return _part4; }
			set
			{
				try { _part4 = Convert.ToInt32( value ).ToString(); }
				catch { _part4 = null; }
			}
		}


		bool IPostBackDataHandler.LoadPostData( string postDataKey, NameValueCollection values )
		{
			// The old value is taken in its joined, normalised form. Posting "010" where "10" was
			// stored therefore does not count as a change.
			string oldAddress	= Address;

			Part1 = values[ postDataKey ];
			Part2 = values[ postDataKey + "2" ];
			Part3 = values[ postDataKey + "3" ];
			Part4 = values[ postDataKey + "4" ];
			
			// Returning true is what makes the framework call RaisePostDataChangedEvent later in
			// the page cycle.
			return oldAddress != Address;
		}

        void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			OnAddressChanged( EventArgs.Empty );
		}


		protected override void OnPreRender(EventArgs e)
		{
		    base.OnPreRender (e);

			// The registration key is fixed, so pages with several instances get a single copy of
			// the script. The script ignores Tab. Typing a dot cuts the box's text at the dot and
			// moves focus to the next box, as long as something is left. A box that reaches three
			// characters also moves focus forward, and a box that is emptied moves focus back.
			Page.RegisterClientScriptBlock( "Elrora.Web.UI.WebControls.IPAddress", 
				"\r\n<script language=\"JavaScript\">" + 
				"\r\nfunction xheoweb_ipAddress( evt, control, next, prev )" + 
				"\r\n{" + 
				"\r\n\tif( ( evt.which && evt.which == 9 ) || evt.keyCode == 9 )" + 
				"\r\n\t\treturn;" + 
				"\r\n" + 
				"\r\n\tif( control.value.indexOf( '.' ) > -1 )" + 
				"\r\n\t{" + 
				"\r\n\t\tcontrol.value = control.value.substring( 0, control.value.indexOf( '.' ) );" + 
				"\r\n\t\tif( control.value.length > 0 && next != null )" + 
				"\r\n\t\t\tnext.focus();" + 
				"\r\n\t}" + 
				"\r\n\telse" + 
				"\r\n\t{" + 
				"\r\n\t\tif( control.value.length == 3 && next != null )" + 
				"\r\n\t\t\tnext.focus();" + 
				"\r\n\t\telse if( control.value.length == 0 && prev != null )" + 
				"\r\n\t\t\tprev.focus();" + 
				"\r\n\t}" + 
				"\r\n} " + 
				"\r\n</script>" );

			// This makes LoadPostData run on the next postback for this control.
			Page.RegisterRequiresPostBack( this );
		} // OnPreRender()


		protected override void Render(HtmlTextWriter writer)
		{
			// The id and name attributes are removed from the copied attribute set, so they cannot
			// clash with the per-box id and name written below.
			Attributes.Remove( "id" );
			Attributes.Remove( "name" );
			// The writer's pending attributes are used up by each RenderBeginTag call. That is why
			// the user's attributes are added again before every box.
			Attributes.AddAttributes( writer );
			writer.AddAttribute( "id", ClientID );
			writer.AddAttribute( "name", UniqueID );
			writer.AddAttribute( "maxlength", "3" );
			writer.AddAttribute( "size", "1" );
			writer.AddAttribute( "value", _part1 );
			writer.AddAttribute( "onFocus", "select()" );
			// Each box passes itself, the next box and the previous box to the shared script by
			// their client ids, with null at the ends. The boxes are named UniqueID, then UniqueID
			// plus "2", "3" and "4", which are the keys LoadPostData reads.
			writer.AddAttribute( "onKeyUp", string.Format( "xheoweb_ipAddress( event, {0}, {0}2, null );", ClientID ) );
			writer.AddStyleAttribute( "width", "30px" );
			writer.RenderBeginTag( "input" );
			writer.RenderEndTag();
			writer.Write( ".");

			Attributes.AddAttributes( writer );
			writer.AddAttribute( "id", ClientID + "2" );
			writer.AddAttribute( "name", UniqueID + "2" );
			writer.AddAttribute( "maxlength", "3" );
			writer.AddAttribute( "size", "1" );
			writer.AddAttribute( "value", _part2 );
			writer.AddAttribute( "onFocus", "select()" );
			writer.AddAttribute( "onKeyUp", string.Format( "xheoweb_ipAddress( event, {0}2, {0}3, {0} );", ClientID ) );
			writer.AddStyleAttribute( "width", "30px" );
			writer.RenderBeginTag( "input" );
			writer.RenderEndTag();
			writer.Write( ".");

			Attributes.AddAttributes( writer );
			writer.AddAttribute( "id", ClientID + "3" );
			writer.AddAttribute( "name", UniqueID + "3" );
			writer.AddAttribute( "maxlength", "3" );
			writer.AddAttribute( "size", "1" );
			writer.AddAttribute( "value", _part3 );
			writer.AddAttribute( "onFocus", "select()" );
			writer.AddAttribute("onKeyUp", string.Format("xheoweb_ipAddress( event, {0}3, {0}4, {0}2 );", ClientID ) );
			writer.AddStyleAttribute("width", "30px");
			writer.RenderBeginTag("input");
			writer.RenderEndTag();
			writer.Write(".");

			Attributes.AddAttributes( writer );
			writer.AddAttribute( "id", ClientID + "4");
			writer.AddAttribute( "name", UniqueID + "4");
			writer.AddAttribute( "maxlength", "3");
			writer.AddAttribute( "size", "1");
			writer.AddAttribute( "value", _part4);
			writer.AddAttribute("onFocus", "select()");
			writer.AddAttribute( "onKeyUp", string.Format( "xheoweb_ipAddress( event, {0}4, null, {0}3 );", ClientID ) );
			writer.AddStyleAttribute( "width", "30px");
			writer.RenderBeginTag( "input");
			writer.RenderEndTag();
		} // Render()
	} // class IPAddress
} // namespace Elrora.Web.UI.WebControls
