/*
 * Hooks into the ASP.NET request pipeline for every request of the application. After each handler
 * runs, it can append dumps of request state and cache to the response, each switched on by its
 * own boolean setting that is read per request. Custom output-cache variation is handed to the
 * shared web utility. On an unhandled error it writes an HTML report, named with a fresh GUID,
 * into the log folder. It records that name in session and request items so later code can point
 * to the report, and it logs a one-line summary.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Caching;
using Elrora.Licensing;

namespace Elrora.Web
{
	public class ElroraHttpApplication : System.Web.HttpApplication
	{
		public ElroraHttpApplication() 
		{
			// Handlers are attached per instance because ASP.NET may create several application
			// objects, and each one needs its own subscriptions.
			PostRequestHandlerExecute += new EventHandler(OnPostRequestHandlerExecute);
			Error += new EventHandler(OnError);
		}
		
		public void OnPostRequestHandlerExecute(object sender, EventArgs e)
		{
			// Both settings default to false, so dumps are written into the page only when they
			// are configured.
			if( Elrora.Configuration.ConfigSettings.GetSetting("DumpPage", false, "Elrora/Web") )
			{
				Response.Write(WebUtility.DumpState());
			}
			
			if( Elrora.Configuration.ConfigSettings.GetSetting("DumpCache", false, "Elrora/Web") )
			{
				Response.Write(WebUtility.DumpCache());
			}
		}
		
		public override string GetVaryByCustomString(HttpContext context, string arg) 
		{
			return WebUtility.GetVaryByCustomString(context, arg);
		}
		
		public void OnError(object sender, EventArgs e) 
		{
			Exception ex = Server.GetLastError();
			string log = String.Format("Error-{0}.html", Guid.NewGuid().ToString());
			StringBuilder builder = new StringBuilder();
			
			try
			{
				try
				{
					// Session state may not be available at the point the error is raised, so the
					// write is guarded; the request's Items collection carries the same name
					// either way.
					Session["Last-Error-Log"] = log;
				}
				catch{}
				
				Context.Items["Last-Error-Log"] = log;
							
				string url = null;
				string msg = null;

				if ( Request != null && Request.Path != null )
				{
					url = Request.Path;
				}
				// The log summary prefers the inner exception's message; the HTML report still
				// holds the whole chain through ex.ToString().
				if ( ex.InnerException != null )
				{
					msg = ex.InnerException.Message;
				}
				else
				{
					msg = ex.Message;
				}
				Log.Write("Exception Occurred on Page {0}\n\t{1}\n\tDetails in: {2}", url, msg, log);
				
				builder.Append("<html><body>");
				builder.AppendFormat("\n<p><b>Exception Details:</b><pre>\n{0}</pre></p>", ex.ToString());
				                           
				// A failure while dumping is written into the report instead of aborting it.
				try
				{
					builder.Append(WebUtility.DumpState());
					builder.Append(WebUtility.DumpCache());
				}
				catch(Exception exc)
				{
					builder.AppendFormat("<p><b>{0}</b></p>", exc.ToString());
				}
				
				builder.Append("</body></html>");
				// The report is written as ASCII, so non-ASCII characters in messages or dumped
				// values become '?'; any failure while writing it is swallowed by the outer catch,
				// so the error handler itself does not throw.
				using (StreamWriter output = new StreamWriter(
					String.Format("{0}\\{1}", Log.Folder, log),
					false, System.Text.Encoding.ASCII))
				{
					output.Write(builder.ToString());
					output.Flush();
					output.Close();
				}
			}
			catch(Exception)
			{
			}
		}
	}
}
