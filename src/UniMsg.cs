/*
 * A plain data holder for four strings. XmlSerializer maps each one to an element of the same name
 * under a UniMsg root, and UniMsgDlg copies each into its own control.
 */
using System.Xml.Serialization;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// A unified message with its cause, tip and what to do.
    /// </summary>
    [XmlRoot("UniMsg")]
    public class UniMsg
    {
        /// <summary>
        /// MsgId is the key that Program.UniHandler passes to ErrMsgs.GetMsg to find this entry.
        /// </summary>
        [XmlElement("MsgId")]
        public string MsgId
        {
            get { return m_MsgId; }
            set { m_MsgId = value; }
        }

        [XmlElement("Cause")]
        public string Cause
        {
            get { return m_Cause; }
            set { m_Cause = value; }
        }

        [XmlElement("Tip")]
        public string Tip
        {
            get { return m_Tip; }
            set { m_Tip = value; }
        }

        [XmlElement("WhatToDo")]
        public string WhatToDo
        {
            get { return m_WhatToDo; }
            set { m_WhatToDo = value; }
        }

        private string m_MsgId;
        private string m_Cause;
        private string m_Tip;
        private string m_WhatToDo;
    }
}
