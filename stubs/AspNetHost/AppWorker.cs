/*
 * Stand-in for IIS, part of AspNetHost: the worker that runs inside each application's AppDomain
 * and hands the requests HttpHost reads to ASP.NET (see HttpHost.cs).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AspNetHost
{
	[Serializable]
	public class RequestData
	{
		public string Method;
		public string Protocol;
		/// <summary>The host name of a request in proxy form, else null.</summary>
		public string HostName;
		public string Path;
		public string Query;
		public string[][] Headers;
		public byte[] Body;
		public string RemoteAddress;
		public int LocalPort;
	}

	[Serializable]
	public class ResponseData
	{
		public int Status = 200;
		public string StatusDescription = "OK";
		public List<string[]> Headers = new List<string[]>();
		public byte[] Body;
	}

	/// <summary>Runs in the application's AppDomain and hands requests to ASP.NET.</summary>
	public class AppWorker : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public ResponseData Process(RequestData request)
		{
			Worker worker = new Worker(request);
			HttpRuntime.ProcessRequest(worker);
			worker.Done.WaitOne();
			worker.Response.Body = worker.Output.ToArray();
			return worker.Response;
		}

		private class Worker : SimpleWorkerRequest
		{
			private readonly RequestData _request;
			public readonly ResponseData Response = new ResponseData();
			public readonly MemoryStream Output = new MemoryStream();
			public readonly ManualResetEvent Done = new ManualResetEvent(false);

			public Worker(RequestData request)
				: base(PageOf(request.Path), request.Query, new StringWriter())
			{
				_request = request;
			}

			private static string PageOf(string path)
			{
				string app = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/');
				return path.Length > app.Length ? path.Substring(app.Length + 1) : "";
			}

			// SimpleWorkerRequest takes the first segment of the page for the file, so the paths are
			// given here, for pages in subfolders too: the path info follows the first segment that
			// names a file ("dir/page.aspx/more" gives "/more").
			public override string GetUriPath() { return _request.Path; }
			public override string GetFilePath() { return _request.Path.Substring(0, _request.Path.Length - GetPathInfo().Length); }
			public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, PageOf(GetFilePath())); }

			public override string GetPathInfo()
			{
				string page = PageOf(_request.Path);
				for (int i = page.IndexOf('/'); i > -1; i = page.IndexOf('/', i + 1))
					if (File.Exists(Path.Combine(HttpRuntime.AppDomainAppPath, page.Substring(0, i))))
						return page.Substring(i);
				return "";
			}

			public override string GetHttpVerbName() { return _request.Method; }
			public override string GetHttpVersion() { return _request.Protocol; }
			public override string GetRawUrl() { return _request.Query.Length == 0 ? _request.Path : _request.Path + "?" + _request.Query; }
			public override string GetRemoteAddress() { return _request.RemoteAddress; }
			/// <summary>
			/// Fixed here, whereas IIS reports the address the request came in on. HttpHost listens
			/// only on loopback.
			/// </summary>
			public override string GetLocalAddress() { return "127.0.0.1"; }
			public override int GetLocalPort() { return _request.LocalPort; }

			private string Header(string name)
			{
				foreach (string[] header in _request.Headers)
					if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase))
						return header[1];
				return null;
			}

			public override string GetKnownRequestHeader(int index)
			{
				return Header(GetKnownRequestHeaderName(index));
			}

			public override string GetUnknownRequestHeader(string name)
			{
				return Header(name);
			}

			public override string[][] GetUnknownRequestHeaders()
			{
				List<string[]> unknown = new List<string[]>();
				foreach (string[] header in _request.Headers)
					if (GetKnownRequestHeaderIndex(header[0]) < 0)
						unknown.Add(header);
				return unknown.ToArray();
			}

			public override byte[] GetPreloadedEntityBody() { return _request.Body; }
			public override int GetPreloadedEntityBodyLength() { return _request.Body.Length; }
			public override int GetTotalEntityBodyLength() { return _request.Body.Length; }
			public override bool IsEntireEntityBodyIsPreloaded() { return true; }
			/// <summary>
			/// Reads nothing, because every body arrives preloaded. IIS reads any part of a body
			/// that was not preloaded.
			/// </summary>
			public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

			public override void SendStatus(int statusCode, string statusDescription)
			{
				Response.Status = statusCode;
				Response.StatusDescription = statusDescription;
			}

			public override void SendKnownResponseHeader(int index, string value)
			{
				Response.Headers.Add(new string[] { GetKnownResponseHeaderName(index), value });
			}

			public override void SendUnknownResponseHeader(string name, string value)
			{
				Response.Headers.Add(new string[] { name, value });
			}

			public override void SendResponseFromMemory(byte[] data, int length)
			{
				Output.Write(data, 0, length);
			}

			public override void SendResponseFromFile(string filename, long offset, long length)
			{
				using (FileStream file = File.OpenRead(filename))
				{
					file.Seek(offset, SeekOrigin.Begin);
					byte[] data = new byte[length];
					int read = file.Read(data, 0, data.Length);
					Output.Write(data, 0, read);
				}
			}

			public override void SendResponseFromFile(IntPtr handle, long offset, long length)
			{
				// Throws here, whereas IIS sends the file behind the handle.
				throw new NotSupportedException();
			}

			/// <summary>
			/// Empty: the output stays in memory until EndOfRequest, whereas IIS sends the response
			/// on each flush.
			/// </summary>
			public override void FlushResponse(bool finalFlush)
			{
			}

			public override void EndOfRequest()
			{
				Done.Set();
			}
		}
	}
}
