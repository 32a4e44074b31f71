/*
 * Path helpers. They provide a scratch folder from configuration or a default, normalise a path to
 * one separator style with a trailing separator, and resolve relative paths against the folder of
 * the configuration file.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mail;
using System.Web.UI;
using Elrora;
using Elrora.Licensing;

namespace Elrora
{
	public class FileUtility
	{
		protected FileUtility(){}
		
		public static string ScratchFolder
		{
			get
			{
				string folder = Elrora.Configuration.ConfigSettings.GetSetting("ScratchFolder", "", "Elrora/Common");
				// An empty setting means the default: the web root mapped through the server in a
				// web application, otherwise the current directory.
				if( folder == "" )
				{
					if( GlobalSettings.IsWebApplication )
					{
						folder = Elrora.Web.WebUtility.Server.MapPath("/");
					}
					else
					{
						folder = ".\\"; 
					}
				}
				return AssureIsPath(folder);
			}
		}

		public static string AssureIsPath(string path)
		{
			return AssureIsPath(path, false);
		}

		/// <summary>
		/// Returns null for null or blank input. Otherwise it unifies separators, drops one
		/// "name\..\" step per match, collapses doubled separators and appends a trailing
		/// separator. For example, "C:/data/logs/../x" becomes "C:\data\x\", or "C:/data/x/" when
		/// altPathSeparator is true. A leading doubled separator, as in a share path, stays.
		/// </summary>
		public static string AssureIsPath(string path, bool altPathSeparator)
		{
			if( path == null || path.Trim() == "" )
			{
				return null;
			}

			char pathSeparator = altPathSeparator ? '/' : '\\';
			char altSeparator = altPathSeparator ? '\\' : '/';
			
			System.Text.RegularExpressions.Regex dotdot = altPathSeparator ? new System.Text.RegularExpressions.Regex(@"((/)?[^/]+/\.\./)|((?<=.)/(/))", System.Text.RegularExpressions.RegexOptions.IgnoreCase) : new System.Text.RegularExpressions.Regex(@"((\\)?[^\\]+\\\.\.\\)|((?<=.)\\(\\))", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			path = path.Replace(altSeparator, pathSeparator);
			path = dotdot.Replace(path, "$2$4");
			if( path.Length == 0 )
			{
				path = ".";
			}
			
			if( path[path.Length-1] != pathSeparator)
			{
				path += pathSeparator;
			}

			return path;
		}

		public static string ResolvePath(string path)
		{
			// The path is combined with the folder that holds the app domain's configuration file;
			// Path.Combine returns an absolute path unchanged.
			return Path.Combine(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile), path);
		}
	}
}
