namespace Elrora.Web.UI
{
	using System.Xml;
	using System.IO;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Web;
	using System.Web.UI;
    using System.Web.UI.WebControls;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using Elrora;
	using Elrora.Web;

	#region Classes -------------------------
	#region PageContext
	/// <summary>
	/// A component for storing context information about the page using
	/// the page context.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(PageContext), "Design.PageContext.bmp")]
	public class PageContext : System.ComponentModel.Component
	{
		HttpContext _httpContext = null;
		string _title = "";
		string _titleSuffix = "";
		string _subTitle = "";
		string _path = null;
		int _timeOffset = 0;
		ArrayList _pathProviders = new ArrayList();
		NameValueCollection _properties = new NameValueCollection();
		NameValueCollection _headContents = new NameValueCollection();
		string _keywords = null;
		string _description = null;

		/// <summary>
		/// Constructor uses the current HttpContext.
		/// </summary>
		public PageContext()
		{
			_httpContext = HttpContext.Current;
			InitContext();
		}

		/// <summary>
		/// The constructor takes the HttpContext that is passed.
		/// </summary>
		/// <param name="context">The HttpContext of the page.</param>
		protected PageContext(HttpContext context)
		{
			_httpContext = context;
			InitContext();
		}

		/// <summary>
		/// Gets the PageContext of the current HttpContext. Returns
		/// a new PageContext of there is no current HttpContext.
		/// </summary>
		public static PageContext Context
		{
			get
			{
				PageContext context = null;
				if (HttpContext.Current != null)
				{
					context = (PageContext)HttpContext.Current.Items["PageContext"];
				}
				if (context == null)
				{
					context = new PageContext();
				}
				return context;
			}
			set 
			{
				if (HttpContext.Current != null)
				{
					HttpContext.Current.Items["PageContext"] = value;
				}
			}
		}

		/// <summary>
		/// Gets a value that indicates if the context was created.
		/// </summary>
		public static bool ContextCreated
		{
			get 
			{
				if (HttpContext.Current != null && HttpContext.Current.Items["PageContext"] != null)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Gets the title of the page as stored in the pagecontext
		/// for the HttpConext.
		/// </summary>
		[DefaultValue("")]
        [Category("Appearance")]
		[Bindable(true)]
		[Description("The title of the page.")]
		public virtual string Title
		{
			get { return _title; }
			set 
			{
				if (value == null) value = "";
				_title = value;
			}
		}

		/// <summary>
		/// Gets the subtitle of the page as passed to the page context of the
		/// HttpConext.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Bindable(true)]
		[Description("The title of the page.")]
		public virtual string SubTitle
		{
			get { return _subTitle; }
			set 
			{
				_subTitle = value; 
			}
		}


		/// <summary>
		/// The TitleSuffix is usually static depending on the application. Use it
		/// as the application name in normal cases.
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[Bindable(true)]
		[Description("Text to appear after the title separated by a hyphen. This is usually the application name.")]
		public virtual string TitleSuffix
		{
			get { return _titleSuffix; }
			set 
			{
				_titleSuffix = value;
			}
		}
		
		/// <summary>
		/// The time offset, in minutes, from the server to the
		/// client. This can be used to construct client aware
		/// date/time values for the page and components.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public virtual int TimeOffset
		{
			get { return _timeOffset; }
			set { _timeOffset = value; }
		}

		/// <summary>
		/// The logical path of the current page.
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		public virtual string Path
		{
			get 
			{
				if (_path == null) 
					_path = CompileLogicalPath(); 
				return _path; 
			}
		}

		/// <summary>
		/// The properties of the PageContext for components to use.
		/// </summary>
		[Browsable(false)]
		public NameValueCollection Properties
		{ 
			get { return _properties; }
		}

		/// <summary>
		/// The head contents of the page context.
		/// </summary>
		[Browsable(false)]
		public NameValueCollection HeadContents
		{
			get { return _headContents; }
		}

		/// <summary>
		/// The keywords of the page.
		/// </summary>
		[Description("Comma separated list of keywords for the page.")]
		public string Keywords
		{
			get { return _keywords; }
			set { _keywords = value; }
		}

		/// <summary>
		/// The description of the page.
		/// </summary>
		[Description("The description of the page.")]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// The HttpContext passed to the constructor.
		/// </summary>
		protected HttpContext HttpContext { get { return _httpContext; } }

		/// <summary>
		/// The request of the HttpContext.
		/// </summary>
		protected HttpRequest Request { get { return HttpContext.Request; } }

		/// <summary>
		/// The session of the HttpContext.
		/// </summary>
		protected System.Web.SessionState.HttpSessionState Session { get { return HttpContext.Session; } }

		/// <summary>
		/// The response of the HttpContext.
		/// </summary>
		protected HttpResponse Response { get { return HttpContext.Response; } }

		/// <summary>
		/// The server utility of the HttpContext.
		/// </summary>
		protected HttpServerUtility Server { get { return HttpContext.Server; } }

		/// <summary>
		/// The application state of the HttpContext.
		/// </summary>
		protected HttpApplicationState Application { get { return HttpContext.Application; } }

		/// <summary>
		/// The cache of the HttpContext.
		/// </summary>
		protected System.Web.Caching.Cache Cache { get { return HttpContext.Cache; } }

		/// <summary>
		/// The browser capabilities of the HttpContext.
		/// </summary>
		protected HttpBrowserCapabilities Browser { get { return HttpContext.Request.Browser; } }

		/// <summary>
		/// Gets the PageContext from the HttpContext. If there is no
		/// PageContext for the HttpContext a new PageContext is created.
		/// </summary>
		/// <param name="context">The HttpContext of the page.</param>
		/// <returns>The PageContext object.</returns>
		public static PageContext FromHttpContext(HttpContext context)
		{
			if (context != null && context.Items["PageContext"] != null)
			{
				return context.Items["PageContext"] as PageContext;
			}
			return new PageContext(context);
		}

		/// <summary>
		/// Adds the PageContext to the HttpContext.Items collection. Initializes
		/// the TitleSuffix and Title to the defaults.
		/// </summary>
		protected virtual void InitContext()
		{
			if (HttpContext != null)
			{
				_titleSuffix = Elrora.Configuration.ConfigSettings.GetSetting("TitleSuffix", GlobalSettings.ApplicationName, "Elrora/Web");
				_title = System.IO.Path.GetFileNameWithoutExtension(HttpContext.Request.Path);
				HttpContext.Items["PageContext"] = this;
			}
		}

		/// <summary>
		/// Registers a path provider for the HttpContext.
		/// </summary>
		/// <param name="provider">The provider to register.</param>
		public void RegisterPathProvider(ILogicalPathProvider provider)
		{
			_pathProviders.Add(provider);
			_path = null;
		}

		/// <summary>
		/// Builds the logical path from the registered providers into
		/// an XML string.
		/// </summary>
		/// <returns>The logical path as XML.</returns>
		private string CompileLogicalPath()
		{
			if (HttpContext != null)
			{
				StringWriter writer = new StringWriter();
				XmlTextWriter environmentwriter = new XmlTextWriter(writer);
				environmentwriter.WriteStartElement("Path");

				if (_pathProviders.Count == 0) 
				{
					DefaultLogicalPathProvider defaultLogicalPathProvider = new DefaultLogicalPathProvider();
					defaultLogicalPathProvider.AppendLogicalPath(environmentwriter);
				}
				else
				{
					foreach (ILogicalPathProvider provider in _pathProviders)
					{
						provider.AppendLogicalPath(environmentwriter);
					}
				}
				environmentwriter.WriteEndElement();
				return writer.ToString();
			}
			return "<Path />";
		}
	
	}
	#endregion
	#endregion
}
