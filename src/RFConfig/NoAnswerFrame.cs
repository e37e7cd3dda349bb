/*
 * Frame of kind NoAnswer. Parse_ ignores both of its arguments and returns a new empty frame, and
 * ToBytes throws InvalidOperationException.
 */
using System;


namespace RFConfig
{
    class NoAnswerFrame : BaseFrame
    {
        public const FrameType frameId = FrameType.NoAnswer;
        public override FrameType FrameId
        {
            get
            {
                return FrameType.NoAnswer;
            }
        }

        public static NoAnswerFrame Parse_(byte[] bytes, CommandType command)
        {
            return new NoAnswerFrame();
        }

        public override byte[] ToBytes()
        {
            throw new InvalidOperationException();
        }
    }
}
