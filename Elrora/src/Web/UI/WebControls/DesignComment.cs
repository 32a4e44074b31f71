using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

using Elrora.Web.UI.Design.WebControls;


namespace Elrora.Web.UI.WebControls
{
	/// <summary>
	/// Design Comment control
	/// </summary>
	/// <remarks>This control is meant for design-time.  At run-time it only renders an HTML comment when Output is true.</remarks>
	[
	System.Web.UI.ToolboxData("<{0}:DesignComment ID='DesignComment1' runat='server'></{0}:DesignComment>"),
	Description("A simple control that can be used to display additional information only at design-time."),
	DesignerAttribute( typeof( DesignCommentDesigner ) ),
	DefaultProperty( "Text" ),
	ToolboxBitmapAttribute( typeof( DesignCommentDesigner ), "DesignComment.bmp" )
	]
	public class DesignComment : Control
	{
		private string _text = "";
		private bool _output	= false;

		/// <summary>
		/// The text to display in the comment
		/// </summary>
		[
		Description("The text to display in the comment"),
		DefaultValue(""),
		Category("Appearance"),
		Bindable(false),
		PersistenceMode( System.Web.UI.PersistenceMode.InnerProperty )
		]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value.Trim();
			}
		}

		/// <summary>
		/// True if the control should render HTML comments into the output stream.
		/// </summary>
		[
		Description("True if the control should render HTML comments into the output stream."),
		DefaultValue(false),
		Category("Behavior"),
		Bindable(false)
		]
		public bool Output
		{
			get
			{
				return _output;
			}
			set
			{
				_output	= value;
			}
		}

		protected override void AddParsedSubObject(object obj)
		{
			if( obj is LiteralControl )
			{
				this.Text	= ((LiteralControl)obj).Text;
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
			if( this.Output )
				output.WriteLine( String.Format( "<!-- {0} -->", GetRenderText() ) );
		}


		/// <summary>
		/// Process substitution strings to create the text actually used in rendering
		/// </summary>
		virtual public string GetRenderText()
		{
			return String.Format( this.Text, this.Parent, this.Parent.ID );
		}
	}
}
