/*
 * Reply frame that keeps the raw reply bytes together with the command that was pending when they
 * arrived. BaseFrame.Parse creates frames only through Parse_, which returns null for fewer than
 * four bytes, so RF_Protocol.Flush raises no event for such replies.
 */
using System;


namespace RFConfig
{
    public class DevSettingRWFrame : BaseFrame
    {
        public const FrameType frameId = FrameType.DevSettingRW;
        public override FrameType FrameId
        {
            get
            {
                return FrameType.DevSettingRW;
            }
        }

        public byte[] Value { get; private set; }
        public CommandType Command { get; private set; }

        protected DevSettingRWFrame(CommandType command, byte[] bytes)
        {
            this.Value = bytes;
            this.Command = command;
        }

        public static DevSettingRWFrame Parse_(CommandType command, byte[] bytes)
        {
            if (bytes.Length < 4)
            {
                return null;
            }

            return new DevSettingRWFrame(command, bytes);
        }

        /// <summary>
        /// Frames of this type are only built from received bytes; asking for their serialized form
        /// throws InvalidOperationException.
        /// </summary>
        public override byte[] ToBytes()
        {
            throw new InvalidOperationException();
        }

    }
}
