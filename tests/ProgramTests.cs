/*
 * Supplies the host program and shared state for the library tests. TestHost mirrors
 * ExampleProgram but takes the catalog path, installs itself as Program.Instance and counts
 * ResetAllDocuments calls. TestRun creates one temporary folder, a local event log, a two-message
 * catalog and one TestHost for the whole run. The tests after it cover the unhandled-exception
 * dialog and reset, verbose logging, resource assembly lookup and UniLog sources.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace ObdeNo.MxAppToolbox.Tests
{
    /// <summary>
    /// The tests' host program: what a host hands the library.
    /// </summary>
    public class TestHost : Program
    {
        public TestHost(string catalogFile)
        {
            m_AppLog.Name = "MxAppToolbox Tests";
            m_ErrMsgs = new UniMsgList(catalogFile);
            // Installed here, so creating the host is enough for the library to reach it through
            // Instance.
            Instance = this;
        }

        public override void MainArgProc(string[] args)
        {
        }

        public override UniLog AppLog
        {
            get { return m_AppLog; }
        }

        public override bool VerboseLog
        {
            get { return m_VerboseLog; }
            set { m_VerboseLog = value; }
        }

        public override bool MainFormClosing
        {
            get { return m_MainFormClosing; }
            set { m_MainFormClosing = value; }
        }

        public override string HelpFilePathName
        {
            get { return m_HelpFilePathName; }
            set { m_HelpFilePathName = value; }
        }

        public override UniMsgList ErrMsgs
        {
            get { return m_ErrMsgs; }
        }

        /// <summary>
        /// Counts calls and reports success; the handler test checks that the count rises by one
        /// after Yes is clicked.
        /// </summary>
        public override bool ResetAllDocuments()
        {
            ResetCount++;
            return true;
        }

        public int ResetCount;

        private UniLog     m_AppLog = new UniLog();
        private UniMsgList m_ErrMsgs;
        private bool       m_VerboseLog;
        private bool       m_MainFormClosing;
        private string     m_HelpFilePathName;
    }

    /// <summary>
    /// One temporary folder, event log, catalog and Program.Instance for the whole test run.
    /// </summary>
    [SetUpFixture]
    public class TestRun
    {
        public static string Folder;
        public static string Catalog;
        public static TestHost Host;

        /// <summary>
        /// In an NUnit SetUpFixture this runs once before every fixture in the namespace, and End
        /// runs once after them all.
        /// </summary>
        [SetUp]
        public void Start()
        {
            Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
            // Points Mono's local event log into the temporary folder, so entries go there and are
            // deleted with it.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Folder, "eventlog"));
            Catalog = Path.Combine(Folder, "Messages.xml");
            // The catalog holds E1 and E2 only; E3 is used later as an unknown id.
            File.WriteAllText(Catalog,
                "<UniMsgList>" +
                "<UniMsg><MsgId>E1</MsgId><Cause>first cause</Cause><Tip>tip 1</Tip><WhatToDo>do 1</WhatToDo></UniMsg>" +
                "<UniMsg><MsgId>E2</MsgId><Cause>second cause</Cause><Tip>tip 2</Tip><WhatToDo>do 2</WhatToDo></UniMsg>" +
                "</UniMsgList>");
            Host = new TestHost(Catalog);
        }

        [TearDown]
        public void End()
        {
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Dumps a source's entries to log.txt in the run folder and returns the text; each call
        /// writes the same file name.
        /// </summary>
        public static string ReadLog(UniLog log)
        {
            string file = Path.Combine(Folder, "log.txt");
            log.WriteLogToFile(file);
            return File.ReadAllText(file);
        }
    }

    [TestFixture]
    public class ProgramTests
    {
        [Test]
        public void UniHandlerLogsShowsTheMessageAndResetsOnYes()
        {
            string shownId = null;
            // A WinForms timer ticks on the UI thread, whose messages the dialog keeps pumping
            // while OnThreadException waits for it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // The shownId check makes only the first dialog get answered; later ticks
                    // before Stop do nothing.
                    if (form is UniMsgDlg && shownId == null)
                    {
                        shownId = form.Controls["labelMsgId"].Text;
                        ((Button)form.Controls["buttonYes"]).PerformClick();
                        break;
                    }
                }
            };
            // Host is shared by all tests, so the count is compared with its value before this
            // test.
            int resets = TestRun.Host.ResetCount;
            timer.Start();
            // The test expects this to show a UniMsgDlg for E2, reset on Yes, and log "E2: table
            // T7 is broken", the id followed by the formatted text.
            Application.OnThreadException(new UniException("E2", UniException.Reset.Reinit, UniException.Category.Data, "table {0} is broken", "T7"));
            timer.Stop();

            Assert.AreEqual("E2", shownId);
            Assert.AreEqual(resets + 1, TestRun.Host.ResetCount);
            StringAssert.Contains("E2: table T7 is broken", TestRun.ReadLog(TestRun.Host.AppLog));
        }

        [Test]
        public void LogWritesOnlyWhenVerbose()
        {
            // VerboseLog starts false and is reset afterwards, so only "loud 2" reaches the log
            // and later tests see it off.
            TestRun.Host.Log("quiet {0}", 1);
            TestRun.Host.VerboseLog = true;
            TestRun.Host.Log("loud {0}", 2);
            TestRun.Host.VerboseLog = false;

            string log = TestRun.ReadLog(TestRun.Host.AppLog);
            StringAssert.DoesNotContain("quiet 1", log);
            StringAssert.Contains("loud 2", log);
        }

        [Test]
        public void ResourceAssemblyIsTheHostsOwnAlsoWithoutSatellite()
        {
            // The culture is saved and restored in finally, so a failing assertion cannot change
            // it for later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            TestRun.Host.VerboseLog = true;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                // Both cultures resolve to the host's own assembly; the log shows only fr-FR
                // reported as unsupported.
                Assert.AreSame(typeof(TestHost).Assembly, Program.GetResourceAssembly(TestRun.Host));
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                Assert.AreSame(typeof(TestHost).Assembly, Program.GetResourceAssembly(TestRun.Host));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                TestRun.Host.VerboseLog = false;
            }
            string log = TestRun.ReadLog(TestRun.Host.AppLog);
            StringAssert.DoesNotContain("unsupported culture - en-US", log);
            StringAssert.Contains("Operating in unsupported culture - fr-FR", log);
        }
    }

    [TestFixture]
    public class UniLogTests
    {
        [Test]
        public void EachSourceWritesAndReadsOnlyItsOwnEntries()
        {
            UniLog first = new UniLog();
            first.Name = "MxAppToolbox Tests A";
            UniLog second = new UniLog();
            second.Name = "MxAppToolbox Tests B";
            // Two sources with different names each write one entry; the first source's log must
            // hold only its own.
            Assert.IsTrue(first.WriteMsg(System.Diagnostics.EventLogEntryType.Warning, "disk {0} low", "C"));
            Assert.IsTrue(second.WriteMsg(System.Diagnostics.EventLogEntryType.Error, "disk {0} gone", "D"));

            string log = TestRun.ReadLog(first);
            StringAssert.Contains("[Warning] disk C low", log);
            StringAssert.DoesNotContain("disk D gone", log);

            UniLog silent = new UniLog();
            silent.Name = "MxAppToolbox Tests C";
            // A named source with no entries gives false from WriteLogToFile.
            Assert.IsFalse(silent.WriteLogToFile(Path.Combine(TestRun.Folder, "silent.txt")));
        }

        [Test]
        public void UniLogWithoutNameWritesNothing()
        {
            UniLog log = new UniLog();
            string file = Path.Combine(TestRun.Folder, "unnamed.txt");
            // Without a Name, writing and dumping both fail, and no file is created.
            Assert.IsFalse(log.WriteMsg(System.Diagnostics.EventLogEntryType.Warning, "lost"));
            Assert.IsFalse(log.WriteLogToFile(file));
            Assert.IsFalse(File.Exists(file));
        }
    }
}
