using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace ObdeNo.MxAppToolbox.Tests
{
    [TestFixture]
    public class ProcessOpsTests
    {
        [Test]
        public void StartedAppIsRunningUntilTerminated()
        {
            // A 30 second sleep keeps the process alive for the checks; a started app must give a
            // nonzero id.
            int id = ProcessOps.StartApp("/bin/sleep", "30", false);
            Assert.AreNotEqual(0, id);
            Assert.IsTrue(ProcessOps.IsAppRunning(id));

            // The assertion right after expects the process to be gone as soon as TerminateApp
            // returns.
            ProcessOps.TerminateApp(id, false);
            Assert.IsFalse(ProcessOps.IsAppRunning(id));
        }

        [Test]
        public void StartAppOnAMissingFileGivesZero()
        {
            // A program that cannot start is reported as 0 rather than as an exception.
            Assert.AreEqual(0, ProcessOps.StartApp("/no/such/program", null, false));
        }

        [Test]
        public void CmdLineAppOutputIsRedirected()
        {
            Process p = ProcessOps.StartCmdLineApp("/bin/echo", Path.GetTempPath(), "hello there");
            // Reading the redirected output to the end before WaitForExit avoids blocking on a
            // full pipe.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            StringAssert.Contains("hello there", output);
        }

        [Test]
        public void CmdLineAppThatCannotStartGivesNull()
        {
            // Failure to start gives null instead of a Process.
            Assert.IsNull(ProcessOps.StartCmdLineApp("/no/such/program", Path.GetTempPath(), null));
        }
    }

    [TestFixture]
    public class DirOpsTests
    {
        private string m_Dir;

        [SetUp]
        public void MakeFolder()
        {
            // A random name per test keeps runs apart; SetUp rebuilds the tree before each test.
            m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The tree holds a.txt, b.txt, c.log and sub/deep/d.txt: four files, three of them
            // .txt.
            Directory.CreateDirectory(Path.Combine(m_Dir, Path.Combine("sub", "deep")));
            File.WriteAllText(Path.Combine(m_Dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(m_Dir, "b.txt"), "b");
            File.WriteAllText(Path.Combine(m_Dir, "c.log"), "c");
            File.WriteAllText(Path.Combine(m_Dir, Path.Combine("sub", Path.Combine("deep", "d.txt"))), "d");
        }

        [TearDown]
        public void RemoveFolder()
        {
            Directory.Delete(m_Dir, true);
        }

        [Test]
        public void DeleteMatchingFilesRemovesOnlyMatches()
        {
            // An empty string means no error; only the top-level .txt files are checked, and c.log
            // must survive.
            Assert.AreEqual("", DirOps.DeleteMatchingFiles(m_Dir, "*.txt"));
            Assert.IsFalse(File.Exists(Path.Combine(m_Dir, "a.txt")));
            Assert.IsFalse(File.Exists(Path.Combine(m_Dir, "b.txt")));
            Assert.IsTrue(File.Exists(Path.Combine(m_Dir, "c.log")));
        }

        [Test]
        public void DeleteMatchingFilesReturnsErrorForMissingFolder()
        {
            // A missing folder gives error text, not an exception.
            Assert.IsNotEmpty(DirOps.DeleteMatchingFiles(Path.Combine(m_Dir, "missing"), "*.txt"));
        }

        [Test]
        public void GetFilesInDirectoryTreeFindsNestedFiles()
        {
            FileInfo[] files = DirOps.GetFilesInDirectoryTree(m_Dir);
            // Four means a.txt, b.txt, c.log and the nested d.txt; the folders sub and deep are
            // not counted.
            Assert.AreEqual(4, files.Length);
            Assert.IsTrue(Array.Exists(files, delegate(FileInfo f) { return f.Name == "d.txt"; }));
        }
    }

    [TestFixture]
    public class DlgUtilsTests
    {
        [Test]
        public void RemoveSelectedItemsLeavesTheOthers()
        {
            ListBox box = new ListBox();
            // MultiExtended lets two items be selected at once.
            box.SelectionMode = SelectionMode.MultiExtended;
            box.Items.AddRange(new object[] { "zero", "one", "two", "three" });
            box.SetSelected(1, true);
            box.SetSelected(3, true);

            // Removing the selected indices 1 and 3 leaves "zero" and "two" in order.
            DlgUtils.RemoveSelectedItemFromListBox(box, -1);
            CollectionAssert.AreEqual(new object[] { "zero", "two" }, box.Items);
        }

        [Test]
        public void GetAllControlsListsNestedControlAfterItsPanel()
        {
            Form form = new Form();
            Panel panel = new Panel();
            Button button = new Button();
            panel.Controls.Add(button);
            form.Controls.Add(panel);

            Control[] all = DlgUtils.GetAllControls(form);
            // Index 0 for the panel, with the button after it, shows that a parent is listed
            // before its children.
            Assert.Less(Array.IndexOf(all, panel), Array.IndexOf(all, button));
            Assert.AreEqual(0, Array.IndexOf(all, panel));
        }

        [Test]
        public void ShowHelpStartsTheViewerForTheActiveControlOrTheOneClicked()
        {
            string viewer = Path.Combine(TestRun.Folder, "viewer");
            string shown = Path.Combine(TestRun.Folder, "viewer.txt");
            // The script writes its first argument to viewer.txt.new, then renames it, so
            // viewer.txt appears only complete and ReadAndDelete never reads half a file.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > \"" + shown + ".new\" && mv \"" + shown + ".new\" \"" + shown + "\"\n");
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            // The test expects ShowHelp to start the program named by MONO_HELP_VIEWER.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            Form form = new Form();
            TextBox box = new TextBox();
            box.AccessibleName = "name";
            form.Controls.Add(box);
            GroupBox group = new GroupBox();
            group.AccessibleName = "group";
            group.Location = new System.Drawing.Point(100, 60);
            Label label = new Label();
            label.AccessibleName = "label";
            label.Location = new System.Drawing.Point(10, 20);
            group.Controls.Add(label);
            form.Controls.Add(group);
            form.Show();
            // With no click, help goes to the active control, so the topic anchor is the text
            // box's AccessibleName "name".
            form.ActiveControl = box;

            TestRun.Host.HelpFilePathName = "/help/app.chm";
            HelpEventArgs e = new HelpEventArgs(Control.MousePosition);
            DlgUtils.ShowHelp(form, "topic.htm", e);
            Assert.IsTrue(e.Handled);
            // Expected viewer argument: help file, "::/", topic, "#", then the AccessibleName.
            StringAssert.Contains("/help/app.chm::/topic.htm#name", ReadAndDelete(shown));

            // Help asked with the left button down goes to the innermost control under the mouse.
            System.Drawing.Point empty = form.PointToScreen(new System.Drawing.Point(20, 40));
            // Presses the real left button at (20, 40), a form point where no control lies, so the
            // press itself hits nothing.
            Process.Start("xdotool", "mousemove " + empty.X + " " + empty.Y + " mousedown 1").WaitForExit();
            // Waits up to 50 × 100 ms = 5 s for WinForms to report the button down, pumping events
            // between checks.
            for (int i = 0; i < 50 && Control.MouseButtons != MouseButtons.Left; i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            // Point (1, 1) of the label lies inside the group at (100, 60), since the label sits
            // at (10, 20) in the group; help must pick the inner label, not the group.
            e = new HelpEventArgs(label.PointToScreen(new System.Drawing.Point(1, 1)));
            DlgUtils.ShowHelp(form, "topic.htm", e);
            // The button is released before the assertion, so a failure does not leave it held
            // down.
            Process.Start("xdotool", "mouseup 1").WaitForExit();
            StringAssert.Contains("/help/app.chm::/topic.htm#label", ReadAndDelete(shown));

            // With an empty help path the event is still handled, but no viewer may run; after a 1
            // s wait viewer.txt must not exist.
            TestRun.Host.HelpFilePathName = "";
            e = new HelpEventArgs(Control.MousePosition);
            DlgUtils.ShowHelp(form, "topic.htm", e);
            Assert.IsTrue(e.Handled);
            System.Threading.Thread.Sleep(1000);
            Assert.IsFalse(File.Exists(shown));
            form.Close();
        }

        private static string ReadAndDelete(string shown)
        {
            // The viewer is a separate process, so this polls for up to 5 s before reading.
            for (int i = 0; i < 50 && !File.Exists(shown); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            string text = File.ReadAllText(shown);
            File.Delete(shown);
            return text;
        }
    }

    [TestFixture]
    public class ToolbarOpsTests
    {
        [Test]
        public void ButtonFollowsItsMenuItem()
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem("Open");
            int clicks = 0;
            // Counts clicks so ButtonClick can be shown to click the linked menu item exactly
            // once.
            menuItem.Click += delegate { clicks++; };
            ToolStripButton button = new ToolStripButton("Open");
            button.Tag = menuItem;
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(button);

            menuItem.Enabled = false;
            // UpdateButtonState copies the Enabled state of the menu item in Tag onto the button,
            // first false, then true.
            ToolbarOps.UpdateButtonState(bar);
            Assert.IsFalse(button.Enabled);

            menuItem.Enabled = true;
            ToolbarOps.UpdateButtonState(bar);
            Assert.IsTrue(button.Enabled);

            ToolbarOps.ButtonClick(new ToolStripItemClickedEventArgs(button));
            Assert.AreEqual(1, clicks);
        }

        [Test]
        public void ButtonWithoutMenuItemIsLeftAlone()
        {
            // No Tag: UpdateButtonState and ButtonClick must leave this disabled button as it is.
            ToolStripButton button = new ToolStripButton("Plain");
            button.Enabled = false;
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(button);

            ToolbarOps.UpdateButtonState(bar);
            ToolbarOps.ButtonClick(new ToolStripItemClickedEventArgs(button));
            Assert.IsFalse(button.Enabled);
        }
    }
}
