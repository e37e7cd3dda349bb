/*
 * Abstract base for frames decoded from modem replies. FrameType names the kinds of frame, and
 * CommandType names the command whose reply is awaited. Parse hands every non-empty reply to
 * DevSettingRWFrame, whatever the command.
 */
using System;

namespace RFConfig
{
    public abstract class BaseFrame
    {
        public enum FrameType
        {
            NoAnswer = 0,
            DevSettingRW = 1
        }

        public abstract FrameType FrameId { get; }
        public abstract byte[] ToBytes();

        protected BaseFrame() { }

        public enum CommandType
        {
            None = 0,
            ReadModel_E22 = 1,
            ReadVersion_E22 = 2,
            ReadModelBeforeWrite_E22 = 3,
            ReadModelVersion_E28 = 4,
            ReadModelVersionBeforeWrite_E28 = 5,
            ReadRW_E22 = 6,
            ReadRW_E28 = 7,
            WriteRW_E22 = 8,
            WriteRW_E28 = 9
        }


        public static BaseFrame Parse(byte[] bytes, CommandType command)
        {
            // Null or empty input throws ArgumentException; RF_Protocol.Flush catches it and
            // discards the buffered bytes.
            if (bytes == null || bytes.Length == 0)
                throw new ArgumentException();
            return DevSettingRWFrame.Parse_(command, bytes);
        }

    }
}
