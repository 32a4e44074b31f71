/*
 * Tests Elrora's web helpers against the WebExample site. ExampleApp copies the site to a temp
 * folder once for the class, with Elrora.dll and Elrora.Licensing.dll in its bin, serves it under
 * /webexample, and deletes it after the class's tests. Each test instance receives the folder and
 * URL through its constructor, and Request sends pages through TestHost with an optional form body
 * and cookie. Some tests check the served HTML, response headers and the error log files. Others
 * call WebUtility, EventTarget, USState and PageContext directly, setting HttpContext.Current by
 * hand where a request is needed and clearing it afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.UI.WebControls;
using Elrora.Web;
using Elrora.Web.UI;
using Elrora.Web.UI.WebControls;
using Xunit;
using WebUtility = Elrora.Web.WebUtility;

namespace Elrora.Tests
{
	/// <summary>
	/// Requests the pages of Elrora/WebExample, copied to a temp folder with Elrora's DLLs in its bin,
	/// as the ASP.NET host serves them.
	/// </summary>
	public class WebTests : IClassFixture<WebTests.ExampleApp>
	{
		/// <summary>
		/// xUnit makes one ExampleApp for the whole class through IClassFixture and disposes it
		/// after the class's last test, so the served site is shared across tests.
		/// </summary>
		public sealed class ExampleApp : IDisposable
		{
			/// <summary>
			/// A field initializer runs before the constructor body, so Folder is already set when
			/// the copy starts.
			/// </summary>
			public readonly string Folder = Path.Combine(Path.GetTempPath(), "webexample-" + Guid.NewGuid().ToString("N"));
			public readonly string Url;

			public ExampleApp()
			{
				TestHost.CopyFolder(Path.Combine(TestHost.RepoRoot, "Elrora", "WebExample"), Folder);
				Directory.CreateDirectory(Path.Combine(Folder, "bin"));
				foreach (string dll in new string[] { "Elrora.dll", "Elrora.Licensing.dll" })
					File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(Folder, "bin", dll));
				Url = TestHost.Serve("/webexample", Folder);
			}

			public void Dispose()
			{
				// The recursive delete also removes the logs and any pages that tests wrote into
				// the folder.
				Directory.Delete(Folder, true);
			}
		}

		private readonly string _folder;
		private readonly string _url;

		public WebTests(ExampleApp app)
		{
			_folder = app.Folder;
			_url = app.Url;
		}

		private TestHost.Answer Request(string page, string form = null, string cookie = null)
		{
			return TestHost.Request(_url + page, form, cookie);
		}

		private static string Hidden(string page, string name)
		{
			// Finds the value attribute that follows the given id and URL-encodes it, ready to go
			// into a form body. When there is no match, Groups[1].Value is an empty string.
			return HttpUtility.UrlEncode(Regex.Match(page, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}

		[Fact]
		public void An_unhandled_error_writes_its_report_to_the_log_folder()
		{
			// missing.txt is not in the download folder, so the page fails and the unhandled-error
			// path writes its report.
			TestHost.Answer answer = Request("Download.aspx?file=missing.txt");

			Assert.Equal(500, answer.Status);
			string[] reports = Directory.GetFiles(Path.Combine(_folder, "logs"), "Error-*.html");
			// The logs folder is shared with the other tests of the fixture, so the report for
			// this error is picked out by its message rather than by count.
			string report = Array.Find(reports, delegate(string r) { return File.ReadAllText(r).Contains("'missing.txt' does not exist"); });
			Assert.NotNull(report);
			Assert.Contains("<b>Page State</b>", File.ReadAllText(report));
			// The application log names the report file, which ties the log line to the HTML
			// report.
			Assert.Contains("Details in: " + Path.GetFileName(report), File.ReadAllText(Path.Combine(_folder, "logs", "WebExample.log")));
		}

		[Fact]
		public void The_dumps_list_the_request_and_the_cache()
		{
			// The query key a%3Cb decodes to a<b, which the dump must HTML-encode as a&lt;b. The
			// pref cookie's value a=1&b=2 makes it a cookie with subkeys, which is dumped as a
			// nested table.
			string body = Request("Dump.aspx?q=42&a%3Cb=1", null, "pref=a=1&b=2").Body;

			Assert.Contains("<td valign=top class=DumpItem2>q</td><td class=DumpValue2>42</td>", body);
			Assert.Contains("<td valign=top class=DumpItem>a&lt;b</td><td class=DumpValue>1</td>", body);
			Assert.Contains("<td valign=top class=DumpItem2>pref</td><td class=DumpValue2>\n<table cellspacing=0>", body);
			Assert.Contains("<td valign=top class=DumpItem2>b</td><td class=DumpValue2>2</td>", body);
			Assert.Contains("<b>Current Cache</b>", body);

			StringBuilder dump = new StringBuilder();
			// The key is an int, which shows that non-string keys are written out too.
			WebUtility.DumpDictionary(new Hashtable { { 1, "one" } }, dump);
			Assert.Contains("<td valign=top class=DumpItem2>1</td><td class=DumpValue2>one</td>", dump.ToString());

			// Refreshed daily at the time of day two seconds from now: cached until then, gone after.
			WebUtility.CachePeriodicObject("daily", "x", TimeSpan.FromDays(1).TotalMilliseconds, DateTime.Now.AddSeconds(2).TimeOfDay.TotalMilliseconds, null);
			Assert.Equal("x", HttpRuntime.Cache["daily"]);
			// Sleeping three seconds passes the two-second time of day by one second, after which
			// the entry is expected to be gone.
			Thread.Sleep(3000);
			Assert.Null(HttpRuntime.Cache["daily"]);
		}

		[Fact]
		public void PageContext_gives_the_title_and_the_breadcrumb_path()
		{
			string body = Request("Default.aspx").Body;

			Assert.Contains("<title>Default - Elrora Web Example</title>", body);
			// The path is XML of Folder elements from the site root, through the application
			// folder, to the page, shown HTML-encoded in the page body.
			Assert.Contains(HttpUtility.HtmlEncode("<Path><Folder name=\"Home\" url=\"/\" /><Folder name=\"webexample\" url=\"/webexample\" />"
				+ "<Folder name=\"Default\" url=\"/webexample/Default.aspx\" /></Path>"), body);
			// Outside a request there is no path to give.
			Assert.Equal("<Path />", new PageContext().Path);
		}

		[Fact]
		public void The_download_page_sends_the_file_named_in_the_query_or_the_path()
		{
			// The file name can arrive either as the file query value or as path info after the
			// page name; both must give the same attachment.
			foreach (string page in new string[] { "Download.aspx?file=readme.txt", "Download.aspx/readme.txt" })
			{
				TestHost.Answer answer = Request(page);
				Assert.Equal("attachment;filename=\"readme.txt\"", answer.Headers["Content-disposition"]);
				Assert.Equal(File.ReadAllText(Path.Combine(_folder, "downloads", "readme.txt")), answer.Body);
			}
			// A name that leads out of the download folder names no file in it.
			TestHost.Answer outside = Request("Download.aspx?file=../Dump.aspx");
			// The request fails with 500 rather than sending Dump.aspx, and the absence of the
			// dump page's text shows that its content did not leak into the response.
			Assert.Equal(500, outside.Status);
			Assert.DoesNotContain("The page and cache dumps follow.", outside.Body);
		}

		[Fact]
		public void The_controls_emit_their_scripts_and_comment()
		{
			string body = Request("Default.aspx").Body;

			// Expects the browser-detection variable followed on the next line by the auto-print
			// function.
			Assert.Matches("var BrowserIs = [^\n]*\nfunction _autoPrint_Print", body);
			Assert.Contains("if( window.top != self ){  window.top.location.replace( self.location ); }", body);
			Assert.Contains("<!-- Example page in Main -->", body);
			// The Enter key in Name clicks Go and cancels the key press. The line after checks the
			// Tab key, code 9, read from either which or keyCode.
			Assert.Contains("name=\"Name\" id=\"Name\" onkeypress=\";if( event.keyCode == 13 ){ Go.click();return false; }\"", body);
			Assert.Contains("if( ( evt.which && evt.which == 9 ) || evt.keyCode == 9 )", body);
			Assert.DoesNotContain("Page State", body);

			// An unclosed <i> is closed before </b>; a closing tag with no opening tag is left as
			// it is; the space after = is removed.
			Assert.Equal("<b><i>text</i></b>", WebUtility.FormatForXml("<b><i>text</b>"));
			Assert.Equal("text</p>", WebUtility.FormatForXml("text</p>"));
			Assert.Equal("<a href=\"x\">y</a>", WebUtility.FormatForXml("<a href= \"x\">y</a>"));
		}

		[Fact]
		public void A_postback_keeps_the_address_and_state_and_the_event_target_raises_the_click()
		{
			string page = Request("Default.aspx").Body;
			// What the browser posts when the Enter key's script clicks Go.
			TestHost.Answer answer = Request("Default.aspx", "__VIEWSTATE=" + Hidden(page, "__VIEWSTATE") + "&__EVENTVALIDATION=" + Hidden(page, "__EVENTVALIDATION")
				+ "&Address=10&Address2=0&Address3=0&Address4=7&HomeState=TX&Name=x&Go=Go");

			Assert.Contains("<span id=\"Result\">Clicked: 10.0.0.7 TX</span>", answer.Body);
			Assert.Contains("name=\"Address4\" maxlength=\"3\" size=\"1\" value=\"7\"", answer.Body);
			Assert.Contains("<option selected=\"selected\" value=\"TX\">Texas</option>", answer.Body);
			// The frame-breaking script seen on the first GET is not written on this postback.
			Assert.DoesNotContain("window.top.location", answer.Body);

			// Setting a control's target again replaces its entry; a null target clears it.
			EventTarget targets = new EventTarget();
			TextBox name = new TextBox { ID = "Name" };
			targets.SetEventTarget(name, new Button { ID = "Go" });
			targets.SetEventTarget(name, new Button { ID = "Stop" });
			// Targets is looked up by the control's ID; after the second call it holds the single
			// entry for Name, now aiming at Stop.
			Assert.Equal("Stop", targets.Targets[targets.Targets.IndexOf("Name")].Target);
			targets.SetEventTarget(name, null);
			Assert.Equal(-1, targets.Targets.IndexOf("Name"));

			USState state = new USState();
			state.Items.Add(new ListItem("Texas", "TX"));
			state.Items.Add(new ListItem("Utah", "UT"));
			state.State = "TX";
			// Setting State a second time moves the selection, and reading it back gives the later
			// value.
			state.State = "UT";
			Assert.Equal("UT", state.State);
		}

		[Fact]
		public void Return_goes_back_only_to_an_address_of_this_site()
		{
			// This page is written while the site is already served; ASP.NET compiles it on its
			// first request.
			File.WriteAllText(Path.Combine(_folder, "Return.aspx"), "<%@ Page Language=\"C#\" %><% Elrora.Web.WebUtility.Return(false); %>");
			// site is the scheme and host part of the URL, before the application path.
			string site = _url.Substring(0, _url.IndexOf("/webexample/"));

			// A relative path and an absolute URL on this site are both redirected to as given; a
			// URL on another host is replaced by /Default.aspx.
			Assert.Equal("/b.aspx", Request("Return.aspx?ReturnUrl=%2fb.aspx").Headers["Location"]);
			Assert.Equal(site + "/c.aspx", Request("Return.aspx?ReturnUrl=" + HttpUtility.UrlEncode(site + "/c.aspx")).Headers["Location"]);
			Assert.Equal("/Default.aspx", Request("Return.aspx?ReturnUrl=http%3a%2f%2fother.example%2fc.aspx").Headers["Location"]);
		}

		[Fact]
		public void Query_editing_and_return_url_follow_their_rules()
		{
			// AppendQuery joins with ? or & as the URL needs. SetQuery replaces a key's value
			// where it stands or appends the key. RemoveQuery drops the key with its separator and
			// leaves the URL alone when the key is absent.
			Assert.Equal("/a.aspx?x=1", WebUtility.AppendQuery("/a.aspx", "x=1"));
			Assert.Equal("/a.aspx?y=2&x=1", WebUtility.AppendQuery("/a.aspx?y=2", "x=1"));
			Assert.Equal("/a.aspx?x=9", WebUtility.SetQuery("/a.aspx", "x", 9));
			Assert.Equal("/a.aspx?x=9&y=2", WebUtility.SetQuery("/a.aspx?x=1&y=2", "x", 9));
			Assert.Equal("/a.aspx?x=1&y=9&z=3", WebUtility.SetQuery("/a.aspx?x=1&y=2&z=3", "y", 9));
			Assert.Equal("/a.aspx?x=1&y=2", WebUtility.SetQuery("/a.aspx?x=1", "y", 2));
			Assert.Equal("/a.aspx?y=2", WebUtility.RemoveQuery("/a.aspx?x=1&y=2", "x"));
			Assert.Equal("/a.aspx?x=1", WebUtility.RemoveQuery("/a.aspx?x=1", "y"));

			try
			{
				// ReturnUrl comes back decoded. A flag that is present but empty reads as true. A
				// value that does not parse as the default's type, such as "x" for an int, gives
				// the default, 5.
				HttpContext.Current = new HttpContext(new HttpRequest("a.aspx", "http://h/a.aspx", "ReturnUrl=%2fb.aspx&flag=&n=x"), new HttpResponse(TextWriter.Null));
				Assert.Equal("/b.aspx", WebUtility.ReturnUrl);
				Assert.True(WebUtility.GetQueryOrForm("flag", false));
				Assert.Equal(5, WebUtility.GetQueryOrForm("n", 5));
				// With no ReturnUrl in the query, the fallback is /Default.aspx.
				HttpContext.Current = new HttpContext(new HttpRequest("a.aspx", "http://h/a.aspx", ""), new HttpResponse(TextWriter.Null));
				Assert.Equal("/Default.aspx", WebUtility.ReturnUrl);
			}
			finally
			{
				// Clearing the hand-made context keeps it from reaching any other test that reads
				// HttpContext.Current.
				HttpContext.Current = null;
			}
		}
	}
}
