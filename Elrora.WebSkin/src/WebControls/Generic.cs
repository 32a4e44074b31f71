using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Xml;
using System.Xml.Xsl;
using Elrora.Licensing;
using Elrora.Web.UI;
using Elrora.Web.UI.WebControls;
using Elrora.WebSkin.Design.WebControls;
using System.IO;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// This class allows a generic XML template to be loaded into the WebSkin engine and 
	/// rendered. The <see cref="ControlString"/>, <see cref="ControlSource"/> and <see cref="ControlDocument"/> 
	/// properties are used to define the location for the XML to render.
	/// </summary>
	[ToolboxData("<{0}:Generic runat='server'></{0}:Generic>")]
	[Designer(typeof(GenericDesigner))]
	[ToolboxBitmap(typeof(GenericDesigner), "Generic.bmp")]
	public class Generic : SkinControlBase
	{
		#region Variables

		internal string _controlString = null;
		internal XmlDocument _controlDocument = null;
		internal StringDictionary _properties = new StringDictionary();

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Generic"/> class.
		/// </summary>
		public Generic()
		{
		}

		#endregion

		#region ElementName

		/// <summary>
		/// Gets the skin control element used to resolve the markup for rendering.
		/// </summary>
		/// <value>The skin element to use.</value>
		public override string ElementName
		{
			get
			{
				if (TemplateName==null || TemplateName == StringDecoder.Decode(""))
				{
					return base.ElementName;
				}

				return TemplateName;
			}
		}

		#endregion

		#region TemplateName

		/// <summary>
		/// Gets or sets the name of the skin control template (excluding the .xslt extension) that will be used to render the control.
		/// </summary>
		[Description("Name of the skin control template (excluding the .xslt extension) that will be used to render the control.")]
		[DefaultValue(null)]
		public string TemplateName
		{
			get
			{
				return ViewState[StringDecoder.Decode("\u000E?7*6;.?\u0014;7?")] as string;
			}

			set
			{
				ViewState[StringDecoder.Decode("\u000E?7*6;.?\u0014;7?")] = value;
			}
		}

		#endregion

		#region ControlString

		/// <summary>
		/// The rendering string to work against.
		/// </summary>
		/// <value>The control string.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string ControlString
		{
			get
			{
				return _controlString;
			}

			set
			{
				_controlString = value;
			}
		}

		#endregion

		#region ControlSource 

		/// <summary>
		/// Gets or sets the source for the control. This should be the path or URL to an XML file to load and use for the rendering.
		/// </summary>
		[EditorAttribute(typeof(XmlUrlEditor), typeof(UITypeEditor))]
		[DefaultValue(null)]
		[Description("Path to an XML file to load and use for the render data.")]
		public string ControlSource
		{
			get
			{
				return ViewState[StringDecoder.Decode("\u001954.(56\t5/(9?")] as string;
			}
			set
			{
				ViewState[StringDecoder.Decode("\u001954.(56\t5/(9?")] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data document.
		/// </summary>
		/// <value>The data document.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public XmlDocument ControlDocument
		{
			get
			{
				return _controlDocument;
			}
			set
			{
				_controlDocument = value;
			}
		}

		/// <summary>
		/// Gets the property list for the control. These are additional properties 
		/// that are copied into the render context properties. 
		/// Example: Control.Properties.Add("attribute", "value");
		/// </summary>
		[Browsable(false)]
		public StringDictionary Properties
		{
			get
			{
				return _properties;
			}
		}

		#endregion

		/// <summary>
		/// Adds any file dependencies to the cache object if needed.
		/// </summary>
		/// <param name="files">The list of file dependencies.</param>
		protected override void AddCacheFileDependencies(ArrayList files)
		{
			base.AddCacheFileDependencies (files);

			if (ControlSource!=null)
			{
				if (ControlSource.IndexOf(Uri.SchemeDelimiter)==-1 &&
					!Path.IsPathRooted(ControlSource))
				{
					files.Add(Page.MapPath(ControlSource));
				}
				else if (ControlSource.IndexOf(Uri.SchemeDelimiter)==-1)
				{
					files.Add(ControlSource);
				}
			}

			object uri = SkinXmlResolver.Resolver.GetUri(RenderContext.Skin, RenderContext, null, string.Format(StringDecoder.Decode(")134`uutu!j't\")6."), TemplateName));
			
			if (uri!=null)
			{
				files.Add(new Uri(uri.ToString()).LocalPath);
			}
		}

		/// <summary>
		/// Gets the cache id.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns>The cache id for the given context.</returns>
		protected override string GetCacheId(RenderContext context)
		{
			return string.Format(StringDecoder.Decode("6+/g7ego9Y/39Nf439Lz9Ejc9dfp1uzu"), base.GetCacheId(context), ElementName.GetHashCode());
		}


		/// <summary>
		/// Writes the XML of the control to the writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="context">The context.</param>
		protected override void InnerPrepare(XmlWriter writer, RenderContext context)
		{
			// Use injected control.
			if (ControlString == null)
			{
				// Load control from document property.
				if (ControlSource==null)
				{
					// If property is not set grab the document.
					if (ControlDocument == null)
					{
						throw new ElroraException(StringDecoder.Decode("suOhSds4gyAsBzAuoeg0MSAsoOuh5VGD9TDh5TPqI7FViBzmOOLrMEfbLDbkR1Ae8TJMIuJRKeS/IDMsNiLkCCUsBu1dw+OlloppZgASMEFGiOBYlukZiDg2mw=="));
					}
					ControlDocument.DocumentElement.WriteTo (writer);
				}
				else
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;

					// Load from a local path or URL.
					if (ControlSource.IndexOf(Uri.SchemeDelimiter)==-1 &&
						!Path.IsPathRooted(ControlSource))
					{
						doc.Load(Page.MapPath(ControlSource));
					}
					else
					{
						doc.Load(ControlSource);
					}

					doc.DocumentElement.WriteTo (writer);
				}
			}
			// Use the control string as is.
			else
			{
				writer.WriteRaw (ControlString);
			}
		}

		/// <summary>
		/// Called before render occurs to prepare the <see cref="T:RenderContext"/> for the control. 
		/// Should be overidden in any derived classes that don't use the normal ElementName property.
		/// </summary>
		/// <param name="context">The <see cref="T:RenderContext"/>.</param>
		public override void PrepareContext(RenderContext context)
		{
			base.PrepareContext (context);

			foreach (DictionaryEntry entry in Properties)
			{
				context.Properties[entry.Key] = entry.Value;
			}
		}
	}
}
