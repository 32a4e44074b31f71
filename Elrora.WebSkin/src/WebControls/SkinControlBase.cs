using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web.Caching;
using System.Web.UI;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// The base of every skin control. A skin control writes its XML through <see cref="InnerPrepare"/>, 
	/// and the template of the skin named by <see cref="ElementName"/> turns it into the HTML 
	/// rendered, with the properties of the <see cref="RenderContext"/> as its parameters. The HTML 
	/// is cached under <see cref="GetCacheId(RenderContext)"/> until a file it was made from changes.
	/// </summary>
	public abstract class SkinControlBase : Content
	{
		#region Member variables

		private RenderContext _renderContext = null;

		#endregion

		#region ElementName

		/// <summary>
		/// Gets the name of the skin template (excluding the .xslt extension) that renders the control.
		/// </summary>
		public virtual string ElementName
		{
			get
			{
				return GetType().Name;
			}
		}

		#endregion

		#region RenderContext

		/// <summary>
		/// Gets the <see cref="RenderContext"/> of the control, made with the current skin and 
		/// prepared by <see cref="PrepareContext"/>.
		/// </summary>
		public RenderContext RenderContext
		{
			get
			{
				if (_renderContext == null)
				{
					_renderContext = new RenderContext(Skin.Current);
					PrepareContext(_renderContext);
				}

				return _renderContext;
			}
		}

		/// <summary>
		/// Called before render occurs to prepare the <see cref="T:RenderContext"/> for the control: 
		/// hands the skin's properties to the template.
		/// </summary>
		/// <param name="context">The <see cref="T:RenderContext"/>.</param>
		public virtual void PrepareContext(RenderContext context)
		{
			foreach (DictionaryEntry entry in context.Skin.Properties)
			{
				context.Properties[entry.Key] = entry.Value;
			}
		}

		#endregion

		#region Cache

		/// <summary>
		/// Gets the cache id of the control's HTML in the given context.
		/// </summary>
		protected virtual string GetCacheId(RenderContext context)
		{
			return GetCacheId() + ":" + context.Skin.Name + ":" + UniqueID;
		}

		/// <summary>
		/// Adds the control's template to the file dependencies.
		/// </summary>
		protected override void AddCacheFileDependencies(ArrayList files)
		{
			base.AddCacheFileDependencies(files);

			object uri = GetTemplateUri();

			if (uri != null)
			{
				files.Add(((Uri) uri).LocalPath);
			}
		}

		#endregion

		#region InnerPrepare

		/// <summary>
		/// Writes the XML of the control to the writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="context">The context.</param>
		protected abstract void InnerPrepare(XmlWriter writer, RenderContext context);

		#endregion

		#region Render

		/// <summary>
		/// Renders the HTML of the control, from the cache when possible.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			string cid = GetCacheId(RenderContext);
			string html = Page.Cache[cid] as string;

			if (html == null)
			{
				html = Transform();

				Page.Cache.Insert(
					cid,
					html,
					GetCacheDependency(),
					Cache.NoAbsoluteExpiration,
					TimeSpan.FromSeconds(ExternalCacheTimeout));
			}

			output.Write(html);
		}

		/// <summary>
		/// Turns the control's XML into HTML with its template, or gives the missing HTML if the skin has no such template.
		/// </summary>
		private string Transform()
		{
			object uri = GetTemplateUri();

			if (uri == null)
			{
				return GetMissingHtml();
			}

			StringBuilder xml = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;

			XmlWriter writer = XmlWriter.Create(xml, settings);
			InnerPrepare(writer, RenderContext);
			writer.Close();

			XslCompiledTransform transform = new XslCompiledTransform();
			transform.Load(uri.ToString(), XsltSettings.Default, SkinXmlResolver.Resolver);

			XsltArgumentList arguments = new XsltArgumentList();

			foreach (DictionaryEntry entry in RenderContext.Properties)
			{
				arguments.AddParam((string) entry.Key, "", entry.Value);
			}

			StringWriter html = new StringWriter();
			transform.Transform(new XPathDocument(new StringReader(xml.ToString())), arguments, html);

			return html.ToString();
		}

		private object GetTemplateUri()
		{
			return SkinXmlResolver.Resolver.GetUri(RenderContext.Skin, RenderContext, null, "skin://./" + ElementName + ".xslt");
		}

		#endregion
	}
}
