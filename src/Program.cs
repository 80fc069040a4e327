using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Reflection;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// Wraps one Windows event log source; nothing is written or read until Name has been set to a
    /// non-empty value.
    /// </summary>
    public class UniLog
    {
        public UniLog()
        {
        }

        public virtual string Name
        {
            get { return m_Name; }
            // Only the first assignment takes effect; later sets are ignored, so the source and
            // its EventLog stay fixed for the life of the object.
            set
            {
                if (m_Name == null)
                {
                    m_Name = value;
                    // Writes go to the local machine's "Application" log under the source given by
                    // Name.
                    m_EventLog = new EventLog("Application", ".", m_Name);
                }
            }
        }

        /// <summary>
        /// Returns true once the entry is written; false when there is no Name.
        /// </summary>
        public virtual bool WriteMsg(EventLogEntryType msgtype, string fmt, params object[] args)
        {
            bool result = false;
            // With no name set the message is dropped silently, since there is no EventLog to
            // write to.
            if (m_Name != null && m_Name.Length > 0)
            {
                string exMsg = fmt;
                try
                {
                    // A format string that does not match its args falls back to the raw fmt text
                    // instead of throwing, so logging an error cannot itself raise a new one.
                    exMsg = string.Format(fmt, args);
                }
                catch (Exception)
                {
                }
                m_EventLog.WriteEntry(exMsg, msgtype);
                result = true;
            }
            return result;
        }
        
        /// <summary>
        /// Overwrites Filename with this source's entries as "time: [type] message" lines; true
        /// means at least one line was written.
        /// </summary>
        public bool WriteLogToFile(string Filename)
        {
            bool result = false;
            if (m_EventLog != null && m_Name != null && m_Name.Length > 0)
            {
                System.IO.StreamWriter stream = null;
                try
                {
                    stream = new System.IO.StreamWriter(Filename, false);
                    // Entries holds every source in the Application log, so the loop filters on
                    // Source below.
                    foreach (EventLogEntry entry in m_EventLog.Entries)
                    {
                        if (entry.Source == m_Name)
                        {
                            stream.WriteLine(entry.TimeGenerated + ": [" + entry.EntryType + "] " + entry.Message);
                            result = true;
                        }
                    }
                }
                finally
                {
                    if (stream != null)
                    {
                        // Closing in finally releases the file even if reading the event log
                        // throws; that exception still reaches the caller.
                        stream.Close();
                    }
                }
            }
            return result;
        }

        private EventLog m_EventLog;

        private string   m_Name;
    }

    /// <summary>
    /// Singleton base for the host application; the main assembly must assign Instance early,
    /// because most static helpers here dereference it.
    /// </summary>
    public abstract class Program
    {
        /// <summary>
        /// Obtain the resource assembly for the specified main assembly
        /// </summary>
        static public Assembly GetResourceAssembly(object mainAsm)
        {
            // Falls back to the assembly that defines mainAsm's runtime type.
            Assembly result = mainAsm.GetType().Assembly;
            try
            {
                // en-US is served from the main assembly itself, so no satellite lookup is made
                // for it.
                if (Thread.CurrentThread.CurrentUICulture.Name != "en-US")
                {
                    result = result.GetSatelliteAssembly(Thread.CurrentThread.CurrentUICulture);
                }
            }
            catch (Exception)
            {
                // Needs Instance to be set already; otherwise this logging call throws from inside
                // the catch.
                m_instance.Log("Operating in unsupported culture - {0}", Thread.CurrentThread.CurrentUICulture.Name);
                result = mainAsm.GetType().Assembly;
            }
            return result;
        }
       
        /// <summary>
        /// Associate an object instance with this singleton class
        /// </summary>
        protected internal static Program Instance
        {
            set
            {
                try
                {
                    // set the instance
                    m_instance = value;
                    // Marks closing as already initiated, so TerminateApp exits through
                    // Application.Exit or Kill rather than CloseMainWindow until a subclass resets
                    // the flag.
                    m_instance.MainFormClosing = true;
                    // hook up a unified exception handler
                    ThreadExceptionEventHandler uniHandler;
                    // Reads Instance back from m_instance just assigned, so the handler is bound
                    // to the new object; each assignment adds another handler.
                    uniHandler = new ThreadExceptionEventHandler(Instance.UniHandler);
                    Application.ThreadException += uniHandler;
                }
                catch (Exception e)
                {
                    // Any failure while hooking up error handling is treated as fatal.
                    Program.FatalErrorAbend("Program.Instance-set", e.Message);
                }
            }
            get
            {
                return m_instance;
            }
        }

        /// args of the main method
        public abstract void MainArgProc(string[] args);

        /// app log object
        public abstract UniLog AppLog{ get; }

        /// whether the app is verbose or not
        public abstract bool VerboseLog{ get; set; }
        
        /// indicates whether or not form closing has been initiated
        public abstract bool MainFormClosing{ get; set; }

        /// Override to support document resetting. Default is do nothing.
        public virtual bool ResetAllDocuments()
        {
            // Returning true signals success; subclasses return false when they cannot reset.
            return true;
        }

        /// Override to support closing of all documents.  Default is do nothing.
        public virtual bool CloseAllDocuments(bool AllowCancel)
        {
            return true;
        }

        /// Override to support app termination with or without restart.
        public virtual void TerminateApp(bool KillProcess)
        {
            // Any exception during shutdown falls through to a hard Kill below, so this method
            // never returns with the app half closed.
            try
            {
                // attempt to close all docs - no cancel option
                this.CloseAllDocuments(false);
                // take appropriate action to terminate
                if (!Program.Instance.MainFormClosing)
                {
                    // main form closing has not been initiated
                    // - close the main window softly (initiate MainForm closing)
                    Process p = Process.GetCurrentProcess();
                    // Sends a close message to the main window, which starts the normal
                    // form-closing path and lets the form prompt or cancel.
                    p.CloseMainWindow();
                }       
                else if (KillProcess)
                {
                    // kill the process, app completely terminated with no prompt
                    Process p = Process.GetCurrentProcess();
                    // Kill ends the process at once with no cleanup and no prompt.
                    p.Kill();
                }
                else
                {
                    // main form closing initiated - close app in soft manner (prompt usr to confirm)
                    Application.Exit();
                }
            }
            catch (Exception)
            {
                // everything looks bad so simply terminate the process
                Process p = Process.GetCurrentProcess();
                // Last resort when the soft close paths themselves fail.
                p.Kill();
            }
        }

        /// <summary>
        /// Reset the app.  Generally used after convenient use of 'Reset' type exceptions.
        /// </summary>
        public virtual void ResetApp()
        {
            // The result of ResetAllDocuments is ignored; nothing more happens on failure.
            this.ResetAllDocuments();
        }

        /// Override to supply a custom fatal error message. Default is empty.
        protected virtual string GetFatalErrorAbendMsg()
        {
            // Returning an empty string selects the built-in message in FatalErrorAbend.
            return "";
        }

        /// <summary>
        /// Fatal error abort of the application.
        /// </summary>
        public static void FatalErrorAbend(string Location, string Cause)
        {
            // Any exception here is swallowed, so this last-chance path can never throw back into
            // a failing caller.
            try
            {
                string info = "";
                // With no Instance there is no custom message and no dialog; the process is killed
                // at once.
                if (Program.Instance != null)
                {
                    info = Program.Instance.GetFatalErrorAbendMsg();
                }
                if (info.Length == 0)
                {
                    info = Location + ": " + Cause + Environment.NewLine;
                    info += Environment.NewLine;
                    info += "There is a problem with this program. It needs to be terminated as soon as possible." + Environment.NewLine;
                    info += "If this problem persists, you should consider restarting your PC or re-installing this" + Environment.NewLine;
                    info += "program. It could also be an indication that your computer needs some maintenance." + Environment.NewLine;
                    info += Environment.NewLine;
                    info += "Tip: Further information about the problem may have been written to your PC's" + Environment.NewLine;
                    info += "Application Event Log. Seek support if you require further assistance." + Environment.NewLine;
                    info += Environment.NewLine;
                    info += "______________________________________________________________________";
                    info += Environment.NewLine;
                    info += "Press 'Yes' to force the program to terminate, or 'No' to let it terminate normally";
                }
                // Yes kills the process; No still terminates, but through TerminateApp(true),
                // which closes documents first.
                if (Program.Instance == null || MessageBox.Show(info, "Fatal Application Error", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // kill the process quickly with no prompt
                    Process p = Process.GetCurrentProcess();
                    p.Kill();
                }
                else
                {
                    Program.Instance.TerminateApp(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes only when VerboseLog is true, and only as Information entries.
        /// </summary>
        public virtual void Log(string fmt, params object[] args)
        {
            if (m_instance.VerboseLog)
            {
                Instance.AppLog.WriteMsg(EventLogEntryType.Information, fmt, args);
            }
        }
        
        /// <summary>
        /// Handles only UniException; any other exception type reaching Application.ThreadException
        /// is ignored here.
        /// </summary>
        protected virtual void UniHandler(object sender, ThreadExceptionEventArgs args)
        {
            try
            {
                UniException uex = args.Exception as UniException;

                if (uex != null)
                {
                    // log the uni-exception to the app log
                    Program.Instance.AppLog.WriteMsg(EventLogEntryType.Error, uex.ToString());

                    // find the message associated with the uni-exception
                    UniMsg uni = Instance.ErrMsgs.GetMsg(uex.MsgId);

                    // show the message with any embedded format args
                    UniMsgDlg msgdlg = new UniMsgDlg(uni, uex.ResetAction, uex.Class, uex.Fmt, uex.Args);

                    // Yes is offered only for Reinit and TermApp; AbortOp shows only OK, so no
                    // reset or termination follows.
                    if (msgdlg.ShowDialog() == DialogResult.Yes)
                    {
                        if (uex.ResetAction == UniException.Reset.TermApp)
                        {
                            // false means no kill: the main window is closed softly or
                            // Application.Exit is used.
                            Instance.TerminateApp(false);
                        }
                        else
                        {
                            Instance.ResetApp();
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Fires if the dialog, the message lookup or the reset fails; GetMsg returning
                // null surfaces here as a NullReferenceException.
                FatalErrorAbend("Program.UniHandler()", e.Message);
            }
        }
            
        /// <summary>
        /// Cached instance of this program.  Main assembly should set this during
        /// initial load of the app.
        /// </summary>
        private static Program m_instance;

        /// path/name of the help file
        public abstract string HelpFilePathName{ get; set; }

        /// unified error messages
        public abstract UniMsgList ErrMsgs{ get; }
     }

    /// <summary>
    /// Process helpers that swallow all exceptions and report failure through the return value.
    /// </summary>
    public class ProcessOps
    {
        /// <summary>
        /// Determines if an application process is running
        /// </summary>
        static public bool IsAppRunning(int PID)
        {
            // An unknown or already reused PID makes GetProcessById throw, which gives false.
            bool result = false;
            try
            {
                // There is a Process.Exited event which could be used asynchronously.
                // However, we do it synchronously here.
                Process p = System.Diagnostics.Process.GetProcessById(PID);
                result = !p.HasExited;
            }
            catch(Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Terminate an application - explicitly set
        /// </summary>
        static public void TerminateApp(int PID, bool HasWindow)
        {
            try
            {
                Process p = System.Diagnostics.Process.GetProcessById(PID);
                if (HasWindow)
                {
                    // windowed instance - close window softly
                    p.CloseMainWindow();
                    // Close frees only this Process handle; it does not wait for the window to
                    // close or end the process.
                    p.Close();
                }       
                else
                {
                    // windowless instance - kill harshly
                    p.Kill();           
                }
                // Also sets the fixed delay callers wait before re-checking with IsAppRunning.
                System.Threading.Thread.Sleep(500);   // give win32 a chance to breathe
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Start an application.
        /// </summary>
        static public int StartApp(string ExeFile, string arg, bool HasWindow)
        {
            // 0 means the start failed.
            int result = 0;
            try
            {
                ProcessStartInfo psi   = new ProcessStartInfo();
                psi.FileName           = ExeFile;
                psi.Arguments          = arg == null ? "" : arg;
                psi.WindowStyle        = HasWindow ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden;
                Process p = new Process();
                p.StartInfo = psi;
                p.Start();
                System.Threading.Thread.Sleep(500);   // give win32 a chance to breathe
                // Id is read after the pause; it throws, and 0 is returned, if no new process was
                // started, as when the shell hands the file to an existing one.
                result = p.Id;
            }
            catch(Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Start an application, typically via a verb to enable invokation of a viewer
        /// via a known file extension.
        /// </summary>
        static public int StartApp(string file, string arg, string verb, bool HasWindow)
        {
            int result = 0;
            try
            {
                ProcessStartInfo psi   = new ProcessStartInfo();
                psi.FileName           = file;
                psi.Arguments          = arg == null ? "" : arg;
                psi.Verb               = verb;
                // CreateNoWindow takes effect only when UseShellExecute is false; with the default
                // shell start, WindowStyle is what hides the window.
                psi.CreateNoWindow     = HasWindow ? false : true;
                psi.WindowStyle        = HasWindow ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden;
                Process p = new Process();
                p.StartInfo = psi;
                p.Start();
                System.Threading.Thread.Sleep(500);   // give win32 a chance to breathe
                result = p.Id;
            }
            catch(Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Start a command line application and redirect standard output.
        /// </summary>
        static public Process StartCmdLineApp(string exeFile, string workingDir, string arg)
        {
            // null means the start failed; on success the caller owns the process and must read
            // both output streams, or the child may block once a pipe buffer fills.
            Process process = null;
            try
            {
                ProcessStartInfo psi      = new ProcessStartInfo();
                psi.WorkingDirectory      = workingDir;
                psi.FileName              = exeFile;  // at cmd line e.g. c:\windows\system32\cmd.exe
                psi.Arguments             = arg == null ? "" : arg;
                // Must be false, or redirecting the streams throws on Start.
                psi.UseShellExecute       = false;
                psi.RedirectStandardError = true;
                psi.RedirectStandardOutput= true;
                psi.RedirectStandardInput = true;
                psi.CreateNoWindow        = true;
                psi.WindowStyle           = ProcessWindowStyle.Hidden;
                process = new Process();
                process.StartInfo         = psi;
                process.Start();
            }
            catch(Exception)
            {
                process = null;
            }
            return process;
        }
   }
}
