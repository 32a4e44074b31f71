/*
 * Application-wide settings read from configuration, plus a one-time check for the ASP.NET
 * runtime. The static constructor checks that the runtime's ISAPI library exists in the framework
 * folder, can be loaded and released, and that the ASP.NET cache accepts an entry. Only when all
 * of these succeed is IsIISAvailable true, and IsWebApplication also needs a current HTTP context.
 * Each settings property reads configuration again on every access.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Caching;
using System.Web.Mail;
using System.Web.UI;
using Elrora;
using Elrora.Licensing;

namespace Elrora
{
	public class GlobalSettings
	{
		protected GlobalSettings(){}
		
		static GlobalSettings()
		{
			bool available = false;
			try
			{
				string file = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory() + "aspnet_isapi.dll";
				if( File.Exists(file) )
				{
					IntPtr module = LoadLibraryExW(file, IntPtr.Zero, 0x00000002);
					if( module == IntPtr.Zero )
					{
						module = LoadLibraryExW(file, IntPtr.Zero, 0x00000002);
					}
					if( module != IntPtr.Zero )
					{
						if( FreeLibrary(module) != 0 )
						{
							//PInvoke works
							//Test that the ASP.NET ISAPI handler is loaded
							HttpRuntime.Cache.Insert("--ELRORA-DUMMY--", 
								true, new CacheDependency(new string[]{AppDomain.CurrentDomain.SetupInformation.ConfigurationFile.Replace('/', '\\')}),
								DateTime.Now.AddSeconds(5), TimeSpan.Zero);
							available = true;
						}
					}
				}
			}
			catch{}
			finally
			{
				// Assigned in finally so that the flag ends up false after any failure.
				_isIISAvailable = available;
			}
		}
		#region External Windows Functions
		[DllImport("kernel32.dll", SetLastError = true, CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern IntPtr LoadLibraryExW(string filename, IntPtr hFile, uint flags);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern int FreeLibrary(IntPtr hModule);
		#endregion
		private static bool _isIISAvailable = false;
		public static string CachePrefix
		{
			get
			{
				// Falls back to a fixed prefix when the setting is absent.
				return Elrora.Configuration.ConfigSettings.GetSetting("CachePrefix", "Elrora.", "Elrora/Common");
			}
		}

		public static string ConnectionString
		{
			get
			{
				// Unlike the other settings, this one has no default.
				return Elrora.Configuration.ConfigSettings.GetMandatorySetting("ConnectionString", "Elrora/Common");
			}
		}

		public static string SmtpServer
		{
			get
			{
				// Defaults to the server currently set on SmtpMail.
				return Elrora.Configuration.ConfigSettings.GetSetting("SmtpServer", SmtpMail.SmtpServer, "Elrora/Common");
			}
		}

		public static string ApplicationName
		{
			get
			{
				// Order of choice: the configured name, then the entry assembly's name, then the
				// name of the assembly calling this getter, then fixed text.
				string name = Elrora.Configuration.ConfigSettings.GetSetting("ApplicationName", "", "Elrora/Common").Trim();
				if( name != null && name != "" )
				{
					return name;
				}
				else if( Assembly.GetEntryAssembly() != null )
				{
					return Assembly.GetEntryAssembly().GetName().Name;
				}
				else if( Assembly.GetCallingAssembly() != null )
				{
					return Assembly.GetCallingAssembly().GetName().Name;
				}
				return "Unknown Application";
			}
		}
		public static bool IsWebApplication
		{
			get
			{
				// Needs both a successful runtime check and a current request, so code running
				// outside any request gets false.
				if( !IsIISAvailable )
				{
					return false;
				}
				return HttpContext.Current != null;
			}
		}

		public static bool IsIISAvailable
		{
			get
			{
				return _isIISAvailable;
			}
		}
	}
}
