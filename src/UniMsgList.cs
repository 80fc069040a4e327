using System.IO;
using System.Xml.Serialization;

namespace ObdeNo.MxAppToolbox
{
    /// <summary>
    /// The XML message catalog: a UniMsgList root element holding UniMsg elements.
    /// </summary>
    public class UniMsgList
    {
        /// <summary>
        /// Loads the catalog from the XML file FileName.
        /// </summary>
        public UniMsgList(string FileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(UniMsg[]), new XmlRootAttribute("UniMsgList"));
            using (StreamReader reader = new StreamReader(FileName))
            {
                m_Msgs = (UniMsg[])serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Returns the message whose MsgId matches, or null when none does.
        /// </summary>
        public UniMsg GetMsg(string MsgId)
        {
            foreach (UniMsg msg in m_Msgs)
            {
                if (msg.MsgId == MsgId)
                {
                    return msg;
                }
            }
            return null;
        }

        private UniMsg[] m_Msgs;
    }
}
