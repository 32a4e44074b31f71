using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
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

		/// <summary>Copies a folder tree, leaving out a bin folder the host made.</summary>
		public static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string dir in Directory.GetDirectories(from))
				if (Path.GetFileName(dir) != "bin")
					CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
		}

		public class Answer
		{
			public int Status;
			public WebHeaderCollection Headers;
			public string Body;
		}

		/// <summary>
		/// Requests the URL over a plain socket, as a browser does; a form body makes it a POST.
		/// </summary>
		public static Answer Request(string url, string form = null, string cookie = null)
		{
			Uri uri = new Uri(url);
			using (TcpClient client = new TcpClient(uri.Host, uri.Port))
			using (NetworkStream stream = client.GetStream())
			{
				StringBuilder head = new StringBuilder();
				head.AppendFormat("{0} {1} HTTP/1.0\r\nHost: {2}\r\n", form == null ? "GET" : "POST", uri.PathAndQuery, uri.Authority);
				if (cookie != null)
					head.Append("Cookie: " + cookie + "\r\n");
				if (form != null)
					head.Append("Content-Type: application/x-www-form-urlencoded\r\nContent-Length: " + form.Length + "\r\n");
				byte[] bytes = Encoding.ASCII.GetBytes(head + "\r\n" + form);
				stream.Write(bytes, 0, bytes.Length);

				string text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
				int end = text.IndexOf("\r\n\r\n");
				string[] lines = text.Substring(0, end).Split(new string[] { "\r\n" }, StringSplitOptions.None);
				Answer answer = new Answer { Status = int.Parse(lines[0].Split(' ')[1]), Headers = new WebHeaderCollection(), Body = text.Substring(end + 4) };
				for (int i = 1; i < lines.Length; i++)
					answer.Headers.Add(lines[i]);
				return answer;
			}
		}
	}
}
