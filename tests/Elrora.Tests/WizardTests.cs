/*
 * Drives the Windows Forms wizard through its buttons, covering step navigation, cancel, the
 * Group/Stage/Task queue that steps fill when committed, and running, canceling and rolling back
 * that work. Each test builds a Wizard in code and adds steps by key with a next key and,
 * optionally, a previous key. It then shows the wizard and clicks buttons by caption through Ui.
 * Where work runs, tests pump messages with Ui.PumpUntil until the active step leaves Work.
 * DialogAnswerer answers the message boxes the wizard opens and records their text, and source
 * files are written under _dir by WriteFile.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Elrora.Windows.Forms.Wizard;
using Xunit;

namespace Elrora.Tests
{
	public class WizardTests : TempFolderTests
	{
		/// <summary>
		/// Maps the active step back to the key it was added under, so asserts can compare plain
		/// strings.
		/// </summary>
		private static string KeyOf(Wizard wizard)
		{
			return wizard.Steps.KeyOf(wizard.ActiveStep);
		}

		[Fact]
		public void Moves_forward_and_back_through_the_auto_back_link_and_cancel_leads_to_the_incomplete_step()
		{
			using (Wizard wizard = new Wizard())
			{
				wizard.Steps.Add("One", new StandardStep(), "Two");
				wizard.Steps.Add("Two", new StandardStep(), "Three");
				// Three names One as its previous step, so Back from Three skips Two: the clicks
				// below go One, Two, Three, then back to One.
				wizard.Steps.Add("Three", new StandardStep(), "Done", "One");
				wizard.Steps.Add("Done", new FinishStep());
				wizard.Steps.Add("Incomplete", new IncompleteStep());
				wizard.IncompleteStep = "Incomplete";
				// With CloseAction.Nothing the form stays open after Cancel, so the active step
				// and Visible can still be checked.
				wizard.CloseAction = CloseAction.Nothing;
				wizard.Show();

				Assert.Equal("One", KeyOf(wizard));
				Assert.False(wizard.BackEnabled);
				Ui.Click(wizard, "Next >>");
				Assert.Equal("Two", KeyOf(wizard));
				// Two was added without a previous step; moving forward from One recorded One as
				// its previous step.
				Assert.Equal("One", wizard.ActiveStep.PreviousStep);
				Ui.Click(wizard, "Next >>");
				Ui.Click(wizard, "<< Back");
				Assert.Equal("One", KeyOf(wizard));
				Ui.Click(wizard, "Next >>");
				// Because IncompleteStep is set, Cancel moves to that step rather than closing.
				Ui.Click(wizard, "Cancel");
				Assert.Equal("Incomplete", KeyOf(wizard));
				Assert.True(wizard.Visible);
			}

			// A dictionary made without a wizard takes steps too.
			using (StepDictionary loose = new StepDictionary())
			{
				int added = 0;
				// StepAdded fires once per Add, even in a dictionary that belongs to no wizard.
				loose.StepAdded += delegate { added++; };
				loose.Add("One", new StandardStep(), "Two");
				Assert.Equal(1, added);
				Assert.Equal("Two", loose["One"].NextStep);
			}
		}

		/// <summary>Queues its work when committed, as Setup's steps do.</summary>
		private class QueuingStep : StandardStep
		{
			/// <summary>
			/// Runs the base commit first, then queues a stage keyed "work" in the step's Group.
			/// The test checks that committing again does not leave a second one.
			/// </summary>
			protected override void OnCommitStep(System.ComponentModel.CancelEventArgs e)
			{
				base.OnCommitStep(e);
				Group.Stages.Add("work", "Work");
			}
		}

		[Fact]
		public void A_step_committed_again_after_back_queues_its_work_once_in_its_place()
		{
			using (Wizard wizard = new Wizard())
			{
				StandardStep first = new QueuingStep();
				StandardStep second = new QueuingStep();
				wizard.Steps.Add("First", first, "Second");
				wizard.Steps.Add("Second", second, "Third");
				wizard.Steps.Add("Third", new StandardStep(), "Done");
				wizard.Steps.Add("Done", new FinishStep());
				wizard.Show();

				// Commits First and Second, goes back twice to First, then commits both again.
				Ui.Click(wizard, "Next >>");
				Ui.Click(wizard, "Next >>");
				Ui.Click(wizard, "<< Back");
				Ui.Click(wizard, "<< Back");
				Ui.Click(wizard, "Next >>");
				Ui.Click(wizard, "Next >>");

				// Still two groups in their first order, each with one stage, so a second commit
				// replaced the step's queued work instead of adding to it.
				Assert.Equal(2, wizard.WizardData.Groups.Count);
				Assert.Same(first.Group, wizard.WizardData.Groups[0]);
				Assert.Same(second.Group, wizard.WizardData.Groups[1]);
				Assert.Single(first.Group.Stages);
				Assert.Single(second.Group.Stages);
			}
		}

		/// <summary>A wizard of Confirm, Work, Done and Incomplete with the group queued; Next starts the work.</summary>
		private static Wizard WorkWizard(Group group)
		{
			Wizard wizard = new Wizard();
			wizard.Steps.Add("Confirm", new ConfirmStep(), "Work");
			wizard.Steps.Add("Work", new WorkStep(), "Done", "Confirm");
			wizard.Steps.Add("Done", new FinishStep());
			wizard.Steps.Add("Incomplete", new IncompleteStep());
			wizard.IncompleteStep = "Incomplete";
			// The group is registered under "files" so that Confirm lists it and Work runs it.
			wizard.WizardData.Groups.Add("files", group);
			return wizard;
		}

		[Fact]
		public void Work_copies_files_and_folders_after_confirm_lists_them()
		{
			// WriteFile returns the full path of the file it wrote, which becomes the copy source.
			string source = WriteFile(@"source/a.txt", "new a");
			WriteFile(@"source/tree/sub/c.txt", "c");
			string target = Path.Combine(_dir, "target");

			Group group = new Group("Files");
			Stage copy = new CopyFileStage("Copy files");
			copy.Tasks.Add("a", new CopyFileTask(source, Path.Combine(target, "a.txt")));
			group.Stages.Add("copy", copy);
			// The folder stage copies the whole tree, subfolders included, as the check on
			// tree/sub/c.txt shows.
			group.Stages.Add("tree", new CopyFolderStage(Path.Combine(_dir, "source/tree"), Path.Combine(target, "tree")));

			// The answerer clicks OK on any MessageBoxForm and returns null for every other form.
			using (Wizard wizard = WorkWizard(group))
			using (DialogAnswerer answerer = new DialogAnswerer(f => f.GetType().Name == "MessageBoxForm" ? "OK" : null, wizard))
			{
				// A clean-up task that fails (its file is already gone) is reported but fails nothing.
				wizard.WizardData.TemporaryFiles.Tasks.Add("gone", new DeleteFilesTask("gone", Path.Combine(_dir, "gone.tmp")));
				wizard.Show();
				// The Confirm step's text box lists the group, the stage and each task by name.
				string summary = Ui.Find<TextBox>(wizard.ActiveStep).Text;
				Assert.Contains("Files", summary);
				Assert.Contains("Copy files", summary);
				Assert.Contains("Copy file 'a.txt'", summary);

				Ui.Click(wizard, "Next >>");
				Ui.PumpUntil(() => KeyOf(wizard) != "Work");

				Assert.Equal("Done", KeyOf(wizard));
				Assert.Contains(answerer.Seen, text => text.Contains("gone.tmp"));
				// The wizard clears WorkStep once the run has ended.
				Assert.Null(wizard.WizardData.WorkStep);
				Assert.Equal("new a", File.ReadAllText(Path.Combine(target, "a.txt")));
				Assert.Equal("c", File.ReadAllText(Path.Combine(target, "tree/sub/c.txt")));
			}
		}

		[Fact]
		public void Work_canceled_by_the_user_and_started_again_runs_to_the_end()
		{
			string copied = Path.Combine(_dir, "target/a.txt");
			Group group = new Group("Files");
			CopyFileTask task = new CopyFileTask(WriteFile(@"source/a.txt", "a"), copied);
			// Stages.Add with a key and title returns the new stage, so a task can be added in the
			// same expression.
			group.Stages.Add("copy", "Copy files").Tasks.Add("a", task);

			using (Wizard wizard = WorkWizard(group))
			{
				WorkStep work = (WorkStep)wizard.Steps["Work"];
				int runs = 0;
				// The first run is canceled as its task starts, as a user clicks Cancel.
				task.Executing += delegate
				{
					// Only the first run is held up; runs++ makes the second run pass straight
					// through.
					if (runs++ == 0)
					{
						// The click is posted to the UI thread, and SpinUntil then waits in the
						// task, for up to 30 seconds, until the click has marked the step
						// canceled. This way the first run never copies the file.
						wizard.BeginInvoke((MethodInvoker)delegate { Ui.Click(wizard, "Cancel"); });
						System.Threading.SpinWait.SpinUntil(() => work.IsCanceled, 30000);
					}
				};
				// Keeps the form open after the cancel, so the work can be started again.
				wizard.CloseAction = CloseAction.Nothing;
				wizard.Show();
				Ui.Click(wizard, "Next >>");
				Ui.PumpUntil(() => KeyOf(wizard) != "Work");
				Assert.Equal("Incomplete", KeyOf(wizard));
				Assert.False(File.Exists(copied));

				// Moving back to Work starts a second run, which the Executing handler no longer
				// delays.
				wizard.MoveTo("Work");
				Ui.PumpUntil(() => KeyOf(wizard) != "Work");
				Assert.Equal("Done", KeyOf(wizard));
				Assert.Equal("a", File.ReadAllText(copied));
			}
		}

		[Fact]
		public void A_failing_task_rolls_back_every_executed_task_and_leaves_earlier_files_as_they_were()
		{
			string target = Path.Combine(_dir, "target");
			string existing = WriteFile(@"target/a.txt", "old a");
			Group group = new Group("Files");
			Stage copy = new CopyFileStage("Copy files", true, false);
			copy.Tasks.Add("a", new CopyFileTask(WriteFile(@"source/a.txt", "new a"), existing));
			copy.Tasks.Add("b", new CopyFileTask(WriteFile(@"source/b.txt", "b"), Path.Combine(target, "b.txt")));
			// Copied onto itself, so skipped; the roll back must leave it alone.
			string same = WriteFile(@"target/same.txt", "same");
			copy.Tasks.Add("same", new CopyFileTask(same, same));
			// Its source does not exist, so this last task fails after a, b and same have run.
			copy.Tasks.Add("missing", new CopyFileTask(Path.Combine(_dir, "source/missing.txt"), Path.Combine(target, "missing.txt")));
			group.Stages.Add("copy", copy);

			WorkStep work = null;
			bool workingAtError = false;
			// work is assigned right after the wizard is made, before any message box can open.
			// The answerer records whether the step was still Working when the error box appeared.
			using (Wizard wizard = WorkWizard(group))
			using (DialogAnswerer answerer = new DialogAnswerer(f => { workingAtError = work.Working; return f.GetType().Name == "MessageBoxForm" ? "OK" : null; }, wizard))
			{
				work = (WorkStep)wizard.Steps["Work"];
				wizard.Show();
				Assert.False(work.Working);
				Ui.Click(wizard, "Next >>");
				Ui.PumpUntil(() => KeyOf(wizard) != "Work");

				Assert.True(workingAtError);
				Assert.Equal("Incomplete", KeyOf(wizard));
				Assert.Contains(answerer.Seen, text => text.Contains("Source file was not found."));
				// a holds its old text again, b is gone, and same, which was skipped because it
				// was copied onto itself, is untouched.
				Assert.Equal("old a", File.ReadAllText(existing));
				Assert.False(File.Exists(Path.Combine(target, "b.txt")));
				Assert.Equal("same", File.ReadAllText(same));
				// The run deleted its temporary folder (it held a backup); a temporary file asked for now gets a new one.
				Assert.True(File.Exists(wizard.WizardData.GetTemporaryFileName()));
				// Removes the folder that GetTemporaryFileName has just created.
				Directory.Delete(wizard.WizardData.TemporaryFolder, true);
			}
		}
	}
}
