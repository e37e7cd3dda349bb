using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Timers;
using System.Threading.Tasks;
using System.Threading;
using Util;

namespace Connector
{
    /// <summary>
    /// Raises DataReceived from the serial port's own thread, so subscribers must not touch the UI
    /// directly.
    /// </summary>
    internal class SerialConnector : IConnector
    {
        private volatile bool mConnected = false;
        private SerialPort mSerial;
        private long mTicksBeforeWrite = 0;
        private long mLastWriteTicks = 0;
        private readonly Object mSynchObj = new object();

        /// <summary>
        /// Subscribe to receive a notification when the connection is closed
        /// </summary>
        public event EventHandler<EventArgs> Disconnected;
        /// <summary>
        /// Subscribe to receive a received data
        /// </summary>
        public event EventHandler<ReadOnlyEventArgs<byte[]>> DataReceived;
        /// <summary>
        /// Subscribe to receive a data sent
        /// </summary>
        public event EventHandler<ReadOnlyEventArgs<byte[]>> DataSent;

        public SerialConnector()
        {
            // 150 ms stored as ticks (150 * 10000 = 1,500,000), since a tick is 100 ns.
            TimeoutBeforeSend = 150;
        }
        public bool Connected
        {
            get { return mConnected; }
        }

        public int TimeoutBeforeSend
        {
            set
            {
                mTicksBeforeWrite = value * TimeSpan.TicksPerMillisecond;
            }
        }

        /// <summary>
        /// Asynchronous connects to the serial port
        /// </summary>
        /// <param name="SerialName">port name</param>
        /// <param name="baudRate">port speed</param>
        /// <param name="dataBits">data bits</param>
        /// <param name="parity">parity</param>
        /// <param name="stopBits">stop bits</param>
        /// <param name="_delegate">delegate called at the end of the asynchronous operation with the connection and the error text</param>
        public void Connect(string SerialName, int baudRate, int dataBits, Parity parity, StopBits stopBits, Delegate _delegate)
        {
            // A second Connect while connected is ignored and the delegate is not called.
            if (mConnected) return;
            // Opening the port runs on a worker task, so the delegate is called on that thread and
            // not on the UI thread.
            Task.Factory.StartNew(() =>
            {
                string connectError = null;
                try
                {
                    lock (mSynchObj)
                    {
                        mSerial = new SerialPort(SerialName, baudRate, parity, dataBits, stopBits);
                        mSerial.Open();
                        mSerial.WriteTimeout = 3000;
                        mSerial.ReadTimeout = 1000;
                        // Marked connected before the handler is attached, because
                        // mSerial_DataReceived discards data while mConnected is false.
                        mConnected = true;
                        mSerial.DataReceived += mSerial_DataReceived;
                        // Mono's SerialPort never raises DataReceived, so there the port is polled.
                        if (Type.GetType("Mono.Runtime") != null)
                            Task.Factory.StartNew(() =>
                            {
                                while (mConnected)
                                {
                                    if (mSerial.BytesToRead > 0)
                                        mSerial_DataReceived(mSerial, null);
                                    Thread.Sleep(10);
                                }
                            }, TaskCreationOptions.LongRunning);

                        // Checks every 3 s whether the port is still open, so an unplugged adapter
                        // leads to a disconnect.
                        mSerialTimer = new System.Timers.Timer();
                        mSerialTimer.Interval = 3000;
                        mSerialTimer.Elapsed += SerialTimerElapsed;
                        mSerialTimer.Start();
                    }
                }
                catch (Exception e)
                {
                    //setting of the variables shows the connection error to the user at the end of task
                    mSerial = null;
                    connectError = e.Message;
                }
                //pass connection to first parameter if error is absent
                _delegate.DynamicInvoke(mConnected ? this : null, connectError);


            });
        }
        private System.Timers.Timer mSerialTimer;
        private void SerialTimerElapsed(object sender, EventArgs e)
        {
            mSerialTimer.Stop();
            // The timer is restarted only while the port stays open, so the check never runs twice
            // at once.
            if (!mSerial.IsOpen)
                this.DisconnectPort();
            else
                mSerialTimer.Start();
        }


        private void mSerial_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (!mConnected) return;
            int readCount = 0;
            byte[] data = null;
            try
            {
                lock (mSynchObj)
                {
                    // Reads exactly the bytes buffered now; a reply can arrive over several
                    // events, so the protocol has to join the pieces.
                    data = new byte[mSerial.BytesToRead];
                    readCount = mSerial.Read(data, 0, data.Length);
                }
                // A short read passes on only the bytes it read.
                if (readCount > 0)
                    if (this.DataReceived != null)
                        DataReceived(this, new ReadOnlyEventArgs<byte[]>(data.Take(readCount).ToArray()));
            }
            catch (Exception)
            {
            }

        }


        #region IConnector Members

        /// <summary>
        /// Sends a packet of data.
        /// </summary>
        /// <param name="data">Packet to send</param>
        /// <exception cref="System.ArgumentNullException">Throws if data is null.
        /// Disconnects the port if the port fails to send.</exception>
        public void Write<T>(T data)
        {
            if (data == null) throw new ArgumentNullException();
            if (!mConnected) return;

            int needWait = 0;
            lock (mSynchObj)
            {
                // Keeps at least TimeoutBeforeSend between writes: if the last write was 40 ms
                // ago, this waits 110 ms.
                if (mTicksBeforeWrite != 0)
                {
                    long dt = DateTime.Now.Ticks - mLastWriteTicks;
                    if (dt < mTicksBeforeWrite)
                        needWait = (int)((mTicksBeforeWrite - dt) / TimeSpan.TicksPerMillisecond);
                }
            }

            if (needWait != 0)
            {
                // The sleep happens outside the lock, so received data can still be read during
                // the wait.
                System.Threading.Thread.Sleep(needWait);
            }

            try
            {
                // Only byte[] and string are sent; data of any other type is silently ignored and
                // DataSent is not raised.
                byte[] buffer = data as byte[];
                if (buffer != null)
                {
                    lock (mSynchObj)
                    {
                        mSerial.Write(buffer, 0, buffer.Length);
                        if (mTicksBeforeWrite != 0)
                            mLastWriteTicks = DateTime.Now.Ticks;
                    }


                    if (DataSent != null)
                        DataSent(this, new ReadOnlyEventArgs<byte[]>(buffer));
                    return;
                }
                string command = data as string;
                if (command != null)
                {
                    lock (mSynchObj)
                    {
                        mSerial.Write(command);

                        if (mTicksBeforeWrite != 0)
                            mLastWriteTicks = DateTime.Now.Ticks;
                    }

                    if (DataSent != null)
                        DataSent(this, new ReadOnlyEventArgs<byte[]>(Encoding.ASCII.GetBytes(command)));
                }
            }
            catch (Exception)
            {
                // Any write error, including a timeout after 3000 ms, closes the connection and
                // raises Disconnected.
                this.DisconnectPort();
            }
        }

        bool isProcessDisconected = false;
        /// <summary>
        /// Disconnects from the port
        /// </summary>
        public void Disconnect()
        {
            lock (mSynchObj)
            {
                // This flag makes a second Disconnect return at once while one is already running.
                if (isProcessDisconected)
                {
                    return;
                }
                isProcessDisconected = true;
            }
            DisconnectPort();

            lock (mSynchObj)
            {
                isProcessDisconected = false;
            }
        }

        private void DisconnectPort()
        {
            // Returns early when not connected, so a second call does not dispose the timer again.
            if (!mConnected) return;
            bool needRaiseEvent = false;
            lock (mSynchObj)
            {
                mSerialTimer.Stop();
                mSerialTimer.Dispose();
                // Checked again inside the lock, because the timer thread and a write error can
                // both try to disconnect at the same time.
                if (mConnected)
                {
                    mConnected = false;
                    mSerial.DataReceived -= mSerial_DataReceived;
                    try
                    {
                        if (mSerial.IsOpen)
                        {
                            mSerial.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        Console.Write(e.Message + " " + e.StackTrace);
                    }
                    needRaiseEvent = true;
                }
            }
            // Disconnected is raised outside the lock, so handlers can call back into the
            // connector without a deadlock.
            if (needRaiseEvent)
                if (Disconnected != null)    //don't notify Singleton ConnectionBinder, but notify about exist this connection
                    Disconnected(this, new EventArgs());
        }

        #endregion

        /// <summary>
        /// Raises DataReceived as if the data had been received from the port
        /// </summary>

        public void EmulRaiseDataReceive(byte[] data)
        {
            // Goes through the same event as real port data, with no connected check.
            if (DataReceived != null)
                DataReceived(this, new ReadOnlyEventArgs<byte[]>(data));
        }

    }
}
