using System;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// A dialog request that arrived while another dialog was open, kept to be handled later.
    /// </summary>
    public class PendingDialogTask
    {
        private object m_Sender;
        private string m_Key;
        private EventArgs m_Argument;

        public object Sender
        {
            get { return m_Sender; }
            set { m_Sender = value; }
        }

        public string Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }

        public EventArgs Argument
        {
            get { return m_Argument; }
            set { m_Argument = value; }
        }
    }
}
