/*
 * An application exception that carries a message id, a reset action, a category, and the raw
 * format string and arguments alongside its formatted message. Both constructors format the base
 * message with string.Format and then store the five values through Init, and read-only properties
 * expose them. Program.UniHandler writes ToString to the application log, looks up the message by
 * MsgId and passes ResetAction, Class, Fmt and Args to UniMsgDlg. ToString walks the
 * inner-exception chain and writes one block per exception.
 */
using System;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// Exception carrying a unified message id, reset action and category.
    /// </summary>
    public class UniException : System.ApplicationException
    {
        /// <summary>
        /// AbortOp makes UniMsgDlg show only OK. The other values show Yes and No, and on Yes
        /// UniHandler terminates the app for TermApp or resets it for Reinit.
        /// </summary>
        public enum Reset
        {
            AbortOp=0,
            Reinit,
            TermApp
        }

        /// <summary>
        /// The numeric value indexes UniMsgDlg's category image list, from System=0 to Program=4.
        /// </summary>
        public enum Category
        {
            System=0,
            Resource,
            Data,
            User,
            Program
        }

        /// <summary>
        /// string.Format runs before the body, so a null or malformed aFmt, or fewer args than
        /// placeholders, throws here instead of creating the exception.
        /// </summary>
        public UniException(string aMsgId, Reset aResetAction, Category aCategory, string aFmt, params object[] aArgs) 
            : base(string.Format(aFmt, aArgs))
        {
            this.Init(aMsgId, aResetAction, aCategory, aFmt, aArgs);
        }

        /// <summary>
        /// Like the first constructor, but Inner becomes InnerException, so ToString adds an "Inner
        /// Exception-1" block for it.
        /// </summary>
        public UniException(string aMsgId, Reset aResetAction, Category aCategory, Exception Inner, string aFmt, params object[] aArgs) 
            : base(string.Format(aFmt, aArgs), Inner)
        {
            this.Init(aMsgId, aResetAction, aCategory, aFmt, aArgs);
        }

        /// <summary>
        /// Keeps the unformatted aFmt and aArgs so the dialog can get the pieces again, not just
        /// Message.
        /// </summary>
        private void Init(string aMsgId, Reset aMsgReset, Category aMsgCategory, string aFmt, object[] aArgs)
        {
            m_MsgId    = aMsgId;
            m_Reset    = aMsgReset;
            m_Category = aMsgCategory;
            m_Fmt      = aFmt;
            m_Args     = aArgs;
        }

        /// <summary>
        /// With MsgId "E1" and one inner exception, the result is "E1: text", then an "Outer
        /// Exception:" block, then an "Inner Exception-1:" block. Each block is framed by dotted
        /// lines.
        /// </summary>
        public override string ToString()
        {
            string info;

            // start with the message followed by its msg text
            info = MsgId + ": ";
            info += Message + Environment.NewLine;

            // walk through this exception and any embedded exceptions
            int count = 0;
            Exception ex = this;
            while(ex != null)
            {
                if (count == 0)
                {
                    info += Environment.NewLine + "Outer Exception:" + Environment.NewLine;
                }
                else
                {
                    info += String.Format("Inner Exception-{0}:{1}", count, Environment.NewLine);
                }
                info += @"................................................." + Environment.NewLine;

                // exception type
                if (ex.GetType() != null && ex.GetType().Name != null)
                {
                    info += String.Format("Exception Type: {0}{1}", ex.GetType().Name, Environment.NewLine);
                }
                // err message
                if (count > 0 && ex.Message != null)
                {
                    // This is skipped for the outer exception, count 0, because its Message
                    // already follows the id on the first line.
                    info += String.Format("Msg: {0}{1}", ex.Message, Environment.NewLine);
                }
                // exception source
                if (ex.Source != null)
                {
                    info += String.Format("Source: {0}{1}", ex.Source, Environment.NewLine);
                }
                // exception target
                if (ex.TargetSite != null)
                {
                    info += String.Format("Target: {0}{1}", ex.TargetSite.ToString(), Environment.NewLine);
                }
                // exception stacktrace
                if (ex.StackTrace != null)
                {
                    info += String.Format("Stack: {0}{1}", ex.StackTrace, Environment.NewLine);
                }

                info += @"................................................." + Environment.NewLine;
        
                // do the next if any
                ex = ex.InnerException;
                // The count numbers the inner blocks 1, 2 and so on, and the loop ends when
                // InnerException is null.
                count += 1;
            }
            return info;
        }

        public string MsgId
        {
            get{ return m_MsgId; }
        }
        public Reset ResetAction
        {
            get{ return m_Reset; }
        }
        public Category Class
        {
            get{ return m_Category; }
        }
        public string Fmt
        {
            get { return m_Fmt; }
        }
        public object[] Args
        {
            get { return m_Args; }
        }

        /// <summary>
        /// These fields are set only in Init and never change afterwards.
        /// </summary>
        private string   m_MsgId;
        private Reset    m_Reset;
        private Category m_Category;
        private string   m_Fmt;
        private object[] m_Args;
    }
}
