/*
 * Starts the example application: Main installs an ExampleProgram as Program.Instance, lets it
 * read the command line, logs the start and runs MainForm. The constructor names the log, loads
 * the message catalog and sets the help file path, all from the program's own folder. The
 * overrides hand these fields to the library.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ObdeNo.MxAppToolbox.Example
{
    /// <summary>
    /// The host's part of the error handling: hands the library its log, message catalog, help file
    /// and settings.
    /// </summary>
    public class ExampleProgram : ObdeNo.MxAppToolbox.Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Instance = new ExampleProgram();
            Instance.MainArgProc(args);
            // Runs after MainArgProc, so -v already applies; the tests show Log writes only while
            // VerboseLog is set, so this line is logged only with -v.
            Instance.Log("Example started with {0} argument(s)", args.Length);
            Application.Run(new MainForm());
        }

        public ExampleProgram()
        {
            m_AppLog.Name = "MxAppToolbox Example";
            // UniMsgList opens and deserializes Messages.xml at once, so a missing or malformed
            // catalog throws here, before any form is shown.
            m_ErrMsgs = new UniMsgList(Path.Combine(Application.StartupPath, "Messages.xml"));
            m_HelpFilePathName = Path.Combine(Application.StartupPath, "Example.chm");
        }

        /// -v sets VerboseLog
        public override void MainArgProc(string[] args)
        {
            // Only an exact "-v" counts; every other argument is ignored, and nothing here sets
            // VerboseLog back to false.
            foreach (string arg in args)
            {
                if (arg == "-v")
                {
                    VerboseLog = true;
                }
            }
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
        /// Created by the field initializer, which runs before the constructor body that sets its
        /// Name.
        /// </summary>
        private UniLog     m_AppLog = new UniLog();
        private UniMsgList m_ErrMsgs;
        private bool       m_VerboseLog;
        private bool       m_MainFormClosing;
        private string     m_HelpFilePathName;
    }
}
