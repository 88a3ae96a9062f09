// Stand-in for the outside library De.Mud.Telnet: the telnet protocol layer (RFC 854 commands,
// option negotiation, terminal type) under Net.Graphite.Telnet.TelnetWrapper, with only what
// Renbetix.FirmwareLoader uses through that wrapper.
using System.Collections.Generic;
using System.Text;

namespace De.Mud.Telnet
{
    /// <summary>
    /// Takes the telnet commands out of the received bytes and answers the peer's option requests:
    /// it agrees to send its terminal type and lets the peer echo and suppress go-ahead; every
    /// other option is refused.
    /// </summary>
    public abstract class TelnetProtocolHandler
    {
        private const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;
        private const byte ECHO = 1, SGA = 3, TTYPE = 24, TTYPE_IS = 0, TTYPE_SEND = 1;

        private enum State { Data, Iac, Option, Sub, SubIac }

        private State m_eState = State.Data;
        private byte m_bVerb;
        private List<byte> m_lstSub = new List<byte>();

        /// <summary>Terminal type sent when the peer asks for it.</summary>
        public string TerminalType { get; set; } = "dumb";

        /// <summary>The end of a line the user types.</summary>
        public string CR
        {
            get { return "\r\n"; }
        }

        public string CRLF
        {
            get { return "\r\n"; }
        }

        /// <summary>Sends raw bytes to the peer.</summary>
        protected abstract void Write(byte[] arBytes);

        /// <summary>
        /// Returns the data bytes of a received block; commands are handled, also when they are
        /// split over two blocks.
        /// </summary>
        protected byte[] Negotiate(byte[] arBuffer, int iCount)
        {
            List<byte> lstData = new List<byte>();
            for (int i = 0; i < iCount; i++)
            {
                byte b = arBuffer[i];
                switch (m_eState)
                {
                    case State.Data:
                        if (b == IAC)
                            m_eState = State.Iac;
                        else
                            lstData.Add(b);
                        break;
                    case State.Iac:
                        if (b == IAC)
                        {
                            lstData.Add(b);
                            m_eState = State.Data;
                        }
                        else if (b == DO || b == DONT || b == WILL || b == WONT)
                        {
                            m_bVerb = b;
                            m_eState = State.Option;
                        }
                        else if (b == SB)
                        {
                            m_lstSub.Clear();
                            m_eState = State.Sub;
                        }
                        else
                            m_eState = State.Data;     // NOP, GA and the like
                        break;
                    case State.Option:
                        Answer(m_bVerb, b);
                        m_eState = State.Data;
                        break;
                    case State.Sub:
                        if (b == IAC)
                            m_eState = State.SubIac;
                        else
                            m_lstSub.Add(b);
                        break;
                    case State.SubIac:
                        if (b == SE)
                        {
                            SubNegotiation();
                            m_eState = State.Data;
                        }
                        else
                        {
                            m_lstSub.Add(b);
                            m_eState = State.Sub;
                        }
                        break;
                }
            }
            return lstData.ToArray();
        }

        /// <summary>The bytes of a text to send, with IAC doubled.</summary>
        protected byte[] Escape(string strText)
        {
            List<byte> lstBytes = new List<byte>();
            foreach (byte b in Encoding.ASCII.GetBytes(strText))
            {
                lstBytes.Add(b);
                if (b == IAC)
                    lstBytes.Add(IAC);
            }
            return lstBytes.ToArray();
        }

        private void Answer(byte bVerb, byte bOption)
        {
            if (bVerb == DO)
                Write(new byte[] { IAC, bOption == TTYPE ? WILL : WONT, bOption });
            else if (bVerb == WILL)
                Write(new byte[] { IAC, (bOption == ECHO || bOption == SGA) ? DO : DONT, bOption });
        }

        private void SubNegotiation()
        {
            if (m_lstSub.Count >= 2 && m_lstSub[0] == TTYPE && m_lstSub[1] == TTYPE_SEND)
            {
                List<byte> lstReply = new List<byte> { IAC, SB, TTYPE, TTYPE_IS };
                lstReply.AddRange(Encoding.ASCII.GetBytes(TerminalType));
                lstReply.Add(IAC);
                lstReply.Add(SE);
                Write(lstReply.ToArray());
            }
        }
    }
}
