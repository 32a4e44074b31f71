using System;
using System.IO;
using System.Net;
using AspNetHost;

namespace Elrora.Tests
{
	/// <summary>
	/// One ASP.NET host stand-in for the whole test run, on a free port of 127.0.0.1. It serves each
	/// folder of stubs/VendorSites as the site of that host name, and web requests of this process go
	/// to it as their proxy, as http_proxy sends them in a run.
	/// </summary>
	internal static class TestHost
	{
		private static HttpHost _host;

		public static string RepoRoot
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(dir, "Elrora.slnx")))
					dir = Path.GetDirectoryName(dir.TrimEnd('/'));
				return dir;
			}
		}

		public static HttpHost Host
		{
			get
			{
				lock (typeof(TestHost))
				{
					if (_host == null)
					{
						_host = new HttpHost(0);
						string sites = Path.Combine(RepoRoot, "stubs", "VendorSites");
						if (Directory.Exists(sites))
							foreach (string site in Directory.GetDirectories(sites))
								_host.AddSite(Path.GetFileName(site), site);
						_host.Start();
						WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _host.Port + "/");
					}
					return _host;
				}
			}
		}

		/// <summary>Serves the folder at the virtual path and returns the application's URL.</summary>
		public static string Serve(string virtualPath, string folder)
		{
			Host.AddApplication(virtualPath, folder);
			return "http://127.0.0.1:" + Host.Port + virtualPath.TrimEnd('/') + "/";
		}
	}
}
