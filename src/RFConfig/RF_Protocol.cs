/*
 * Rebuilds modem replies from byte chunks as they arrive and raises FrameDetected with each parsed
 * frame. Analyze picks a framing rule from CurrentCmd: AT-style replies end with CR, LF and NUL,
 * E28 replies have a fixed length, and every other command uses a length-prefixed header. All the
 * rules share one buffer, which Flush parses and Reset clears. Bytes left over from one exchange
 * therefore stay in front of the next reply unless Reset is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RFConfig
{
    class RF_Protocol
    {
        /// <summary>
        /// None, the default, falls to the length-prefixed rule in Analyze.
        /// </summary>
        public BaseFrame.CommandType CurrentCmd { get; set; } = BaseFrame.CommandType.None;

        enum guard_state { STATE_LENGTH, STATE_FRAME };

        private int m_length;
        private List<byte> m_data;
        private guard_state m_gs;

        public Action<BaseFrame> FrameDetected;

        public RF_Protocol()
        {
            // 4096 is only the starting capacity; the list grows as needed.
            m_data = new List<byte>(4096);
        }

        public void Analyze(byte[] data)
        {
            switch (CurrentCmd)
            {
                case BaseFrame.CommandType.ReadModel_E22:
                case BaseFrame.CommandType.ReadVersion_E22:
                case BaseFrame.CommandType.ReadModelBeforeWrite_E22:
                    AnalyzeProtocolAT(data);
                    break;
                case BaseFrame.CommandType.ReadModelVersion_E28:
                case BaseFrame.CommandType.ReadModelVersionBeforeWrite_E28:
                    // E28 model and version replies are taken as complete at 8 bytes, and read and
                    // write replies at 6.
                    AnalyzeProtocolE28(data, 8);
                    break;
                case BaseFrame.CommandType.ReadRW_E28:
                case BaseFrame.CommandType.WriteRW_E28:
                    AnalyzeProtocolE28(data, 6);
                    break;
                default:
                    AnalyzeProtocol(data);
                    break;
            }
        }

        private void AnalyzeProtocol(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                byte by = data[i];
                switch (m_gs)
                {
                    case guard_state.STATE_LENGTH:
                        m_data.Add(by);
                        if (m_data.Count() < 3)
                        {
                            break;
                        }
                        // The third byte counts the payload after a 3-byte header; for example
                        // 0x09 there means a 12-byte frame, and 0x00 a header-only frame that is
                        // complete at once.
                        m_length = 3 + m_data[2];
                        if (m_length > 3)
                            m_gs = guard_state.STATE_FRAME;
                        else
                            Flush();
                        break;
                    case guard_state.STATE_FRAME:
                        m_data.Add(by);
                        if (m_data.Count() < m_length)
                        {
                            break;
                        }
                        m_gs = guard_state.STATE_LENGTH;
                        Flush();
                        break;
                }
            }
        }

        private void AnalyzeProtocolAT(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                m_data.Add(data[i]);
            }

            int c = m_data.Count();
            // The terminator is checked only at the end of the whole buffer after each chunk. For
            // example, 'O','K',0x0D,0x0A,0x00 gives a count of 5, matches, and "OK" is parsed. A
            // buffer holding only the terminator is not flushed, because the count must exceed 3.
            if (c > 3 && m_data[c - 3] == 0x0d && m_data[c - 2] == 0x0a && m_data[c - 1] == 0)
            {
                m_data.RemoveRange(c - 3, 3);
                Flush();
            }
        }

        private void AnalyzeProtocolE28(byte[] data, int waitLength)
        {
            for (int i = 0; i < data.Length; i++)
            {
                m_data.Add(data[i]);
            }

            // An equality test: an 8-byte reply arriving as 5 and then 3 bytes is flushed after
            // the second chunk, but a chunk that runs past the expected length never matches.
            if (waitLength == m_data.Count())
            {
                Flush();
            }
        }


        private void Flush()
        {
            try
            {
                // Reset happens after parsing but before the callback, so a handler may change
                // CurrentCmd and start a new exchange on a clean buffer. If Parse throws, the bytes
                // are dropped too.
                var frame = BaseFrame.Parse(m_data.ToArray(), CurrentCmd);
                Reset();
                if (frame != null)
                {
                    FrameDetected?.Invoke(frame);
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message + " " + e.StackTrace);
                Reset();
            }
        }

        /// <summary>
        /// Public so a caller can clear partial bytes before starting a new command; it also
        /// returns the length-prefixed rule to its header state.
        /// </summary>
        public void Reset()
        {
            m_gs = guard_state.STATE_LENGTH;
            m_data.Clear();
        }
    }
}
