namespace Elrora.Web.UI
{
	using System;
	using System.Web;
	using System.Web.UI;
	using Microsoft.Win32;
	using System.ComponentModel;

	#region Classes ------------------------------

	#region DownloadPage
	/// <summary>
	/// A class that inherits from Page to only display an HTML download.
	/// </summary>
	/// <remarks>
	/// You can specify the downloads folders in the config file with the keys
	/// DownloadFolder and ProtectedDownloadFolder.
	/// If you are going to download from a folder outside of your application
	/// top directory be sure to configure IIS to protect the internet user for accessing
	/// the folder.
	/// </remarks>
	/// <example>This is a simple sample to download a file.
	/// <code>
	/// using Elrora.Web.UI;
	/// public class Download : DownloadPage
	/// {
	/// }
	/// </code>
	/// </example>
	public class DownloadPage : System.Web.UI.Page 
	{
		/// <summary>
		/// Fires immediately before the file is sent to the browser.
		/// </summary>
		[Description("Fired before the file is sent to the browser.")]
		public event EventHandler Download;

		/// <summary>
		/// Raised when Download event fires.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDownload(EventArgs e) 
		{
			if (Download != null)
				Download(this, e);
		}

		/// <summary>
		/// Creates an instance of the DownloadPage.
		/// </summary>
		public DownloadPage()
		{
			DownloadAllowed = true;
			IsProtected = false;
		}

		/// <summary>
		/// The complete, physical path of the file to download, if any.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string File
		{
			get
			{
				string file = Context.Items["File"] as string;
				if (file == null && (Site == null || !Site.DesignMode))
				{
					string folder = IsProtected ? ProtectedDownloadFolder : DownloadFolder;
					file = folder + (Request.PathInfo == "" ? WebUtility.GetQueryOrForm("file", "") : Request.PathInfo.Substring(1));
					// A name that leads out of the download folder names no file in it.
					if (!System.IO.Path.GetFullPath(file).StartsWith(System.IO.Path.GetFullPath(folder), StringComparison.Ordinal))
						file = "";
					Context.Items["File"] = file;
				}
				return file;
			}
		}

		/// <summary>
		/// The name of the file name to download to the user.
		/// This is automatically set by looking at the physical file to
		/// download.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FileName 
		{
			get { return System.IO.Path.GetFileName(File); }
		}
	
		/// <summary>
		/// Default download path. This is drawn from the
		/// web.config file and has a key of DownloadFolder.
		/// </summary>
		public static string DefaultDownloadFolder
		{
			get
			{
				string path = Elrora.Configuration.ConfigSettings.GetSetting("DownloadFolder", null, "Elrora/Common");
                path = FileUtility.ResolvePath(path);
				return (path == null ? null : FileUtility.AssureIsPath(path));
			}
		}

		/// <summary>
		/// Default download path for protected files.
		/// </summary>
		public static string DefaultProtectedDownloadFolder
		{
			get
			{
				string path = Elrora.Configuration.ConfigSettings.GetSetting("ProtectedDownloadFolder", null, "Elrora/Common");
                path = FileUtility.ResolvePath(path);
				return (path == null ? null : FileUtility.AssureIsPath(path));
			}
		}

		/// <summary>
		/// Complete or relative path to the unprotected download folder.
		/// </summary>
		public string DownloadFolder
		{
			get
			{
				return (ViewState["DownloadFolder"] == null) ? DefaultDownloadFolder : ViewState["DownloadFolder"] as string;
			}
			set
			{
				ViewState["DownloadFolder"] = value;
			}
		}

		/// <summary>
		/// Complete or relative path to the protected download folder.
		/// </summary>
		public string ProtectedDownloadFolder
		{
			get
			{
				return (ViewState["ProtectedDownloadFolder"] == null) ? DefaultProtectedDownloadFolder : ViewState["ProtectedDownloadFolder"] as string;
			}
			set
			{
				ViewState["ProtectedDownloadFolder"] = value;
			}
		}

		/// <summary>
		/// Indicates if the download should proceed. Defaults to true.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates if the download should proceed.")]
		public virtual bool DownloadAllowed
		{
			get { return (bool)ViewState["DownloadAllowed"]; }
			set { ViewState["DownloadAllowed"] = value; }
		}
	
		/// <summary>
		/// Indicates if the file is protected against unauthorized
		/// read access.
		/// </summary>
		/// <remarks>
		/// If the files are protected use the ProtectedDownloadFolder to
		/// specify the folder to which files to be protected are uploaded.
		/// </remarks>
		[Browsable(false)]
		public virtual bool IsProtected
		{
			get { return (bool)ViewState["IsProtected"]; }
			set { ViewState["IsProtected"] = value; }
		}

		/// <summary>
		/// Calls the OnInit method and looks up the file and passes
		/// the file to the Download event handler.
		/// </summary>
		/// <param name="e">The arguments of the event.</param>
		protected override void OnInit(EventArgs e) 
		{
			base.OnInit(e);

			if (Site == null || !Site.DesignMode)
			{
				if ( DownloadAllowed )
				{
					string file = File;
					string outputfile = System.IO.Path.GetFileName(file);
					string ext = System.IO.Path.GetExtension(file);
					string mime = Cache[GlobalSettings.CachePrefix + "Mime" + ext] as string;

					if (outputfile == "" || !System.IO.File.Exists(file))
					{
						throw new ApplicationException("The file '" + outputfile + "' does not exist in the downloads folder.");
					}

					if (mime == null) 
					{
						RegistryKey rk = Registry.ClassesRoot.OpenSubKey(ext);
						if (rk != null) 
						{
							object mimeobj = rk.GetValue("Content Type");
							if (mimeobj != null) 
								mime = mimeobj.ToString();
							else
								mime = "application/octet-stream";
						}
						else
							mime ="application/octet-stream"; 
						Cache[GlobalSettings.CachePrefix + "Mime" + ext] = mime;
					}

					OnDownload(EventArgs.Empty);

					Response.Clear();
					Response.Cache.SetLastModified(System.IO.File.GetLastWriteTime(file));
					Response.AppendHeader("Content-disposition","attachment;filename=\"" + outputfile + "\"");
					Response.ContentType = mime;
					
					Server.ScriptTimeout = 86400; //60 * 60 * 24;
					Response.WriteFile(file);
				}
				else
					throw new ElroraException("You are not allowed to download the file.");
			}
		}
			
	}

	#endregion

	#endregion
}
