/*
 * Stand-in for IIS (Debian's xsp4 does not start on this Mono): a small HTTP/1.0 server on
 * 127.0.0.1 that hands each request to an ASP.NET application running in its own AppDomain.
 * It reads GET and POST requests with a Content-Length body and closes the connection after each
 * answer. A request in proxy form (an absolute URL, as sent to an http_proxy) is served by the
 * application registered for that URL's host name; any other request by the application whose
 * virtual path the URL starts with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Hosting;

namespace AspNetHost
{
	public class HttpHost
	{
		private readonly TcpListener _listener;
		private readonly List<KeyValuePair<string, AppWorker>> _apps = new List<KeyValuePair<string, AppWorker>>();
		private readonly Dictionary<string, AppWorker> _sites = new Dictionary<string, AppWorker>(StringComparer.OrdinalIgnoreCase);
		private Thread _thread;

		public HttpHost(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
		}

		public int Port
		{
			get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
		}

		/// <summary>Serves the folder as the application at the virtual path (such as "/" or "/App").</summary>
		public void AddApplication(string virtualPath, string folder)
		{
			_apps.Add(new KeyValuePair<string, AppWorker>(virtualPath.TrimEnd('/') + "/", CreateWorker(virtualPath, folder)));
			_apps.Sort((a, b) => b.Key.Length.CompareTo(a.Key.Length));
		}

		/// <summary>Serves the folder as the root application of the host name, for proxy requests.</summary>
		public void AddSite(string hostName, string folder)
		{
			_sites[hostName] = CreateWorker("/", folder);
		}

		private static AppWorker CreateWorker(string virtualPath, string folder)
		{
			// ASP.NET loads the worker's assembly from the application's bin folder.
			string full = Path.GetFullPath(folder);
			string bin = Path.Combine(full, "bin");
			Directory.CreateDirectory(bin);
			string self = typeof(AppWorker).Assembly.Location;
			string copy = Path.Combine(bin, Path.GetFileName(self));
			if (!File.Exists(copy) || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(self))
				File.Copy(self, copy, true);
			return (AppWorker)ApplicationHost.CreateApplicationHost(typeof(AppWorker), virtualPath, full);
		}

		public void Start()
		{
			_listener.Start();
			_thread = new Thread(Listen);
			_thread.IsBackground = true;
			_thread.Start();
		}

		public void Stop()
		{
			_listener.Stop();
		}

		private void Listen()
		{
			while (true)
			{
				TcpClient client;
				try { client = _listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					RequestData request = ReadRequest(stream);
					if (request == null)
						return;
					request.RemoteAddress = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
					request.LocalPort = Port;
					AppWorker worker = FindWorker(request);
					ResponseData response = worker == null ? NotFound() : worker.Process(request);
					WriteResponse(stream, response);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
			}
		}

		private AppWorker FindWorker(RequestData request)
		{
			AppWorker site;
			if (request.HostName != null && _sites.TryGetValue(request.HostName, out site))
				return site;
			foreach (KeyValuePair<string, AppWorker> app in _apps)
				if ((request.Path + "/").StartsWith(app.Key, StringComparison.OrdinalIgnoreCase))
					return app.Value;
			return null;
		}

		private static ResponseData NotFound()
		{
			ResponseData response = new ResponseData();
			response.Status = 404;
			response.StatusDescription = "Not Found";
			response.Body = new byte[0];
			return response;
		}

		private static string ReadLine(Stream stream)
		{
			StringBuilder line = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) != -1 && b != '\n')
				if (b != '\r')
					line.Append((char)b);
			return b == -1 && line.Length == 0 ? null : line.ToString();
		}

		private static RequestData ReadRequest(Stream stream)
		{
			string first = ReadLine(stream);
			if (string.IsNullOrEmpty(first))
				return null;
			string[] parts = first.Split(' ');
			RequestData request = new RequestData();
			request.Method = parts[0];
			request.Protocol = parts.Length > 2 ? parts[2] : "HTTP/1.0";
			string target = parts[1];
			if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
			{
				Uri uri = new Uri(target);
				request.HostName = uri.Host;
				target = uri.PathAndQuery;
			}
			int q = target.IndexOf('?');
			request.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
			request.Query = q < 0 ? "" : target.Substring(q + 1);

			List<string[]> headers = new List<string[]>();
			int length = 0;
			string line;
			while (!string.IsNullOrEmpty(line = ReadLine(stream)))
			{
				int colon = line.IndexOf(':');
				if (colon < 0)
					continue;
				string name = line.Substring(0, colon).Trim();
				string value = line.Substring(colon + 1).Trim();
				headers.Add(new string[] { name, value });
				if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
					length = int.Parse(value);
			}
			request.Headers = headers.ToArray();

			byte[] body = new byte[length];
			int read = 0;
			while (read < length)
			{
				int n = stream.Read(body, read, length - read);
				if (n <= 0)
					break;
				read += n;
			}
			request.Body = body;
			return request;
		}

		private static void WriteResponse(Stream stream, ResponseData response)
		{
			StringBuilder head = new StringBuilder();
			head.AppendFormat("HTTP/1.0 {0} {1}\r\n", response.Status, response.StatusDescription);
			foreach (string[] header in response.Headers)
			{
				if (!string.Equals(header[0], "Content-Length", StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(header[0], "Connection", StringComparison.OrdinalIgnoreCase))
					head.AppendFormat("{0}: {1}\r\n", header[0], header[1]);
			}
			head.AppendFormat("Content-Length: {0}\r\nConnection: close\r\n\r\n", response.Body.Length);
			byte[] bytes = Encoding.ASCII.GetBytes(head.ToString());
			stream.Write(bytes, 0, bytes.Length);
			stream.Write(response.Body, 0, response.Body.Length);
			stream.Flush();
		}
	}
}
