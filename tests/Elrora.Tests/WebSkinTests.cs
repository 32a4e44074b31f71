/*
 * Tests the WebSkin controls in two ways: by requesting pages from a served application folder,
 * and by calling the controls and StringUtility directly. AppUrl builds that folder once per test
 * process. It copies the WebSkin folder, puts three assemblies in its bin, replaces [AppPath] in
 * every skin XML file, and writes three extra pages before handing the folder to TestHost.Serve.
 * Request and Post both go through AppUrl, so whichever test runs first pays for the setup and the
 * rest reuse the same URL. Post first makes a GET to collect the page's hidden fields, then posts
 * them back with the form values.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using Elrora.WebSkin;
using Xunit;

namespace Elrora.Tests
{
	/// <summary>
	/// ExampleSkinnedPage.aspx served from an application folder made as Setup makes it: the WebSkin
	/// folder with [AppPath] replaced and the assemblies in its bin.
	/// </summary>
	public class WebSkinTests
	{
		/// <summary>
		/// Holds the URL returned by TestHost.Serve; it stays null until AppUrl is first read, then
		/// every test in the class shares it for the rest of the process.
		/// </summary>
		private static string _url;

		private static string AppUrl
		{
			get
			{
				// The lock makes concurrent first reads build and serve a single folder; without
				// it, two tests could each create a folder and overwrite _url with the other's
				// URL.
				lock (typeof(WebSkinTests))
				{
					if (_url == null)
					{
						// A fresh GUID per process keeps this folder apart from any folder left in
						// the temp directory by an earlier run.
						string app = Path.Combine(Path.GetTempPath(), "webskin-" + Guid.NewGuid().ToString("N"));
						TestHost.CopyFolder(Path.Combine(TestHost.RepoRoot, "Elrora.WebSkin", "WebSkin"), app);
						Directory.CreateDirectory(Path.Combine(app, "bin"));
						// The assemblies are copied from the test run's own base directory, so
						// they must be built next to the test assembly.
						foreach (string dll in new string[] { "Elrora.dll", "Elrora.WebSkin.dll", "Elrora.Licensing.dll" })
							File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(app, "bin", dll));
						// Replacing [AppPath] with the virtual path /webskin/ is what makes the
						// skin's stylesheet link come out as /webskin/Skins/Default/Skin.css,
						// which the Generic test checks.
						foreach (string file in Directory.GetFiles(Path.Combine(app, "Skins"), "*.xml", SearchOption.AllDirectories))
							File.WriteAllText(file, File.ReadAllText(file).Replace("[AppPath]", "/webskin/"));
						// Misplaced.aspx holds a Content whose Target names no Target control on
						// the page, for the test that expects a 500 response.
						File.WriteAllText(Path.Combine(app, "Misplaced.aspx"), "<%@ Page Language=\"C#\" %>\n"
							+ "<%@ Register TagPrefix=\"webskin\" Namespace=\"Elrora.WebSkin.WebControls\" Assembly=\"Elrora.WebSkin\" %>\n"
							+ "<webskin:Content runat=\"server\" Target=\"Nowhere\">text</webskin:Content>\n");
						File.WriteAllText(Path.Combine(app, "External.htm"), "<p>External text</p>");
						// External.aspx sets the title in Page_Load and copies PageContext's title
						// into Shown at OnPreRenderComplete, so the rendered title shows whether
						// loading External.htm with ParseExternalTitle off changed it.
						File.WriteAllText(Path.Combine(app, "External.aspx"), "<%@ Page Language=\"C#\" %>\n"
							+ "<%@ Register TagPrefix=\"webskin\" Namespace=\"Elrora.WebSkin.WebControls\" Assembly=\"Elrora.WebSkin\" %>\n"
							+ "<script runat=\"server\">void Page_Load(object s, EventArgs e) { Elrora.Web.UI.PageContext.Context.Title = \"Set by the page\"; }\n"
							+ "protected override void OnPreRenderComplete(EventArgs e) { Shown.Text = Elrora.Web.UI.PageContext.Context.Title; }</script>\n"
							+ "<webskin:Target ID=\"Main\" runat=\"server\" />\n"
							+ "<webskin:Content runat=\"server\" Target=\"Main\" ContentSource=\"External.htm\" ParseExternalTitle=\"false\" />\n"
							+ "<title><asp:Literal ID=\"Shown\" runat=\"server\" /></title>\n");
						// The virtual path /webskin matches the /webskin/ written into the skin
						// XML above.
						_url = TestHost.Serve("/webskin", app);
					}
					return _url;
				}
			}
		}

		private static string Request(string page, string form = null)
		{
			// Only the body is returned; tests that need the status code call TestHost.Request
			// themselves.
			return TestHost.Request(AppUrl + page, form).Body;
		}

		private static string Post(string name, string card, string email, string confirm)
		{
			StringBuilder form = new StringBuilder();
			// The regex picks every hidden field whose name starts with two underscores, such as
			// __VIEWSTATE, from a fresh GET; posting them back lets ASP.NET accept the request as
			// a postback of that page, and the trailing '&' joins them to the fields added next.
			foreach (Match hidden in Regex.Matches(Request("ExampleSkinnedPage.aspx"), "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
				form.Append(hidden.Groups[1].Value + "=" + Uri.EscapeDataString(hidden.Groups[2].Value) + "&");
			form.Append("Name=" + Uri.EscapeDataString(name) + "&Card=" + Uri.EscapeDataString(card));
			// Submit=Submit is what a browser adds when that button is the one clicked, which is
			// how ASP.NET knows to raise its click.
			form.Append("&Email=" + Uri.EscapeDataString(email) + "&Confirm=" + Uri.EscapeDataString(confirm) + "&Submit=Submit");
			return Request("ExampleSkinnedPage.aspx", form.ToString());
		}

		[Fact]
		public void Content_is_placed_on_its_target_in_priority_order()
		{
			string page = Request("ExampleSkinnedPage.aspx");

			// Requiring first > 0 also rules out -1, so the order checks below cannot pass on a
			// missing string.
			int first = page.IndexOf("First on Top");
			Assert.True(first > 0 && first < page.IndexOf("Second on Top"));
			Assert.True(page.IndexOf("Second on Top") < page.IndexOf("class=\"Generic\""));
		}

		[Fact]
		public void External_content_is_placed_and_kept_from_cache_without_taking_the_page_title()
		{
			// The first request fills whatever is cached for External.aspx; only the second one,
			// which can be served from that cache, is checked.
			Request("External.aspx");
			string cached = Request("External.aspx");

			Assert.Contains("<p>External text</p>", cached);
			Assert.Contains("<title>Set by the page</title>", cached);
		}

		[Fact]
		public void Properties_reset_to_their_null_default_in_the_designer()
		{
			Elrora.WebSkin.WebControls.Content content = new Elrora.WebSkin.WebControls.Content();
			Elrora.WebSkin.WebControls.CompareValidator validator = new Elrora.WebSkin.WebControls.CompareValidator();
			content.ContentSource = "External.htm";
			validator.ControlToCompare = validator.ControlToCompareLabel = validator.ControlToValidateLabel = "Email";

			// ResetValue through TypeDescriptor is the same call the designer's Reset command
			// makes, so the asserts below show what each property's declared default is.
			TypeDescriptor.GetProperties(content)["ContentSource"].ResetValue(content);
			foreach (string name in new string[] { "ControlToCompare", "ControlToCompareLabel", "ControlToValidateLabel" })
				TypeDescriptor.GetProperties(validator)[name].ResetValue(validator);

			Assert.Null(content.ContentSource);
			// The ?? chain gives null only when all three properties are null.
			Assert.Null(validator.ControlToCompare ?? validator.ControlToCompareLabel ?? validator.ControlToValidateLabel);
		}

		[Fact]
		public void Content_off_any_target_fails_the_page()
		{
			// Calls TestHost.Request directly because the Request helper drops the status code.
			TestHost.Answer answer = TestHost.Request(AppUrl + "Misplaced.aspx");

			Assert.Equal(500, answer.Status);
			Assert.Contains("ElroraException", answer.Body);
		}

		[Fact]
		public void Generic_is_rendered_by_the_skin_template_from_its_xml()
		{
			string page = Request("ExampleSkinnedPage.aspx");

			Assert.Contains("<h2>Welcome</h2>", page);
			Assert.Contains("rendered by the skin's Generic template", page);
			Assert.Contains("href=\"/webskin/Skins/Default/Skin.css\"", page);
		}

		[Fact]
		public void The_validators_accept_good_input_and_report_bad_input_on_postback()
		{
			string good = Post("Ann", "4111 1111 1111 1111", "ann@example.com", "ann@example.com");
			Assert.Contains("The form is valid.", good);
			Assert.DoesNotContain("Please enter", good);

			// Each bad value targets one validator: an empty name, a card number with its last
			// digit changed, and an e-mail confirmation that does not match.
			string bad = Post("", "4111 1111 1111 1112", "ann@example.com", "bob@example.com");
			Assert.DoesNotContain("The form is valid.", bad);
			Assert.Contains("Please enter your name.", bad);
			Assert.Contains("Please enter a valid card number.", bad);
			Assert.Contains("The e-mail addresses differ.", bad);
		}

		[Fact]
		public void Card_numbers_need_their_format_check_digit_and_an_allowed_type()
		{
			// Worked through the usual mod-10 check digit, 4111111111111111 sums to 30, which is
			// divisible by 10, while the same number ending in 2 sums to 31. Hyphens and spaces
			// are both accepted as separators.
			Assert.True(StringUtility.ValidateCreditCard("4111-1111-1111-1111", CreditCardType.Visa));
			Assert.False(StringUtility.ValidateCreditCard("4111 1111 1111 1112", CreditCardType.Visa));
			Assert.False(StringUtility.ValidateCreditCard("4111 1111 1111 111x", CreditCardType.Visa));
			Assert.False(StringUtility.ValidateCreditCard("41111", CreditCardType.Visa));
			Assert.True(StringUtility.ValidateCreditCard("378282246310005", CreditCardType.AmericanExpress));
			// CreditCardType values combine with |. An American Express number fails when only
			// Visa and MasterCard are allowed, even though its check digit is good.
			Assert.False(StringUtility.ValidateCreditCard("378282246310005", CreditCardType.Visa | CreditCardType.MasterCard));
			Assert.True(StringUtility.ValidateCreditCard("5555555555554444", CreditCardType.MasterCard));
			Assert.True(StringUtility.ValidateCreditCard("30569309025904", CreditCardType.DinersClub));
			Assert.True(StringUtility.ValidateCreditCard("30569309025904", CreditCardType.CarteBlanche));
			// 9999999999999995 passes the mod-10 check (sum 140) yet fails under Any and passes
			// under Other, so Any does not cover Other.
			Assert.False(StringUtility.ValidateCreditCard("9999999999999995", CreditCardType.Any));
			Assert.True(StringUtility.ValidateCreditCard("9999999999999995", CreditCardType.Other));
		}

		/// <summary>Reaches the comparison of the validators.</summary>
		private class Comparison : Elrora.WebSkin.WebControls.CompareValidator
		{
			/// <summary>
			/// Forwards to the protected static Compare of CompareValidator. With the last flag
			/// left at true, "Ann" and "ann" are unequal; passing false makes them equal.
			/// </summary>
			public static bool Run(string left, string right, ValidationCompareOperator op, ValidationDataType type, bool content = true)
			{
				return Compare(left, right, op, type, content);
			}
		}

		[Fact]
		public void Values_are_compared_as_their_type_and_strings_by_content_unless_told_otherwise()
		{
			// Read as integers, "007" equals "7" and 9 is less than 10. Read as strings, "9" is
			// not less than "10" because '9' sorts after '1'. DataTypeCheck ignores the right
			// value, so null is passed there.
			Assert.True(Comparison.Run("007", "7", ValidationCompareOperator.Equal, ValidationDataType.Integer));
			Assert.True(Comparison.Run("9", "10", ValidationCompareOperator.LessThan, ValidationDataType.Integer));
			Assert.False(Comparison.Run("9", "10", ValidationCompareOperator.LessThan, ValidationDataType.String));
			Assert.False(Comparison.Run("x", null, ValidationCompareOperator.DataTypeCheck, ValidationDataType.Integer));
			Assert.False(Comparison.Run("Ann", "ann", ValidationCompareOperator.Equal, ValidationDataType.String));
			Assert.True(Comparison.Run("Ann", "ann", ValidationCompareOperator.Equal, ValidationDataType.String, false));
		}
	}
}
