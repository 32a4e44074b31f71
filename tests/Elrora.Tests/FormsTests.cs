/*
 * Drives the library's Windows Forms dialogs, painted controls, update form and wizard, each test
 * under a temporary folder. Modal dialogs are answered through a DialogAnswerer: the function
 * given to it sees each form that opens and either returns null to leave that form alone or
 * returns the text of the button to press. As the asserts here use it, Seen holds the text of each
 * form it answered, in order. The update and download tests need the HTTP host in TestHost.Host,
 * and they steer requests by swapping WebRequest.DefaultWebProxy, which they restore afterwards.
 * The task tests build a Confirm, Work, Done and Incomplete wizard through RunTasks, then check
 * the files and folders left on disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using Elrora.Windows.Forms;
using Elrora.Windows.Forms.Wizard;
using Xunit;

namespace Elrora.Tests
{
	public class FormsTests : TempFolderTests
	{
		[Fact]
		public void InputBox_returns_the_text_typed_on_OK_and_null_on_Cancel()
		{
			using (new DialogAnswerer(f =>
			{
				if (!(f is InputBox))
					return null;
				Ui.Find<TextBox>(f).Text = "typed";
				// The text box is filled for both dialogs, so the second Show (title "Other") can
				// only return null because Cancel was pressed, not because the text was empty.
				return f.Text == "Name" ? "OK" : "Cancel";
			}))
			{
				Assert.Equal("typed", InputBox.Show(null, "Your name?", "Name", "initial"));
				Assert.Null(InputBox.Show(null, "Your name?", "Other", "initial"));
			}
		}

		[Fact]
		public void CopyFilePrompt_lists_the_existing_file_above_the_new_one_and_returns_the_button_pressed()
		{
			// 512 one-byte characters show as "0.5 KB" and 1536 as "1.5 KB" (1536 / 1024), so the
			// two file rows can be told apart by their size labels. The existing file is written
			// second, so it is the newer one.
			string source = WriteFile("source/a.txt", new string('s', 512));
			string existing = WriteFile("target/a.txt", new string('e', 1536));
			int existingTop = 0, newTop = 0, withThisOneTop = 0;
			string existingName = null;
			// Starts true, so the assert after the second prompt proves that this dialog's Yes to
			// All button was disabled.
			bool toAllEnabled = true;
			using (DialogAnswerer answerer = new DialogAnswerer(f =>
			{
				if (!(f is CopyFilePrompt))
					return null;
				existingTop = Ui.Find<Label>(f, l => l.Text.StartsWith("1.5 KB")).Top;
				existingName = Ui.Find<Label>(f, l => l.Text.StartsWith("1.5 KB")).Name;
				newTop = Ui.Find<Label>(f, l => l.Text.StartsWith("0.5 KB")).Top;
				withThisOneTop = Ui.Find<Label>(f, l => l.Text == "with this one?").Top;
				toAllEnabled = Ui.Find<Button>(f, b => b.Text == "Yes to &All").Enabled;
				return toAllEnabled ? "Yes to All" : "Cancel";
			}))
			{
				Assert.Equal(FilePromptResult.YesToAll, CopyFilePrompt.Prompt(source, existing, true, true));
				Assert.Contains("a file named 'a.txt' that is newer", answerer.Seen[0]);
				Assert.True(existingTop < withThisOneTop && withThisOneTop < newTop);
				Assert.Equal("_oldFile", existingName);

				// With both flags false, the button is disabled, the answer falls to Cancel and
				// the prompt no longer calls the file newer.
				Assert.Equal(FilePromptResult.Cancel, CopyFilePrompt.Prompt(source, existing, false, false));
				Assert.False(toAllEnabled);
				Assert.DoesNotContain("newer", answerer.Seen[1]);
			}
		}

		[Fact]
		public void BrowseForFolderPrompt_returns_the_folder_chosen_in_the_folder_browser()
		{
			string chosen = Directory.CreateDirectory(Path.Combine(_dir, "chosen")).FullName;
			BrowseForFolderPrompt prompt = new BrowseForFolderPrompt();
			prompt.Folder = _dir;
			using (new DialogAnswerer(f =>
			{
				// Down the tree from the desktop through My Computer to the folder, as a user clicks.
				TreeView tree = Ui.Find<TreeView>(f);
				if (tree == null)
					return null;
				TreeNode node = tree.Nodes[0];
				while ((string)node.Tag != chosen)
				{
					node.Expand();
					TreeNode[] children = node.Nodes.Cast<TreeNode>().ToArray();
					node = children.FirstOrDefault(n => (chosen + "/").StartsWith(((string)n.Tag).TrimEnd('/') + "/"))
						?? children.First(n => (string)n.Tag == "MyComputer://");
				}
				tree.SelectedNode = node;
				return "OK";
			}))
			{
				Assert.Equal(DialogResult.OK, prompt.ShowDialog(null));
			}
			// The trailing slash is trimmed because the selected node's path may end in one.
			Assert.Equal(chosen, prompt.Folder.TrimEnd('/'));
		}

		[Fact]
		public void PromptForCredentials_logs_a_known_local_user_on_and_refuses_others()
		{
			// OK is pressed on every credentials prompt, so PromptAndLogon logs on with the name
			// and password passed in.
			using (new DialogAnswerer(f => f is PromptForCredentials ? "OK" : null))
			{
				WindowsIdentity identity = PromptForCredentials.PromptAndLogon(Environment.UserName, "secret", "", false);
				Assert.Equal(Environment.UserName, identity.Name);

				ExternalException refused = Assert.Throws<ExternalException>(() => PromptForCredentials.PromptAndLogon("no-such-user-here", "secret", "", false));
				Assert.Equal(unchecked((int)0x8007052E), refused.ErrorCode); // ERROR_LOGON_FAILURE (1326) as an HRESULT
				// The refusal's error code is still the thread's last error; a good logon after it succeeds.
				Assert.Equal(Environment.UserName, PromptForCredentials.PromptAndLogon(Environment.UserName, "secret", "", false).Name);
			}
		}

		[Fact]
		public void AboutEditor_opens_the_About_box_with_the_loaded_assemblies_the_product_and_no_licence()
		{
			string text = null;
			string[] elrora = null;
			using (new DialogAnswerer(f =>
			{
				// The text is recorded before the type check, so after the dialog closes it holds
				// the text of the last form seen, the About box.
				text = Ui.TextOf(f);
				if (!(f is AboutForm) || !text.Contains("N/A"))
					return null;
				ListViewItem item = Ui.Find<ListView>(f).Items.Cast<ListViewItem>().First(i => i.Text == "Elrora");
				elrora = item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
				return "Close";
			}))
			{
				// The editor only shows the About box. It changes no value and returns null.
				Assert.Null(new AboutEditor().EditValue(new Context(new Line(), null), null, typeof(Line)));
			}
			Assert.Contains("About Elrora", text);
			Assert.Contains("Utilities, Windows Forms dialogs and controls", text);
			Assert.Contains("1.0.0.0", text);
			// The row for Elrora holds the name, two version columns and then the assembly path.
			Assert.Equal(new[] { "Elrora", "1.0.0.0", "1.0.0.0" }, elrora.Take(3));
			Assert.EndsWith("/Elrora.dll", elrora[3]);

			// This test assembly has no description attribute; its About box opens all the same.
			using (new DialogAnswerer(f => f is AboutForm && Ui.TextOf(f).Contains("N/A") ? "Close" : null))
				Assert.Null(new AboutEditor().EditValue(new Context(new Line(), null), null, typeof(FormsTests)));
		}

		/// <summary>Shows the updates form for Elrora and pumps until its progress text starts as given.</summary>
		private static UpdatesForm ShowUpdates(string expected)
		{
			UpdatesForm form = new UpdatesForm(typeof(AboutForm).Assembly);
			form.Show();
			// Show is modeless, so messages are pumped until the background check writes the
			// wanted status into the progress label.
			Ui.PumpUntil(() => Ui.Find<Label>(form, l => l.Name == "_progressLabel").Text.StartsWith(expected));
			return form;
		}

		[Fact]
		public void UpdatesForm_finds_a_newer_file_on_the_update_site_downloads_it_and_offers_to_install_it()
		{
			Assert.NotNull(TestHost.Host);
			string downloaded = Path.Combine(Path.GetTempPath(), "ElroraUpdate.txt");
			using (UpdatesForm form = ShowUpdates("Updates are available."))
			{
				Ui.Click(form, "Download");
				Ui.PumpUntil(() => Ui.Find<Label>(form, l => l.Name == "_progressLabel").Text.StartsWith("Updates downloaded."));
				Assert.NotNull(Ui.Find<Button>(form, b => b.Text == "&Install" && b.Enabled));
			}
			Assert.StartsWith("Elrora update", File.ReadAllText(downloaded));
			File.Delete(downloaded);

			// A server that sends no content length, then one that can't be reached.
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			// Port 0 lets the system choose a free port. The listener answers a single connection.
			System.Net.Sockets.TcpListener server = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			server.Start();
			server.BeginAcceptTcpClient(r =>
			{
				using (System.Net.Sockets.TcpClient client = server.EndAcceptTcpClient(r))
				using (StreamReader request = new StreamReader(client.GetStream()))
				{
					// Reads up to the blank line that ends the request head, so the answer goes
					// out only after the whole request has arrived. The answer has no
					// Content-Length, so its body ends when the connection closes.
					while (!string.IsNullOrEmpty(request.ReadLine())) { }
					byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Disposition: attachment; filename=ElroraUpdate.txt\r\n\r\nElrora update without a length");
					client.GetStream().Write(answer, 0, answer.Length);
				}
			}, null);
			try
			{
				using (DialogAnswerer answerer = new DialogAnswerer(f => f.GetType().Name == "MessageBoxForm" ? "OK" : null))
				{
					using (UpdatesForm form = ShowUpdates("Updates are available."))
					{
						// The proxy is swapped only after the check has found updates, so only the
						// download goes to the bare server.
						WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
						Ui.Click(form, "Download");
						Ui.PumpUntil(() => Ui.Find<Label>(form, l => l.Name == "_progressLabel").Text.StartsWith("Updates downloaded."));
					}
					Assert.Equal("Elrora update without a length", File.ReadAllText(downloaded));
					File.Delete(downloaded);

					WebRequest.DefaultWebProxy = proxy;
					using (UpdatesForm form = ShowUpdates("Updates are available."))
					{
						// Nothing listens on port 1, so the download fails, an error box is
						// answered, and the Download button comes back enabled.
						WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1/");
						Ui.Click(form, "Download");
						Ui.PumpUntil(() => answerer.Seen.Count == 1 && Ui.Find<Button>(form, b => b.Name == "_downloadInstall").Enabled);
						Assert.Contains("Could not download updates", answerer.Seen[0]);
						Assert.NotNull(Ui.Find<Button>(form, b => b.Text == "&Download"));
					}
				}
			}
			finally
			{
				// Restored even when an assert fails, so later tests reach the real host again.
				WebRequest.DefaultWebProxy = proxy;
				server.Stop();
			}
		}

		[Fact]
		public void UpdatesForm_reports_no_updates_when_the_update_site_cannot_be_reached()
		{
			IWebProxy proxy = TestHost.Host == null ? null : WebRequest.DefaultWebProxy;
			// The proxy on port 1 refuses connections, so the check fails and the form reports
			// that there are no updates.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1/");
			try
			{
				using (UpdatesForm form = ShowUpdates("No new updates available."))
					Assert.NotNull(Ui.Find<Button>(form, b => b.Text == "&Close"));
			}
			finally
			{
				WebRequest.DefaultWebProxy = proxy;
			}
		}

		private static Bitmap Paint(Control control)
		{
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			// Renders off screen into a bitmap the size of the control, so the control is never
			// shown.
			control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
			return bitmap;
		}

		private static bool HasDarkPixels(Bitmap bitmap)
		{
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f)
						return true;
			return false;
		}

		[Fact]
		public void Line_and_the_XP_controls_paint_themselves_without_a_theme_library()
		{
			// With no theme library, every paint below takes the unthemed drawing path.
			Assert.False(ThemeHelper.ThemesAvailable);
			using (Line line = new Line())
			using (XPCheckBox check = new XPCheckBox())
			using (XPGroupBox group = new XPGroupBox())
			using (XPTabPage page = new XPTabPage())
			{
				line.Height = 4;
				Bitmap painted = Paint(line);
				Assert.Equal(line.Shadow.ToArgb(), painted.GetPixel(50, 1).ToArgb());
				Assert.Equal(line.Highlight.ToArgb(), painted.GetPixel(50, 2).ToArgb());
				line.Beveled = false;
				Assert.Equal(line.Highlight.ToArgb(), Paint(line).GetPixel(50, 0).ToArgb());

				check.Text = "Check me";
				check.Checked = true;
				Assert.True(HasDarkPixels(Paint(check)));
				// The theme state a themed paint would use: CBS_CHECKEDNORMAL is 5 (9 is CBS_MIXEDNORMAL).
				Assert.Equal(5, typeof(XPCheckBox).GetMethod("GetStateId", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(check, null));
				group.Text = "Group";
				Assert.True(HasDarkPixels(Paint(group)));
				page.BackColor = Color.Khaki;
				page.Size = new Size(40, 40);
				// The pixel at (20, 20) is the centre of the 40 by 40 page, so the page must fill
				// its area with its BackColor.
				Assert.Equal(Color.Khaki.ToArgb(), Paint(page).GetPixel(20, 20).ToArgb());
			}
		}

		[Fact]
		public void The_wizard_steps_show_their_texts_and_the_licence_steps_allow_Next_only_once_accepted()
		{
			string rtf = WriteFile("licence.rtf", @"{\rtf1\ansi Licence terms here.\par}");
			string readme = WriteFile("readme.rtf", @"{\rtf1\ansi Read this first.\par}");
			string chosen = WriteFile("data/input.txt", "x");
			using (Wizard wizard = new Wizard())
			{
				// Each step is added with its key, the step and the key of the step that follows.
				wizard.Steps.Add("Splash", new SplashStep(), "Welcome");
				wizard.Steps.Add("Welcome", new WelcomeStep("Hello", "http://www.vendor.example/"), "Licence");
				wizard.Steps.Add("Licence", new LicenseStep(rtf, ""), "Eula");
				wizard.Steps.Add("Eula", new EndUserLicenseStep(), "Readme");
				ReadmeStep readmeStep = new ReadmeStep();
				readmeStep.Filename = readme;
				wizard.Steps.Add("Readme", readmeStep, "File");
				wizard.Steps.Add("File", new SelectFileStep(), "Done");
				wizard.Steps.Add("Done", new FinishStep());
				wizard.Show();

				Assert.Equal(WizardStyle.Splash, wizard.WizardStyle);
				Ui.Click(wizard, "Next >>");
				Assert.NotNull(Ui.Find<LinkLabel>(wizard.ActiveStep, l => l.Visible && l.Text == "http://www.vendor.example/"));
				Ui.Click(wizard, "Next >>");
				foreach (string step in new[] { "Licence", "Eula" })
				{
					if (step == "Licence")
						Assert.Contains("Licence terms here.", Ui.Find<RichTextBox>(wizard.ActiveStep).Text);
					// Next stays disabled on both licence steps until the Accept radio button is
					// checked.
					Assert.False(wizard.NextEnabled);
					Ui.Find<RadioButton>(wizard.ActiveStep, r => r.Text.StartsWith("I &Accept")).Checked = true;
					Assert.True(wizard.NextEnabled);
					Ui.Click(wizard, "Next >>");
				}
				Assert.Contains("Read this first.", Ui.Find<RichTextBox>(wizard.ActiveStep).Text);
				Ui.Click(wizard, "Next >>");

				// Mono's file dialog opens in the folder it last showed unless told otherwise; that folder may be gone.
				((OpenFileDialog)typeof(SelectFileStep).GetField("_fileOFD", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.GetValue(wizard.ActiveStep)).InitialDirectory = _dir;
				using (new DialogAnswerer(f =>
				{
					// The file name box is found by its exact ComboBox type and DropDown style,
					// which passes over derived combo boxes and drop-down lists. Forms without one
					// are left alone.
					ComboBox name = Ui.Find<ComboBox>(f, c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
					if (name == null)
						return null;
					name.Text = chosen;
					return "Open";
				}, wizard))
				{
					Ui.Click(wizard, "Browse...");
				}
				// The step's Folder property holds the full path of the chosen file.
				Assert.Equal(chosen, ((SelectFileStep)wizard.ActiveStep).Folder);
			}
		}

		/// <summary>Runs the tasks as one stage of a wizard's work (Confirm, Work, Done or Incomplete) and returns the last step.</summary>
		private static string RunTasks(params Task[] tasks)
		{
			Group group = new Group("Tasks");
			Stage stage = group.Stages.Add("tasks", "Tasks");
			for (int i = 0; i < tasks.Length; i++)
				stage.Tasks.Add("t" + i, tasks[i]);
			using (Wizard wizard = new Wizard())
			{
				wizard.Steps.Add("Confirm", new ConfirmStep(), "Work");
				wizard.Steps.Add("Work", new WorkStep(), "Done", "Confirm");
				wizard.Steps.Add("Done", new FinishStep());
				wizard.Steps.Add("Incomplete", new IncompleteStep());
				// This is the step the wizard shows when the work does not finish.
				wizard.IncompleteStep = "Incomplete";
				wizard.WizardData.Groups.Add("tasks", group);
				wizard.Show();
				Ui.Click(wizard, "Next >>");
				// Next on Confirm starts the work. Pumping continues until the wizard has left
				// Work, for Done or Incomplete, and that step's key is returned.
				Ui.PumpUntil(() => wizard.Steps.KeyOf(wizard.ActiveStep) != "Work");
				return wizard.Steps.KeyOf(wizard.ActiveStep);
			}
		}

		[Fact]
		public void The_file_folder_download_resource_and_GAC_tasks_do_their_work_in_a_wizard()
		{
			Assert.NotNull(TestHost.Host);
			string created = Path.Combine(_dir, "created");
			string written = Path.Combine(created, "sub", "notes.txt");
			string oldFile = WriteFile("old/a.txt", "a");
			string resource = Path.Combine(_dir, "copied.resources");
			// A strong-named assembly whose file name is not its name; InstallAs gives gacutil the right one.
			AssemblyName probe = new AssemblyName("ElroraGacProbe");
			// A fresh 1024-bit key pair gives the probe assembly a strong name on every run.
			probe.KeyPair = new StrongNameKeyPair(new RSACryptoServiceProvider(1024).ExportCspBlob(true));
			System.Reflection.Emit.AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(probe, System.Reflection.Emit.AssemblyBuilderAccess.Save, _dir);
			builder.DefineDynamicModule("ElroraGacProbe", "probe.dll");
			// Saved as probe.dll in the temporary folder, although the assembly is named
			// ElroraGacProbe.
			builder.Save("probe.dll");
			using (Stream expected = typeof(Setup.Setup).Assembly.GetManifestResourceStream("Setup.Setup.resources"))
			using (DialogAnswerer answerer = new DialogAnswerer(f => f.GetType().Name == "MessageBoxForm" ? "OK" : null))
			{
				Assert.Equal("Done", RunTasks(
					new CreateFolderTask(created),
					new WriteToFileTask(written, "hello", false),
					new DeleteFilesTask("old files", oldFile),
					new DeleteFolderTask(Path.Combine(_dir, "old"), true),
					new CopyManifestResourceTask(typeof(Setup.Setup), "Setup.resources", resource),
					new DownloadFileTask("http://www.downloads.example/Download.aspx?file=ElroraUpdate.txt", created),
					new InstallToGACTask(Path.Combine(_dir, "probe.dll"), "ElroraGacProbe.dll"),
					new RemoveFromGACTask("ElroraGacProbe"),
					new RemoveFromGACTask("NoSuchElroraAssembly")));
				// No message box appeared, so every task succeeded, including removing an assembly
				// that is not in the GAC.
				Assert.Empty(answerer.Seen);
				Assert.Equal("hello", File.ReadAllText(written));
				Assert.False(Directory.Exists(Path.Combine(_dir, "old")));
				// The copied resource file must be as long as the embedded resource stream.
				Assert.Equal(expected.Length, new FileInfo(resource).Length);
				Assert.StartsWith("Elrora update", File.ReadAllText(Path.Combine(created, "ElroraUpdate.txt")));
			}
		}

		[Fact]
		public void A_GAC_install_that_gacutil_refuses_rolls_back_the_work_before_it()
		{
			string created = Path.Combine(_dir, "created");
			string unsigned = typeof(FormsTests).Assembly.Location;
			string written = Path.Combine(_dir, "written.txt");
			using (DialogAnswerer answerer = new DialogAnswerer(f => f.GetType().Name == "MessageBoxForm" ? "OK" : null))
			{
				// The test assembly is unsigned, so the GAC install fails last, after three tasks
				// have done their work.
				Assert.Equal("Incomplete", RunTasks(
					new CreateFolderTask(created),
					new WriteToFileTask(Path.Combine(created, "notes.txt"), "hello", false),
					new WriteToFileTask(written, "hello", false),
					new InstallToGACTask(unsigned)));
				Assert.Contains(answerer.Seen, text => text.Contains("Could not install 'Elrora.Tests' into GAC"));
				// The folder is gone through the folder task's own rollback: it already existed
				// when the first file was written, so that write task does not delete it.
				Assert.False(Directory.Exists(created));
				// The second file did not exist before, so its task's rollback deletes it.
				Assert.False(File.Exists(written));
			}
		}
	}
}
