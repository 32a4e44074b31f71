/*
 * Stand-in for IIS, part of AspNetHost: the command line that starts HttpHost with the
 * applications and sites to serve (see HttpHost.cs).
 */
using System;
using System.Threading;

namespace AspNetHost
{
	/// <summary>
	/// AspNetHost.exe --port N [--app /vpath=folder]... [--site hostname=folder]...
	/// Serves until the process is stopped.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			HttpHost host = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1]);
					continue;
				}
				if (host == null)
					host = new HttpHost(port);
				string[] pair = args[i + 1].Split(new char[] { '=' }, 2);
				if (args[i] == "--app")
					host.AddApplication(pair[0], pair[1]);
				else if (args[i] == "--site")
					host.AddSite(pair[0], pair[1]);
			}
			if (host == null)
			{
				Console.Error.WriteLine("usage: AspNetHost.exe --port N [--app /vpath=folder]... [--site hostname=folder]...");
				return 1;
			}
			host.Start();
			Console.WriteLine("Serving on http://127.0.0.1:{0}/", host.Port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
