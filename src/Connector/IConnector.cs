/*
 * Contract for a byte link: ConnectionBinder sends commands through Write and receives replies
 * through DataReceived.
 */
using System;
using Util;

namespace Connector
{
    public interface IConnector
    {
        int TimeoutBeforeSend { set; }
        event EventHandler<EventArgs> Disconnected;
        event EventHandler<ReadOnlyEventArgs<byte[]>> DataReceived;
        event EventHandler<ReadOnlyEventArgs<byte[]>> DataSent;
        bool Connected { get; }

        void Disconnect();
        void Write<T>(T data);
        void EmulRaiseDataReceive(byte[] data);
    }
}
