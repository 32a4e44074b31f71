using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection.Emit;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.Util;
using System.Web.Caching;
using System.Collections;
using Elrora.Licensing;
using Elrora.WebSkin;
using Elrora.WebSkin.Design.WebControls;
using Elrora.Web.UI;

namespace Elrora.WebSkin.WebControls
{
	/// <summary>
	/// This class provides the basics for any skinned content object.
	/// </summary>
	[ToolboxBitmap(typeof(ContentDesigner), "Content.bmp")]
	[ToolboxData("<{0}:Content ID='Content1' runat='server'>[Content]</{0}:Content>")]
	[DefaultProperty("Target")]
	[PersistChildren(true)]
	[ParseChildren(false)]
	[Designer(typeof(ContentDesigner))]
	public class Content : WebControl, INamingContainer
	{
		#region Member variables

		internal string templateDirectory;

		internal string _target = StringDecoder.Decode("");
		internal int _priority = 0;
		internal string _externalContent = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Content"/> class.
		/// </summary>
		public Content()
		{
			Width = System.Web.UI.WebControls.Unit.Percentage(100);

			ExternalCacheTimeout = 600;
			ParseExternalTitle = true;
		}

		#endregion

		#region Dispose

		/// <summary>
		/// If overridden in a derived class, releases all resources.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	
		/// <summary>
		/// Overloaded dispose method for the Content class
		/// </summary>
		/// <param name="disposing">Boolean indicating that resources should be released</param>
		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion

		#region TemplateSourceDirectory

		/// <summary>
		/// Gets the directory of the template that is using this control.
		/// </summary>
		/// <returns>
		/// The virtual directory of the <see cref="T:System.Web.UI.Page"/> or <see cref="T:System.Web.UI.UserControl"/> containing the server control.
		/// </returns>
		public override string TemplateSourceDirectory
		{
			get
			{
				return templateDirectory;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the target for the content. This will place the 
		/// content on a <see cref="Elrora.WebSkin.WebControls.Target"/>.
		/// </summary>
		[DefaultValue("")]
		[Description("The target area on the page to display the content.")]
		[Browsable(true)]
		[BindableAttribute(false)]
		public string Target
		{
			get
			{
				return _target;
			}

			set
			{
				_target = value;
			}
		}

		/// <summary>
		/// Gets or sets the priority of the content relative to other content objects 
		/// in the same target.
		/// </summary>
		[BindableAttribute(false)]
		[DefaultValue(0)]
		[Description("Priority of the content relative to other content objects in the same target. Valid values range from -100 to 100")]
		public int Priority
		{
			get
			{
				return _priority;
			}

			set
			{
				if (value<-100||value>100) return;
				_priority = value;
			}
		}

		#region ContentSource

		/// <summary>
		/// Gets or sets the <see cref="ContentSource"/> of the <see cref="Content"/>.
		/// </summary>
		[DefaultValue(null)]
		[Description("Path or URL where external contents should be loaded from.")]
		[EditorAttribute(typeof(UrlEditor), typeof(UITypeEditor))]
		public string ContentSource
		{
			get
			{
				return ViewState[StringDecoder.Decode("\u001954.?4.\t5/(9?")] as string;
			}

			set
			{
				ViewState[StringDecoder.Decode("\u001954.?4.\t5/(9?")] = value == null ? null : System.Web.HttpUtility.UrlDecode(value.Replace('\\', '/'));
			}
		}

		#endregion

		#region ParseExternalTitle

		/// <summary>
		/// Gets or sets a value indicating whether the values defined in the &lt;title&gt; element 
		/// of the external content should be used to set the title of the page. If the title 
		/// contains a "-" it will be parsed and separated into title and subtitle components.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates if the existence of a <title> tag should set the title of the page. If the title is separated by a \" - \" it will be split into its title and subtitle components.")]
		public bool ParseExternalTitle
		{
			get
			{
				return (bool) ViewState[StringDecoder.Decode("\n;()?\u001F\".?(4;6\u000E3.6?")];
			}

			set
			{
				ViewState[StringDecoder.Decode("\n;()?\u001F\".?(4;6\u000E3.6?")] = value;
			}
		}

		#endregion

		#region ExternalCacheTimeout

		/// <summary>
		/// Gets or sets the time in seconds to cache the external content.
		/// </summary>
		[DefaultValue(600)]
		[Description("Time in seconds the external content source should be cached.")]
		public int ExternalCacheTimeout
		{
			get
			{
				return (int) ViewState[StringDecoder.Decode("\u001F\".?(4;6\u0019;92?\u000E37?5/.")];
			}

			set
			{
				ViewState[StringDecoder.Decode("\u001F\".?(4;6\u0019;92?\u000E37?5/.")] = value;
			}
		}

		/// <summary>
		/// Gets the content loaded from the specified external content source.
		/// </summary>
		protected string ExternalContent
		{
			get
			{
				return _externalContent;
			}
		}

		#endregion

		#endregion

		#region GetCacheId

		/// <summary>
		/// Gets a unique cache ID generated from the content of the control.
		/// </summary>
		protected virtual string GetCacheId()
		{
			if (!GlobalSettings.IsWebApplication)
			{
				return StringDecoder.Decode("");
			}

			StringBuilder content = new StringBuilder();
			content.Append(Page.Request.Path);
			content.Append(ContentSource);

			return string.Format(StringDecoder.Decode("4f/k6Orp1LXn1If9zIHq0qP30cHS94v/1qrk2of60b7300Tq0rSi"), GlobalSettings.CachePrefix, GetType().Name, content.ToString().GetHashCode());
		}

		/// <summary>
		/// Gets the cache dependency for the current control.
		/// </summary>
		protected CacheDependency GetCacheDependency()
		{
			ArrayList files = new ArrayList();
			ArrayList keys = new ArrayList();

			AddCacheFileDependencies(files);
			AddCacheKeyDependencies(keys);

			return new CacheDependency((string[]) files.ToArray(typeof(string)), (string[]) keys.ToArray(typeof(string)));
		}

		/// <summary>
		/// Adds any file dependencies to the cache object if needed.
		/// </summary>
		protected virtual void AddCacheFileDependencies(ArrayList files)
		{
			files.Add(Page.MapPath(Page.Request.Path));

			if (ContentSource != null)
			{
				if (ContentSource.IndexOf(Uri.SchemeDelimiter)>-1)
				{
					return;
				}
				else if (Path.IsPathRooted(ContentSource))
				{
					if (ContentSource.IndexOf(StringDecoder.Decode("`\u0006"))>-1||
						ContentSource.IndexOf(StringDecoder.Decode("`u"))>-1||
						ContentSource.IndexOf(StringDecoder.Decode("\u0006\u0006"))>-1)
					{
						files.Add(ContentSource);
					}
					else
					{
						files.Add(Page.MapPath(StringDecoder.Decode("u")) + ContentSource);
					}
				}
				else
				{
					files.Add(Page.MapPath(ContentSource));
				}
			}
		}

		/// <summary>
		/// Adds any cache key dependencies to the cache object if needed.
		/// </summary>
		protected virtual void AddCacheKeyDependencies(ArrayList keys)
		{
		}

		#endregion

		#region OnPreRender

		/// <summary>
		/// Performs pre-render tasks for the content object.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			_externalContent = GetExternalContent();
		}

		#endregion

		#region Render

		/// <summary>
		/// Renders the content object inner area.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			if (!(Parent is Target || Parent is Content))
			{
				throw new ElroraException(StringDecoder.Decode("Kzw8Kzw8PyEkITc6PT8zMSluPzEmKSg3IDs1PD88IzJKOCEzODI2Khg3NTQjLTk3JSEvNQ=="));
			}
		
			EnsureChildControls();

			// Render internal controls.
			RenderChildren(output);
			
			// Render external controls.
			output.Write(ExternalContent);
		}

		#endregion

		#region GetExternalContent

		/// <summary>
		/// Gets the external content. This sets the title of the page if specified. Content is 
		/// loaded from cache when possible.
		/// </summary>
		protected virtual string GetExternalContent()
		{
			StreamReader reader = null;
			string content = null;
			string cid = GetCacheId();
			string title = null;

			if (ContentSource == null)
			{
				return StringDecoder.Decode("");
			}

			// Try to get from cache.
			content = Page.Cache[cid] as string;
			title = Page.Cache[cid + StringDecoder.Decode("\u000E3.6?")] as string;

			if (content != null)
			{
				if (!ParseExternalTitle || (ParseExternalTitle && title != null))
				{
					Page.Trace.Write(StringDecoder.Decode("954.?4."), string.Format(StringDecoder.Decode("\u0019;92?z\u00123.zwz!j'zwz!k'"), GetType().Name, ID));
					if (ParseExternalTitle)
					{
						PageContext.Context.Title = title;
						PageContext.Context.SubTitle = Page.Cache[cid + StringDecoder.Decode("\t/8\u000E3.6?")] as string;
					}

					return content;
				}
			}

			// If not, grab the content.
			try
			{
				Page.Trace.Write(StringDecoder.Decode("954.?4."), string.Format(StringDecoder.Decode("NhY6KD8wNzI5Mj8wJhc0NigoJjg2PCgsPjgpCTg2PCY="), GetType().Name, ID, ContentSource));

				if (ContentSource.IndexOf(Uri.SchemeDelimiter)>-1)
				{
					// Loaded from web server
					System.Net.WebRequest request;
					System.Net.WebResponse response;

					request = System.Net.WebRequest.Create(ContentSource);
					response = request.GetResponse();
					reader = new StreamReader(response.GetResponseStream());
				}
				else if (Path.IsPathRooted(ContentSource))
				{
					if (ContentSource.IndexOf(StringDecoder.Decode("`\u0006"))>-1||
						ContentSource.IndexOf(StringDecoder.Decode("`u"))>-1||
						ContentSource.IndexOf(StringDecoder.Decode("\u0006\u0006"))>-1)
					{
						reader = new StreamReader(ContentSource);
					}
					else
					{
						reader = new StreamReader(Page.MapPath(StringDecoder.Decode("u")) + ContentSource);
					}
				}
				else
				{
					reader = new StreamReader(Page.MapPath(ContentSource));
				}

				Page.Trace.Write(StringDecoder.Decode("954.?4."), string.Format(StringDecoder.Decode("ITU6Lz8pICk6LzU6Jzo0JhY6KD8wNzI5Mj8wJhc0NigoJjg2PCgsPjgpCTg2PCY="), GetType().Name, ID));

				content = ProcessExternalContent(reader.ReadToEnd());

				Page.Trace.Write(StringDecoder.Decode("954.?4."), string.Format(StringDecoder.Decode("ITU6Lz8pICk6Jgo0JhY6KD8wNzI5Mj8wJhc0NigoJjg2PCgsPjgpCTg2PCY="), GetType().Name, ID));

				// Cache content...
				Page.Cache.Insert(
					cid,
					content,
					GetCacheDependency(),
					Cache.NoAbsoluteExpiration,
					TimeSpan.FromSeconds(ExternalCacheTimeout));

				// Cache parsed title...
				if (ParseExternalTitle)
				{
					Page.Cache.Insert(
						cid + StringDecoder.Decode("\u000E3.6?"),
						PageContext.Context.Title,
						new CacheDependency(null, new string[] { cid }),
						Cache.NoAbsoluteExpiration,
						TimeSpan.FromSeconds(ExternalCacheTimeout));

					Page.Cache.Insert(
						cid + StringDecoder.Decode("\t/8\u000E3.6?"),
						PageContext.Context.SubTitle,
						new CacheDependency(null, new string[] { cid }),
						Cache.NoAbsoluteExpiration,
						TimeSpan.FromSeconds(ExternalCacheTimeout));
				}

				Page.Trace.Write(StringDecoder.Decode("954.?4."), string.Format(StringDecoder.Decode("JDY6MC80LzopCg=="), GetType().Name, ID));

				return content;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
		} 

		#endregion

		#region ProcessExternalContent

		/// <summary>
		/// Does post-processing of external content to extract body block and title if chosen option.
		/// </summary>
		protected virtual string ProcessExternalContent(string content)
		{
			string lower = content.ToLower();

			int first = lower.IndexOf(StringDecoder.Decode("f85>#"));
			int last = -1;

			// If body tag is non-existant, just return the text.
			if (first==-1)
			{
				return content;
			}

			// Grab entire body block.
			first = content.IndexOf('>', first);
			last = lower.LastIndexOf(StringDecoder.Decode("fu85>#d"));

			string body = content.Substring(first + 1, (last == -1 ? content.Length : last) - first - 1);

			// While we are here get the title.
			if (ParseExternalTitle)
			{
				first = lower.IndexOf(StringDecoder.Decode("f.3.6?d"));

				if (first != -1)
				{
					last = lower.IndexOf(StringDecoder.Decode("fu.3.6?d"));
					string title = content.Substring(first + 7, (last == -1 ? content.Length : last) - first - 7);

					first = title.IndexOf(StringDecoder.Decode("zwz"));

					PageContext.Context.Title = (first == -1 ? title : title.Substring(0, first));
					PageContext.Context.SubTitle = (first == -1 ? StringDecoder.Decode("") : title.Substring(first + 3));
				}
			}

			return body;
		}

		#endregion

		#region GetMissingHtml

		/// <summary>
		/// Creates HTML for the skin control when it is not found.
		/// </summary>
		protected virtual string GetMissingHtml()
		{
			return string.Format(StringDecoder.Decode("PGIKICAgPGZvbnQgY29sb3I9cmVkPgogICAgICA8ezB9fSBvZiB0eXBlIHsxfSBjb3VsZCBub3QgYmUgcmVzb2x2ZWQgKGNoZWNrIHNraW4gZGVmaW5pdGlvbikuCiAgICA8L2ZvbnQ+CiAgPC9iPgogIDxiciAvPg=="),
				ID,
				GetType().FullName);
		}

		#endregion

		#region Template Source Directory

		/// <summary>
		/// Sets the template source directory to the specified value.
		/// </summary>
		/// <param name="directory">The template source directory.</param>
		protected internal virtual void SetTemplateSourceDirectory(string directory)
		{
			templateDirectory = directory;
		}

		#endregion
	}

	/// <summary>
	/// A collection of content objects.
	/// </summary>
	public class ContentCollection : CollectionBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ContentCollection"/> class.
		/// </summary>
		public ContentCollection()
		{
		}

		#endregion

		#region Add

		/// <summary>
		/// Adds a new <see cref="Content"/> object to the collection.
		/// </summary>
		/// <param name="content">The content object to add.</param>
		public void Add(Content content)
		{
			List.Add(content);
		}

		#endregion

		#region Remove

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="content">The content object to remove.</param>
		public void Remove(Content content)
		{
			List.Remove(content);
		}

		#endregion

		#region Item

		/// <summary>
		/// Gets or sets an item in the collection.
		/// </summary>
		public Content this[int index]
		{
			get
			{
				return List[index] as Content;
			}

			set
			{
				List[index] = value;
			}
		}

		#endregion
	}
}
