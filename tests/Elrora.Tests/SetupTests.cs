/*
 * Drives the Setup wizard end to end through its own buttons, text boxes and radio buttons, and
 * checks both the steps it stops on and the files it leaves in a temporary application root. The
 * constructor builds that root, makes the package folder the current directory, shows the wizard
 * and starts a DialogAnswerer that clicks OK on each message box and records its text. Tests move
 * through steps with Next, and after the work step they pump messages until the step changes.
 * Dispose stops the answerer, closes the wizard, restores the directory and deletes everything
 * under _dir.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Elrora.Tests
{
	/// <summary>
	/// Drives the real Setup wizard, run from its package folder (beside Setup.exe) as the current
	/// directory, on a temporary application folder.
	/// </summary>
	public class SetupTests : IDisposable
	{
		/// <summary>
		/// Per-test folder that holds the application root, and in one test the registry and
		/// licence file too; Dispose deletes it recursively.
		/// </summary>
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N"));
		private readonly string _root;
		/// <summary>
		/// Saved before the constructor switches to the package folder, so Dispose can restore it
		/// for later tests.
		/// </summary>
		private readonly string _cwd = Environment.CurrentDirectory;
		private readonly Setup.Setup _setup;
		private readonly DialogAnswerer _answerer;

		public SetupTests()
		{
			// A minimal existing application, a bin folder and one page, so the ApplicationRoot
			// step accepts it and the copied DLLs have a bin to land in.
			_root = Path.Combine(_dir, "WebApplication1");
			Directory.CreateDirectory(Path.Combine(_root, "bin"));
			File.WriteAllText(Path.Combine(_root, "Default.aspx"), "<%@ Page %>");
			// Relative paths such as "Elrora.dll" and "WebSkin/Skins" in the asserts below resolve
			// against this folder.
			Environment.CurrentDirectory = Package;
			// Ui is set up first, so the wizard leaves no Windows Forms context on this pool thread.
			Ui.PumpUntil(() => true);
			_setup = new Setup.Setup();
			// Passing _setup as an ignored form keeps the wizard itself from being answered; any
			// form that is not a MessageBoxForm gets null and stays open.
			_answerer = new DialogAnswerer(f => f.GetType().Name == "MessageBoxForm" ? "OK" : null, _setup);
			_setup.Show();
		}

		public void Dispose()
		{
			// The answerer's timer is stopped before the wizard goes, so no tick runs against
			// disposed forms.
			_answerer.Dispose();
			_setup.Dispose();
			Environment.CurrentDirectory = _cwd;
			Directory.Delete(_dir, true);
		}

		/// <summary>The package folder the build lays out beside Setup.exe.</summary>
		private static string Package
		{
			// TrimEnd('/') keeps GetFileName from returning empty, so a test base of
			// ".../bin/Debug/" maps to "Setup/src/bin/Debug".
			get { return Path.Combine(TestHost.RepoRoot, "Setup", "src", "bin", Path.GetFileName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'))); }
		}

		private string Step
		{
			// The key the wizard files its active step under, such as "WebSite", "Work", "Finish"
			// or "Incomplete".
			get { return _setup.Steps.KeyOf(_setup.ActiveStep); }
		}

		private void Next()
		{
			Ui.Click(_setup, "Next >>");
		}

		private void Choose(string radioButton)
		{
			// Takes the first radio button of the active step whose text matches exactly.
			Ui.Find<RadioButton>(_setup.ActiveStep, r => r.Text == radioButton).PerformClick();
		}

		/// <summary>Enters the base URL and the root, passing Welcome, WebSite and ApplicationRoot.</summary>
		private void EnterSite(string url)
		{
			Next();
			// The first editable text box is the URL; read-only ones on the step are skipped.
			Ui.Find<TextBox>(_setup.ActiveStep, t => !t.ReadOnly).Text = url;
			Next();
			Ui.Find<TextBox>(_setup.ActiveStep).Text = _root;
			Next();
		}

		private string[] Tree(string folder)
		{
			// Paths relative to the folder, sorted, so two snapshots of one tree compare as equal
			// strings.
			return Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories).Select(p => p.Substring(folder.Length)).OrderBy(p => p).ToArray();
		}

		[Fact]
		public void Refuses_an_empty_url_and_a_root_that_does_not_exist_with_their_own_messages()
		{
			Next();
			TextBox url = Ui.Find<TextBox>(_setup.ActiveStep, t => !t.ReadOnly);
			url.Text = "";
			Next();
			// A refused step leaves the wizard where it was, so the same text box can be filled
			// again.
			Assert.Equal("WebSite", Step);
			url.Text = "http://localhost/";
			Next();
			Ui.Find<TextBox>(_setup.ActiveStep).Text = Path.Combine(_dir, "missing");
			Next();
			Assert.Equal("ApplicationRoot", Step);

			// One message per refusal, in the order the refusals happened.
			Assert.Equal(2, _answerer.Seen.Count);
			Assert.Contains("Please enter the base URL of your application.", _answerer.Seen[0]);
			Assert.Contains("missing' does not exist. You must select the folder of an existing application.", _answerer.Seen[1]);
		}

		[Fact]
		public void Adds_the_product_to_the_application_and_reaches_finish()
		{
			// The folder the registry key below points to; the wizard is expected to copy the DLLs
			// into its bin.
			string vs = Path.Combine(_dir, "PublicAssemblies");
			// Mono's registry keeps HKLM under MONO_REGISTRY_PATH, read when the registry is first used.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_dir, "registry"));
			// The key's default value (null name) holds the folder path.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\VisualStudio\7.0\AssemblyFolders\PublicAssemblies"))
				key.SetValue(null, vs);
			string license = Path.Combine(_dir, "License.lic");
			File.WriteAllText(license, "licence");

			EnterSite("http://localhost/WebApplication1");
			Choose("VisualStudio.NET");
			Next();
			Choose("Production License");
			Ui.Find<TextBox>(_setup.ActiveStep).Text = license;
			Next();

			// The step before Work lists what the wizard is about to do.
			string summary = Ui.Find<TextBox>(_setup.ActiveStep).Text;
			Assert.Contains("Copy file 'Elrora.WebSkin.dll'", summary);
			Assert.Contains("Fix  Skin AppPaths", summary);
			Assert.Contains("Install Production License", summary);
			Next();
			// The work runs while messages are pumped; the answerer's timer ticks there too.
			Ui.PumpUntil(() => Step != "Work");
			Assert.Equal("Finish", Step);

			foreach (string dll in new string[] { "Elrora.dll", "Elrora.WebSkin.dll", "Elrora.Licensing.dll" })
			{
				Assert.Equal(File.ReadAllBytes(dll), File.ReadAllBytes(Path.Combine(_root, "bin", dll)));
				Assert.True(File.Exists(Path.Combine(vs, "bin", dll)));
			}
			Assert.Equal("licence", File.ReadAllText(Path.Combine(_root, "bin", "License.lic")));
			Assert.True(File.Exists(Path.Combine(_root, "ExampleSkinnedPage.aspx")));
			string[] skins = Directory.GetFiles(Path.Combine(_root, "Skins"), "*.xml", SearchOption.AllDirectories);
			// Every skin in the package must arrive, so the counts match.
			Assert.Equal(Directory.GetFiles(Path.Combine("WebSkin", "Skins"), "*.xml", SearchOption.AllDirectories).Length, skins.Length);
			foreach (string skin in skins)
			{
				string text = File.ReadAllText(skin);
				// Each [AppPath] placeholder is replaced by the path of the entered URL, here
				// "/WebApplication1/".
				Assert.DoesNotContain("[AppPath]", text);
				Assert.Contains("/WebApplication1/", text);
			}

			// Unchecked so that Finish does nothing beyond closing the wizard.
			Ui.Find<CheckBox>(_setup.ActiveStep).Checked = false;
			Ui.Click(_setup, "Finish");
			// AutoKill: Application.Exit closes and disposes every open form of the process.
			Assert.True(_setup.IsDisposed);
		}

		[Fact]
		public void A_refused_free_licence_download_rolls_back_to_incomplete_leaving_the_root_as_it_was()
		{
			// Starts the host stand-in, the proxy that serves the vendor's licence site.
			Assert.NotEqual(0, TestHost.Host.Port);
			// Snapshot taken before the wizard touches the root, to prove the rollback afterwards.
			string[] before = Tree(_root);

			EnterSite("http://localhost/");
			Choose("None");
			Next();
			Next();
			Next();
			Ui.PumpUntil(() => Step != "Work");

			// The refused download ends on Incomplete rather than Finish, and the answerer records
			// its message.
			Assert.Equal("Incomplete", Step);
			Assert.Contains(_answerer.Seen, text => text.Contains("Could not download file"));
			Assert.Equal(string.Join("\n", before), string.Join("\n", Tree(_root)));
		}
	}
}
