using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Diagnostics;
using System.Xml;
using Elrora.Web.UI;

namespace Elrora.Web
{
	/// <remarks/>
	public class WebUtility
	{
		protected WebUtility()
		{
		}
		
		/// <remarks/>
		public static HttpRequest Request
		{
			get { return HttpContext.Current.Request; }
		}

		/// <remarks/>
		public static HttpSessionState Session
		{
			get { return HttpContext.Current.Session; }
		}

		/// <remarks/>
		public static HttpResponse Response
		{
			get { return HttpContext.Current.Response; }
		}

		/// <remarks/>
		public static HttpServerUtility Server
		{
			get { return HttpContext.Current.Server; }
		}

		/// <remarks/>
		public static HttpApplicationState Application
		{
			get { return HttpContext.Current.Application; }
		}

		/// <remarks/>
		public static Cache Cache
		{
			get { return HttpRuntime.Cache; }
		}

		/// <remarks/>
		public static IPrincipal User
		{
			get { return HttpContext.Current.User; }
		}
		
		/// <remarks/>
		public static HttpBrowserCapabilities Browser
		{
			get { return HttpContext.Current.Request.Browser; }
		}

		/// <remarks/>
		public static HttpContext Context
		{
			get { return HttpContext.Current; }
		}
		
		/// <remarks/>
		public static bool IsWebApplication
		{
			get { return HttpContext.Current != null; }
		}


		/// <remarks/>
		public static string ReturnUrl
		{
			get
			{
				if (Context != null && Context.Items["ReturnUrl"] != null)
					return Context.Items["ReturnUrl"] as string;
				
				string rv = GetQueryOrForm("ReturnUrl", "");
				if (rv == "" && Context != null && Request.UrlReferrer != null)
				{
					if (String.Compare(Request.Url.Host, Request.UrlReferrer.Host) == 0)
						rv = Request.UrlReferrer.PathAndQuery;
					else
						rv = Request.UrlReferrer.AbsoluteUri;
				}
				if (rv == "")
					rv = "/Default.aspx";
				if (Context != null)
					Context.Items["ReturnUrl"] = rv;

				return rv;
			}
			set
			{
				if (Context != null)
					Context.Items["ReturnUrl"] = value;
			}
		}

		
		/// <remarks/>
		public static string CurrentUrl
		{
			get
			{
				if (Session.IsCookieless)
				{
					// cookieless sessions are a pain in the but
					string cu = Request.Url.AbsoluteUri.ToString();
					string refUrl = Request.UrlReferrer == null ? "" : Request.UrlReferrer.ToString();

					int pos1 = refUrl.IndexOf("/(");
					int pos2 = refUrl.IndexOf(")/");

					if (pos1 > -1 && pos2 > -1)
					{
						string salt = refUrl.Substring(pos1, pos2 - pos1 + 2);
						int pos = cu.IndexOf('/', cu.IndexOf(Uri.SchemeDelimiter) + Uri.SchemeDelimiter.Length);
						
						cu = cu.Substring(0, pos) + salt + cu.Substring(pos + 1);
					}

					return cu;
				}

				return Request.Url.AbsoluteUri.ToString();
			}
		}

		/// <seealso cref="FindControlRecursive(Control, Type)"/>
		public static Control FindControlRecursive(Control parent, string id)
		{
			Control rv;

			rv = parent.FindControl(id);
			if (rv != null)
				return rv;

			if (parent.HasControls())
			{
				foreach (Control c in parent.Controls)
				{
					rv = FindControlRecursive(c, id);
					if (rv != null)
						return rv;
				}
			}
			return null;
		}

		/// <summary>
		/// Recursively searches for a control by type.
		/// </summary>
		/// <param name="parent">Control whose controls collection should be searched.</param>
		/// <param name="type">Type of control to find.</param>
		/// <returns>Returns Control if found; otherwise null.</returns>
		/// <seealso cref="FindControlRecursive(Control, string)"/>
		public static Control FindControlRecursive(Control parent, Type type)
		{
			Control rv = parent;

			if (type.IsInstanceOfType(rv))
				return rv;

			if (parent.HasControls())
			{
				foreach (Control c in parent.Controls)
				{
					rv = FindControlRecursive(c, type);
					if (rv != null)
						return rv;
				}
			}
			return null;
		}

		/// <remarks/>
		public static void RegisterClientFixes(Control control)
		{
			RegisterInternetExplorerClientFix(control);
			RegisterNetscapeClientFix(control);
		}

		/// <remarks/>
		public static void RegisterInternetExplorerClientFix(Control control)
		{
			//Fixes a bug in the __doPostBack JavaScript changing the action of the form.
			Page page = control.Page;
			if (page.Request.Browser.Browser == "IE")
			{
				Control form = FindFormControl(control);
				if (form == null)
					return;

				page.RegisterStartupScript(
					"IEFix",
					String.Format(@"
<script language=""javascript"">
<!--
	function __doPostBack(eventTarget, eventArgument) {{
		var theform;
		theform = document.forms[""{0}""];
		theform.__EVENTTARGET.value = eventTarget.split(""$"").join("":"");
		theform.__EVENTARGUMENT.value = eventArgument;
		theform.submit();
	}}
// -->
</script>
",
form.UniqueID));
			}
		}
		
		/// <remarks/>
		public static void RegisterNetscapeClientFix(Control control)
		{
			//Fixes a bug in the _doPostback javascript function used by Netscape.
			Page page = control.Page;
			if (page.Request.Browser.Browser == "Netscape" || page.Request.Browser.Browser == "Mozilla" )
			{
				Control form = FindFormControl(control);
				if (form == null)
					return;
				page.RegisterClientScriptBlock(
					"NetscapeFix",
					String.Format(@"
<script language=""JavaScript"">
<!--
// Fixes the issue with Netscape's handling of post back.
	document.{0} = document.forms[""{1}""];
//-->
</script>
",
form.ClientID, form.UniqueID));
			}
		}
		
		/// <remarks/>
		public static HtmlForm FindFormControl(Control control)
		{
			return FindControlRecursive(control, typeof(HtmlForm)) as HtmlForm;
		}

		/// <remarks/>
		public static bool CheckUplevel(HttpContext context)
		{
			if (!context.Request.Browser.JavaScript)
				return false;
			if (context.Request.Browser.MSDomVersion.Major < 4)
				return false;	//IE 4.0 or greater
			if (context.Request.Browser.EcmaScriptVersion.CompareTo(new Version(1,2)) < 0)	//EcmaScript 1.2 or greater
				return false;
			return true;
		}

		/// <summary>
		/// Checks the current client to see if it is capable of using this server control.
		/// </summary>
		public static bool CheckDynamicClient(HttpContext context)
		{
			if (context.Request.Browser.EcmaScriptVersion.CompareTo(new Version(1,2)) < 0)
				return false;
			if (!context.Request.Browser.JavaScript)
				return false;
			if (context.Request.Browser.W3CDomVersion.Major < 1)
				return false;
			return true;
		}

		#region FormatForOutput, FormatForXml

		/// <remarks/>
		public static string FormatForOutput(string text)
		{
			if (text == null || text == "")
				return text;
			
			StringBuilder rv = new StringBuilder();

			string[] lines = text.Split('\x0A');
			
			if (lines.Length > 1)
			{
				foreach (string line in lines)
				{
					rv.Append(
						Server.HtmlEncode(line).
						Replace("\x09", "&nbsp;&nbsp;&nbsp;&nbsp;").
						Replace("  ", "&nbsp;&nbsp;"));
					rv.Append(@"<br />");
				}
			}
			else
				rv.Append(Server.HtmlEncode(lines[0]));

			return rv.ToString();
		}

		/// <remarks/>
		public static string FormatForXml(string html)
		{
			StringBuilder rv = new StringBuilder(html.Length);
			int length = html.Length, tagStart;
			int i = 0;
			Stack tags = new Stack();
			string tag = null;

			i = _FindTag(html, 0);
			if (i == -1)
				return html;
			i = 0;

			do
			{
				tagStart = _FindTag(html, i);
				if (tagStart == -1)
				{
					rv.Append(html.Substring(i));
					i = -1;
					break;
				}

				tag = _GetTag(html, tagStart);
				if (_IsCloseTag(tag))
				{
					rv.Append(html.Substring(i, tagStart - i));
					for (string s = tags.Count > 0 ? tags.Pop() as string : null;
						s != null && s != _GetTagName(tag);
						s = tags.Count > 0 ? tags.Pop() as string : null)
					{
						rv.AppendFormat("</{0}>", s);
					}
					rv.Append(tag);
					i = tagStart + tag.Length;
				}
				else
				{
					if (!_IsSelfClosingTag(tag))
						tags.Push(_GetTagName(tag));
					if (tagStart > i)
						rv.Append(html.Substring(i, tagStart - i));

					rv.Append(_ProcessBeginTag(tag));
					i = tagStart + tag.Length;
				}
			}
			while (i < length);

			if (tags.Count > 0)
			{
				do
				{
					tag = tags.Pop() as string;
					rv.AppendFormat("</{0}>", tag);
				}
				while (tags.Count > 0);
			}

			return rv.ToString();
		}

		// The 'whitespace' characters
		static char[] _whitespace = new char[]{' ', '\n', '\t', '\r'};
		// Any of the whitespace 'characters' or '/' or '>'
		static char[] _nameEnd = new char[]{' ', '\n', '\t', '\r', '/', '>'};
		// '/' or '>'
		static char[] _tagEnd = new char[]{'/', '>'};
		// '"' or '''
		static char[] _quotes = new char[]{'"', '\''};

		/// <summary>
		/// Takes a tag beginning and quotes its attribute values so that the tag is wellformed.
		/// </summary>
		/// <param name="tag">The text, as HTML, to make wellformed.</param>
		/// <returns>The tag in XHTML format.</returns>
		static string _ProcessBeginTag(string tag)
		{
			string[] attribs = _GetAttributes(tag);
			string attrib;

			StringBuilder rv = new StringBuilder(tag.Length);

			// If there aren't any attributes then the tag is returned as is
			if (attribs == null)
				return tag;
			
			rv.Append("<");
			rv.Append(_GetTagName(tag));
			rv.Append(" ");

			for (int i = 0; i < attribs.Length; i++)
			{
				attrib = attribs[i].Trim();

				int pos = attrib.IndexOf('=');
				if (i < attribs.Length - 1 && (pos == attrib.Length - 1 || (pos == -1 && attribs[i + 1].StartsWith("="))))
				{
					// A space before or after the '=', join the next part to this one
					attribs[i + 1] = attrib + attribs[i + 1];
					continue;
				}
				if (pos == -1)
				{
					// It's a value-less attribute like 'defer'
					rv.Append(attrib);
					if (attrib != "") rv.Append(@"=""""");
					continue;
				}

				char quote = pos == attrib.Length - 1 ? ' ' : attrib[pos + 1];

				switch (quote)
				{
					case '"':
					case '\'':
						// Value has the quote, copy the attribute and value.
						if ((quote == '"' && attrib.EndsWith(@"""")) ||
							(quote == '\'' && attrib.EndsWith("'")))
						{
							rv.Append(attrib);
							break;
						}
						
						// Finish the values
						string qc = quote == '"' ? @"""" : "'";
						do
						{
							attrib = attribs[i++];
							rv.Append(attrib);
							rv.Append(' ');
						}
						while (!attrib.EndsWith(qc) && i < attribs.Length);
						i--;
						break;

					default:
						// Value doesn't have the quotes, copy and add them
						rv.Append(attrib.Substring(0, pos));
						rv.Append("=");

						if (attrib.IndexOf('"') > -1)
						{
							rv.AppendFormat("'{0}'", attrib.Substring(pos + 1));
						}
						else
						{
							rv.AppendFormat(@"""{0}""", attrib.Substring(pos + 1));
						}
						break;
				}

				// Only add spaces between attributes
				if (i != attribs.Length - 1)
				{
					rv.Append(" ");
				}
			}

			if (_IsSelfClosingTag(tag))
			{
				rv.Append(" />");
			}
			else
			{
				rv.Append(">");
			}
			return rv.ToString();
		}
		/// <summary>
		/// Returns the tag at the specified position in the string.  This corresponds to the content between <code>position</code>
		/// and the next '>' (greater-than) character.
		/// </summary>
		/// <param name="html">The HTML from which to extract the tag.</param>
		/// <param name="position">The position at which the tag begins.</param>
		/// <returns>If the end of the tag is found, a string is returned in the form of [[position]...'&gt;']; if the end of the tag is not
		/// found, [[position]...'end of document'] is returned.</returns>
		static string _GetTag(string html, int position)
		{
			int endTag = html.IndexOf('>', position);
			if (endTag == -1)
			{
				return html.Substring(position);
			}
			
			return html.Substring(position, endTag - position + 1);
		}

		/// <summary>
		/// Separates the attributes of a tag into a String array.  A tag is in the form of "&lt;tagname attribA=valueA attribB=valueb &gt;".
		/// In this format, this method's return value would be {"attribA=valueA", "attribB=valueB"} or null, if there are no attributes.
		/// </summary>
		/// <param name="tag">The tag from which to extract the attributes.</param>
		/// <returns>An array of the attributes.</returns>
		static string[] _GetAttributes(string tag)
		{
			int nameEnd = tag.IndexOfAny(_nameEnd, 1);

			// Quickly return in the cases of no attributes.
			if (tag[nameEnd] == '/' || tag[nameEnd] == '>')
			{
				return null;
			}

			int attsEnd;

			if (tag.EndsWith("/>"))
			{
				attsEnd = tag.Length - 3;
			}
			else
			{
				attsEnd = tag.Length - 2;
			}

			return tag.Substring(nameEnd + 1, attsEnd - nameEnd).Trim().Split(_whitespace);
		}

		/// <summary>
		/// Builds the name section of the tag, for instance "&lt;a&gt;" name would be "a" and for "&lt;/a&gt;" the name would also be "a".
		/// </summary>
		/// <param name="tag">The tag for which to obtain the string name.</param>
		/// <returns>The string name of the tag, excluding "&lt;" and "&gt;".</returns>
		static string _GetTagName(string tag)
		{
			if (tag[0] != '<')
				throw new ElroraException("Invalid HTML Format", "Invalid tag: " + tag);
			
			int nameEnd;

			if (_IsCloseTag(tag))
			{
				nameEnd = tag.IndexOfAny(_nameEnd, 2);
			}
			else
			{
				nameEnd = tag.IndexOfAny(_nameEnd, 1);
			}
			if (nameEnd == -1)
				throw new ElroraException("Invalid HTML Format", "Invalid tag: " + tag);
			
			// Return without the "<" or the forward slash
			if (_IsCloseTag(tag))
				return tag.Substring(2, nameEnd - 2);
			
			return tag.Substring(1, nameEnd - 1);
		}

		/// <summary>
		/// Finds the next tag.  It discards any '&lt;' (less-than) characters followed by whitespace as defined by the characters in _whitespace.
		/// </summary>
		/// <param name="html">The HTML string to search.</param>
		/// <param name="position">The position off which to begin searching.</param>
		/// <returns>The position of the tag, or -1 if a tag cannot be found.</returns>
		static int _FindTag(string html, int position)
		{
			int start = html.IndexOf('<', position);
			while (start != -1)
			{
				bool skipped = false;
				foreach (char ws in _whitespace)
				{
					if (start + 1 == html.Length || html[start + 1] == ws)
					{
						start = html.IndexOf('<', start + 1);
						skipped = true;
						break;
					}
				}
				if (!skipped)
					break;
			}
			return start;
		}

		/// <summary>
		/// Checks to see if the the specified tag represents an end tag; tag format is "&lt;/x &gt;"
		/// </summary>
		/// <param name="tag">The tag to check.</param>
		/// <returns>False if the tag is not a close tag.</returns>
		static bool _IsCloseTag(string tag)
		{
			if (tag[1] == '/')
			{
				return true;
			}
			// If the second character is not a slash then it wasn't an end tag.
			return false;
		}

		/// <summary>
		/// Checks to see if the tag represents a self-closing tag; tag format is "&lt;x /&gt;"
		/// </summary>
		/// <param name="tag">The tag to check.</param>
		/// <returns>True if the tag is self closing, false otherwise.</returns>
		static bool _IsSelfClosingTag(string tag)
		{
			if (tag[1] != '/' && tag[tag.Length - 2] == '/')
			{
				return true;
			}
			return false;
		}
		#endregion

		/// <remarks/>
		public static bool RequireReturnUrl(string path, bool allowExternal)
		{
			if (!IsQueryOrFormSet("ReturnUrl"))
			{
				if (Request.UrlReferrer == null)
				{
					Response.Redirect(
						WebUtility.AppendQuery(
						WebUtility.CurrentUrl,
						"ReturnUrl=/Default.aspx"),
						false);
				}
				else
				{
					Uri uri = Request.UrlReferrer;
					int pos = uri.Query.IndexOf("&ReturnUrl=");
					
					if (pos == -1)
						pos = uri.Query.IndexOf("?ReturnUrl=");
					
					if (pos > -1 && uri.AbsolutePath.ToLower().StartsWith(path.ToLower()) && !GetQueryOrForm("PushReturnUrl", false))
					{
						int end = uri.Query.IndexOf("&", pos + 1);
						if (end == -1)
							end = uri.Query.Length;

						Response.Redirect(
							AppendQuery(
							CurrentUrl,
							"ReturnUrl=" + uri.Query.Substring(pos + 11, end - pos - 11)),
							false);
						return true;
					}
						
					string url = WebUtility.ReturnUrl;
					if (url.IndexOf(Uri.SchemeDelimiter) > -1 && !allowExternal)
					{
						Response.Redirect(
							WebUtility.AppendQuery(
							WebUtility.CurrentUrl,
							"ReturnUrl=/Default.aspx"),
							false);
					}
					else
					{
						Response.Redirect(
							RemoveQuery(
							AppendQuery(
							CurrentUrl,
							"ReturnUrl=" + Server.UrlEncode(url)),
							"PushReturnUrl"), //Turns off pushing the ReturnUrl
							false);
					}
				}
				return true;
			}
			return false;
		}

		/// <remarks/>
		public static bool RequireReturnUrl()
		{
			return RequireReturnUrl(Request.Url.AbsolutePath, true);
		}

		/// <remarks/>
		public static void Return(bool endResponse)
		{
			// Only an address of this site is returned to.
			string url = ReturnUrl;
			Uri uri;
			if (!Uri.TryCreate(Request.Url, url, out uri) || String.Compare(Request.Url.Host, uri.Host) != 0)
				url = "/Default.aspx";
			Response.Redirect(url, endResponse);
		}
		
		/// <remarks/>
		public static void Return()
		{
			Return(true);
		}

		/// <remarks/>
		public static void Refresh()
		{
			Response.Redirect(
				SetQuery(Request.Url.PathAndQuery,
				"salt", 
				HttpUtility.UrlEncode(DateTime.Now.ToString())));
		}
		
		/// <remarks/>
		public static void Refresh(bool endResponse)
		{
			Response.Redirect(
				SetQuery(Request.Url.PathAndQuery,
				"salt", 
				HttpUtility.UrlEncode(DateTime.Now.ToString())),
				endResponse);
		}
		
		/// <remarks/>
		public static string AppendQuery(string url, string query)
		{
			if (url.IndexOf("?") == -1)
				return String.Format("{0}?{1}", url, query);

			return String.Format("{0}&{1}", url, query);
		}

		/// <remarks/>
		public static string SetQuery(string url, string param, object value)
		{
			string qry, host;
			int start, end;

			//Parse out the query and host
			start = url.IndexOf("?");
			if (start == -1)	//No query
				return String.Format("{0}?{1}={2}", url, param, value);

			host = url.Substring(0, start);
			qry = url.Substring(start + 1);

	
			//Search for the param=
			start = qry.IndexOf("&" + param + "=");
			//May not be preceeded with an & if it's the first one
			if (start > -1 || qry.StartsWith(param + "="))
			{
				if (start == -1) start = 0;	//Adjust the startIndex if necessary
				//Find the end
				end = qry.IndexOf("&", start + 1);
				if (end == -1) end = qry.Length;	//If it's at the end of the string, then just get the length
				
				//Insert the new value part way through the screen
				qry = qry.Substring(0, start + param.Length + (start == 0 ? 1 : 2)) +
					value.ToString() +
					qry.Substring(end);

				return String.Format("{0}?{1}", host, qry);
			}
			else
			{
				return String.Format("{0}?{1}&{2}={3}", host, qry, param, value);
			}
		}
		
		/// <remarks/>
		public static string RemoveQuery(string url, string param)
		{
			string qry, host;
			int start, end;

			//Parse out the query and host
			start = url.IndexOf("?");
			if (start == -1)	//No query
				return url;
			host = url.Substring(0, start);
			qry = url.Substring(start + 1);

	
			//Search for the param=, preceeded with an & unless it's the first one
			start = qry.StartsWith(param + "=") ? 0 : qry.IndexOf("&" + param + "=");
			if (start > 0) start++;
			if (start > -1)
			{
				end = qry.IndexOf("&", start);
				if (end == -1) end = qry.Length - 1;	//If it's at the end of the string, then just get the length
				
				//Delete the query item and leave the rest
				qry = qry.Substring(0, start) +
					qry.Substring(end + 1);

				return String.Format("{0}?{1}", host, qry);
			}
			else
			{
				return url;
			}
		}

		/// <remarks/>
		public static void CachePeriodicObject(string key, object value, double period, double offset, CacheDependency dependencies)
		{
			DateTime now = DateTime.Now;

			// get the time until the next refresh, based on refresh period and offset
			double delta = period - (now.Ticks / TimeSpan.TicksPerMillisecond - offset) % period;

			if (delta == 0)
				delta = period;

			Cache.Insert(
				key,
				value,
				dependencies,
				now.AddMilliseconds(delta),
				Cache.NoSlidingExpiration);
		}

		/// <remarks/>
		public static void CachePeriodicObject(string key, object value, double period, CacheDependency dependencies)
		{
			CachePeriodicObject(key, value, period, 0, dependencies);
		}

		/// <remarks/>
		public static void CachePeriodicObject(string key, object value, double period)
		{
			CachePeriodicObject(key, value, period, 0, null);
		}
		
		#region GetQueryOrForm, GetRequestValue

		/// <remarks/>
		public static string GetQueryOrForm(string name, object defaultValue, HttpContext context)
		{
			string[] va;

			va = context.Request.QueryString.GetValues(name);
			if (va != null)
				return va[0];

			va = context.Request.Form.GetValues(name);
			if (va != null)
				return va[0];

			return (string)defaultValue;
		}
		
		/// <remarks/>
		public static string GetQueryOrForm(string name, object defaultValue)
		{
			return GetQueryOrForm(name, defaultValue, HttpContext.Current);
		}
	
		/// <remarks/>
		public static bool GetQueryOrForm(string name, bool defaultValue, HttpContext context)
		{
			try
			{
				object o = GetQueryOrForm(name, (object)null, context);

				if (o == null || (o is string && (string)o == ""))
				{
					if (IsQueryOrFormSet(name, context))
						return true;

					return defaultValue;
				}

				return XmlConvert.ToBoolean(((string)o).ToLower());
			}
			catch {}
			
			return defaultValue;
		}
	
		/// <remarks/>
		public static bool GetQueryOrForm(string name, bool defaultValue)
		{
			return GetQueryOrForm(name, defaultValue, HttpContext.Current);
		}

		/// <remarks/>
		public static string GetQueryOrForm(string name, string defaultValue, HttpContext context)
		{
			try
			{
				return GetQueryOrForm(name, (object)defaultValue, context);
			}
			catch {}

			return defaultValue;
		}
		
		/// <remarks/>
		public static string GetQueryOrForm(string name, string defaultValue)
		{
			try
			{
				return GetQueryOrForm(name, (object)defaultValue);
			}
			catch {}

			return defaultValue;
		}
		
		/// <remarks/>
		public static int GetQueryOrForm(string name, int defaultValue, HttpContext context)
		{
			try
			{
				return int.Parse(GetQueryOrForm(name, (object)defaultValue, context));
			}
			catch {}

			return defaultValue;
		}
		
		/// <remarks/>
		public static int GetQueryOrForm(string name, int defaultValue)
		{
			try
			{
				return int.Parse(GetQueryOrForm(name, (object)defaultValue));
			}
			catch {}

			return defaultValue;
		}

		/// <remarks/>
		public static decimal GetQueryOrForm(string name, decimal defaultValue, HttpContext context)
		{
			try
			{
				return decimal.Parse(GetQueryOrForm(name, (object)defaultValue, context));
			}
			catch {}

			return defaultValue;
		}

		/// <remarks/>
		public static decimal GetQueryOrForm(string name, decimal defaultValue)
		{
			try
			{
				return decimal.Parse(GetQueryOrForm(name, (object)defaultValue));
			}
			catch {}

			return defaultValue;
		}

		/// <remarks/>
		public static bool IsQueryOrFormSet(string name, HttpContext context)
		{
			if (context.Request.QueryString[name] == null && context.Request.Form[name] == null)
				return false;

			return true;
		}
		
		/// <remarks/>
		public static bool IsQueryOrFormSet(string name)
		{
			return IsQueryOrFormSet(name, HttpContext.Current);
		}

		#endregion

		/// <remarks/>
		public static string GetVaryByCustomString(HttpContext context, string arg)
		{
			PageContext pc = PageContext.FromHttpContext(
				context);
			StringBuilder sb = new StringBuilder();
			
			if (arg == null || arg == "")
				return "";

			foreach (string rule in arg.Split(';'))
			{
				switch (rule.ToLower())
				{
					case "user":
						sb.Append("User=");
						if (context.User.Identity.IsAuthenticated)
							sb.Append(context.User.Identity.Name);
						else
							sb.Append(context.Session.SessionID);
						break;

					case "logicalpath":
						sb.Append("LogicalPath=");
						sb.Append(pc.Path);
						break;
						
					case "path":
						sb.Append("Path=");
						sb.Append(context.Request.Url.AbsolutePath);
						break;

					case "query":
						sb.Append("Query=");
						sb.Append(context.Request.QueryString);
						break;

					case "pathandquery":
						sb.Append("PathAndQuery=");
						sb.Append(context.Request.Url.PathAndQuery);
						break;

					case "browserversion":
						sb.Append("BrowserVersion=");
						sb.Append(context.Request.Browser.Version);
						break;

					case "browsermanufacturer":
						sb.Append("BrowserManufacturer=");
						sb.Append(context.Request.Browser.Type);
						break;

					case "browser":
						sb.Append(context.Request.Browser.Type);
						break;
				}
			}
			return sb.ToString();
		}

		#region Dump

		/// <remarks/>
		public static string DumpState()
		{
			StringBuilder dump = new StringBuilder();
			dump.Append(@"<style>
.Dump{font-size: 10pt;font-family: Tahoma;}
.DumpHdr{background-color: #0080C0;color: white;font-weight: bold; font-size: 10pt; padding: 5px;}
.DumpItem2{ background-color: white; color: black; font-family: Tahoma; font-size: 8pt; font-weight: bold; padding: 3px;}
.DumpValue2{ background-color: white; color: black; font-family: Tahoma; font-size: 8pt; font-weight: normal; padding: 3px;}
.DumpItem{ background-color: #EFEFEF; color: black; font-family: Tahoma; font-size: 8pt; font-weight: bold; padding: 3px;}
.DumpValue{ background-color: #EFEFEF; color: black; font-family: Tahoma; font-size: 8pt; font-weight: normal; padding: 3px;}
</style>
<div id=""divPageCache"" >
<table bgcolor=""black"" width=""100%"" class=Dump><tr><td><font color=""white"" size=4><b>Page State</b></font></td></tr>
<tr><td><table width=""100%"" cellspacing=0>");

			DumpForm(dump);
			DumpQueryString(dump);
			DumpSession(dump);
			DumpCookies(dump);
			DumpServer(dump);
			DumpHeaders(dump);

			dump.Append("</table></td></tr></table></div>&nbsp;\n");

			return dump.ToString();
		}
		
		/// <remarks/>
		public static string DumpCache()
		{
			StringBuilder dump = new StringBuilder();
			dump.Append(@"<style>
.Dump{font-size: 10pt;font-family: Tahoma;}
.DumpHdr{background-color: #0080C0;color: white;font-weight: bold; font-size: 10pt; padding: 5px;}
.DumpItem2{ background-color: white; color: black; font-family: Tahoma; font-size: 8pt; font-weight: bold; padding: 3px;}
.DumpValue2{ background-color: white; color: black; font-family: Tahoma; font-size: 8pt; font-weight: normal; padding: 3px;}
.DumpItem{ background-color: #EFEFEF; color: black; font-family: Tahoma; font-size: 8pt; font-weight: bold; padding: 3px;}
.DumpValue{ background-color: #EFEFEF; color: black; font-family: Tahoma; font-size: 8pt; font-weight: normal; padding: 3px;}
</style>
<div id=""divPageCache"" >
<table bgcolor=""black"" width=""100%"" class=Dump><tr><td><font color=""white"" size=4><b>Current Cache</b></font></td></tr>
<tr><td><table width=""100%"" cellspacing=0>");

			int i = 0;
			ArrayList keys = new ArrayList(Cache.Count);
			
			foreach (DictionaryEntry de in Cache)
			{
				keys.Add(de.Key);
			}

			keys.Sort();

			foreach (string key in keys)
			{
				if (key.Length >= 7 && (key.Substring(0, 7) == "System." || key.Substring(0, 5) == "ISAPI"))
					continue;

				object o = Cache[key];
				
				if (o != null)
				{
					if (o is ICollection || o is IDictionary)
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>{1}<br><font size=1 color=gray>{2}</font></td><td class=DumpItem{0}>\n",
							i % 2 == 0 ? "2" : "", key, o.GetType());

						if (o is IDictionary)
							DumpDictionary(o, dump);
						else
							DumpCollection(o, dump);

						dump.Append("</td></tr>\n");
					}
					else
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
							i % 2 == 0 ? "2" : "", key, WrapString(o.ToString()));
					}
				}
				else
				{
					dump.AppendFormat(
						"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>&lt;&lt;NULL&gt;&gt;</td></tr>\n",
						i % 2 == 0 ? "2" : "", key);
				}
				i++;
			}
			dump.Append("</table></td></tr></table></div>\n");
			return dump.ToString();
		}
		
		private static void DumpQueryString(StringBuilder dump)
		{
			int i = 0;

			dump.Append(@"<tr><td colspan=2 class=DumpHdr>QueryString</td></tr>

");

			foreach (string key in Request.QueryString)
			{	
				dump.AppendFormat(
					"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
					i % 2 == 0 ? "2" : "", HttpUtility.HtmlEncode(key), WrapString(Request.QueryString[key]));
				i++;
			}
		}

		private static void DumpForm(StringBuilder dump)
		{
			int i = 0;

			dump.Append(@"<tr><td colspan=2 class=DumpHdr>Form</td></tr>

");

			foreach (string key in Request.Form)
			{
				dump.AppendFormat(
					"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
					i % 2 == 0 ? "2" : "", HttpUtility.HtmlEncode(key), WrapString(Request.Form[key]));
				i++;
			}
		}

		private static void DumpSession(StringBuilder dump)
		{
			int i = 0;

			dump.Append(@"<tr><td colspan=2 class=DumpHdr>Session</td></tr>

");
			if (Session != null)
			{
				foreach (string key in Session.Keys)
				{
					if (Session[key] != null)
					{
						if (Session[key] is ICollection || Session[key] is IDictionary)
						{
							dump.AppendFormat(
								"<tr><td valign=top class=DumpItem{0}>{1}<br><font size=1 color=gray>{2}</font></td><td class=DumpValue{0}>\n",
								i % 2 == 0 ? "2" : "", key, Session[key].GetType());

							if (Session[key] is IDictionary)
								DumpDictionary(Session[key], dump);
							else
								DumpCollection(Session[key], dump);

							dump.Append("</td></tr>\n");
						}
						else
						{
							dump.AppendFormat(
								"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
								i % 2 == 0 ? "2" : "", key, WrapString(Session[key].ToString()));
						}
					}
					else
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>&lt;&lt;NULL&gt;&gt;</td></tr>\n",
							i % 2 == 0 ? "2" : "", key);
					}
					i++;
				}
			}
		}

		private static void DumpCookies(StringBuilder dump)
		{
			int i = 0;

			dump.Append(@"<tr><td class=DumpHdr colspan=2>Cookies</td></tr>

");

			foreach (string key in Request.Cookies.Keys)
			{
				if (Request.Cookies[key].Values.Count == 1)
				{
					dump.AppendFormat(
						"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
						i % 2 == 0 ? "2" : "", HttpUtility.HtmlEncode(key), WrapString(Request.Cookies[key].Value));
				}
				else
				{
					dump.AppendFormat(
						"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>\n",
						i % 2 == 0 ? "2" : "", HttpUtility.HtmlEncode(key));
					
					dump.Append("<table cellspacing=0>\n");
					foreach (string ckey in Request.Cookies[key].Values)
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
							i % 2 == 0 ? "2" : "", HttpUtility.HtmlEncode(ckey), WrapString(Request.Cookies[key].Values[ckey]));
					}
					dump.Append("</table></td></tr>");
				}
				i++;
			}
		}
	
		private static void DumpServer(StringBuilder dump)
		{
			int i = 0;

			dump.Append(@"<tr><td colspan=2 class=DumpHdr>Server Variables</td></tr>

");

			foreach (string key in Request.ServerVariables)
			{
				dump.AppendFormat(
					"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
					i % 2 == 0 ? "2" : "", HttpUtility.HtmlEncode(key), WrapString(Request.ServerVariables[key]));
				i++;
			}
		}

		private static void DumpHeaders(StringBuilder dump)
		{
			int i = 0;

			dump.Append(@"<tr><td colspan=2 class=DumpHdr>Headers</td></tr>

");

			foreach (string key in Request.Headers)
			{
				dump.AppendFormat(
					"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
					i % 2 == 0 ? "2" : "", HttpUtility.HtmlEncode(key), WrapString(Request.Headers[key]));
				i++;
			}
		}

		/// <remarks/>
		public static void DumpDictionary(object o, StringBuilder dump)
		{
			int i = 0;
			IDictionary dict = o as IDictionary;
			dump.Append("<table cellspacing=0>\n");
			foreach (object key in dict.Keys)
			{
				if (dict[key] != null)
				{
					if (dict[key] is ICollection || dict[key] is IDictionary)
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>{1}<br><font size=1 color=gray>{2}</font></td><td class=DumpItem{0}>\n",
							i % 2 == 0 ? "2" : "", key, dict[key].GetType());

						if (dict[key] is IDictionary)
							DumpDictionary(dict[key], dump);
						else
							DumpCollection(dict[key], dump);

						dump.Append("</td></tr>\n");
					}
					else
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
							i % 2 == 0 ? "2" : "", key, WrapString(dict[key].ToString()));
					}
				}
				else
				{
					dump.AppendFormat(
						"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>&lt;&lt;NULL&gt;&gt;</td></tr>\n",
						i % 2 == 0 ? "2" : "", key);
				}
				i++;
			}
			dump.Append("</table>");
		}

		/// <remarks/>
		public static void DumpCollection(object o, StringBuilder dump)
		{
			ICollection c = o as ICollection;
			IEnumerator e = c.GetEnumerator();
			int i = 0;
			int j = 0;
			
			dump.Append("<table cellspacing=0>\n");
			
			while (e.MoveNext())
			{
				if (e.Current != null)
				{
					if (e.Current is ICollection || e.Current is IDictionary)
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>Index #{1}<br><font size=1 color=gray>{2}</font></td><td class=DumpValue{0}>\n",
							j % 2 == 0 ? "2" : "", i, e.Current.GetType());

						if (e.Current is IDictionary)
							DumpDictionary(e.Current, dump);
						else
							DumpCollection(e.Current, dump);

						dump.AppendFormat("</td></tr>\n");
					}
					else
					{
						dump.AppendFormat(
							"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>{2}</td></tr>\n",
							j % 2 == 0 ? "2" : "", i, WrapString(e.Current.ToString()));
					}
				}
				else
				{
					dump.AppendFormat(
						"<tr><td valign=top class=DumpItem{0}>{1}</td><td class=DumpValue{0}>&lt;&lt;NULL&gt;&gt;</td></tr>\n",
						j % 2 == 0 ? "2" : "", i);
				}
				i++;
				j++;
			}

			dump.Append("</table>");
		}

		private const int WrapLength = 60;

		private static string WrapString(string str, int intLen)
		{
			if (str != null)
			{
				if (str.Length > intLen)
				{
					StringBuilder rv = new StringBuilder();

					int i = 0;
					do
					{
						rv.Append(HttpUtility.HtmlEncode(str.Substring(i, intLen)));
						rv.Append("_<br>\n");
						i += intLen;
					} while (i < str.Length - intLen);
					rv.Append(HttpUtility.HtmlEncode(str.Substring(i)));
					rv.Append("_<br>\n");
					return rv.ToString();
				}
				else
					return HttpUtility.HtmlEncode(str);
			}
			return "&lt;&lt;NULL&gt;&gt;";
		}

		internal static string WrapString(string str)
		{
			return WrapString(str, WrapLength);
		}

		private static void DumpSql(string strSql) 
		{
			strSql = HttpUtility.HtmlEncode(strSql);
			strSql = strSql.Replace("{call", "{<font color=\"#0000FF\">call</font>");
			strSql = strSql.Replace("{", "<font color=\"#0000FF\">{</font><b>");
			strSql = strSql.Replace("}", "<font color=\"#0000FF\">}</font>");
			strSql = strSql.Replace("(", "</b><font color=\"#0000FF\">(</font>");
			strSql = strSql.Replace(")", "</dd><font color=\"#0000FF\">)</font>");
			strSql = strSql.Replace(",", "<font color=\"#000077\">,</font>");
            Response.Write("<pre>" + strSql + "</pre>\n");
		}

		#endregion


		#region Tracing

		/// <summary>
		/// Writes diagnostic trace messages, including automatic object indentation, to the Trace collection of HttpContext.Current, enabling you to determine how the code is executing.
		/// </summary>
		/// <param name="category">A category name used to organize the output.</param>
		/// <param name="message">The trace message.</param>
		/// <param name="ex">Any exception that may be caught.</param>
		[Conditional("TRACE")]
		public static void Trace(string category, string message, Exception ex)
		{
			if (!IsWebApplication)
				return;
			Context.Trace.Write(category, message, ex);
		}

		/// <summary>
		/// Writes diagnostic trace messages, including automatic object indentation, to the Trace collection of HttpContext.Current, enabling you to determine how the code is executing.
		/// </summary>
		/// <param name="category">A category name used to organize the output.</param>
		/// <param name="message">The trace message.</param>
		[Conditional("TRACE")]
		public static void Trace(string category, string message)
		{
			Trace(category, message, null);
		}

		/// <summary>
		/// Writes diagnostic trace messages, including automatic object indentation, to the Trace collection of HttpContext.Current, enabling you to determine how the code is executing.
		/// </summary>
		/// <param name="message">The trace message.</param>
		[Conditional("TRACE")]
		public static void Trace(string message)
		{
			Trace(null, message, null);
		}

		/// <summary>
		/// Writes diagnostic trace messages, including automatic object indentation, to the Trace collection of HttpContext.Current, enabling you to determine how the code is executing.  Formats the message using string.Format.
		/// </summary>
		/// <param name="category">A category name used to organize the output.</param>
		/// <param name="message">The trace message.</param>
		/// <param name="ex">Any exception that may be caught.</param>
		/// <param name="args">Zero or more objects to format.</param>
		[Conditional("TRACE")]
		public static void TraceFormat(string category, string message, Exception ex, params object[] args)
		{
			Trace(category, string.Format(message, args), ex);
		}

		/// <summary>
		/// Writes diagnostic trace messages, including automatic object indentation, to the Trace collection of HttpContext.Current, enabling you to determine how the code is executing.  Formats the message using string.Format.
		/// </summary>
		/// <param name="category">A category name used to organize the output.</param>
		/// <param name="message">The trace message.</param>
		/// <param name="args">Zero or more objects to format.</param>
		[Conditional("TRACE")]
		public static void TraceFormat(string category, string message, params object[] args)
		{
			Trace(category, string.Format(message, args));
		}

		#endregion
	}
}
