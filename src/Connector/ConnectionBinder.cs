/*
 * Sends device commands over one active IConnector and passes each parsed reply, or a no-answer
 * marker, to the FrameDetected subscribers. ResetConnector moves the DataReceived subscription to
 * a new connector, so incoming bytes reach Protocol.Analyze, and the protocol's own FrameDetected
 * comes back through ProtocolFrameDetected. When a connector is set, every send records the
 * command in the protocol, resets it, writes the data and starts a two-second wait timer. A
 * detected frame stops that timer; if the timer elapses first, subscribers get a NoAnswerFrame.
 * mConnectorLockObj guards connector swaps and sends against each other.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RFConfig;
using System.Timers;
using Util;

namespace Connector
{
    internal class ConnectionBinder : Singleton<ConnectionBinder>, IDisposable
    {
        /// <summary>
        /// Replaced only through ResetConnector and read under mConnectorLockObj; null until the
        /// first ResetConnector call.
        /// </summary>
        protected IConnector mConnector;
        public Button btnProcess {get;set;}
        public Label lblStatus { get; set; }
        /// <summary>
        /// Takes the lock so a caller never reads the field while ResetConnector is swapping it.
        /// </summary>
        public IConnector TakeConnector()
        {
            lock (mConnectorLockObj)
            {
                return this.mConnector;
            }
        }

        /// <summary>
        /// Runs from each send until a frame arrives; if it elapses first, the pending command is
        /// reported as unanswered.
        /// </summary>
        private System.Timers.Timer mWaitTimer;

        protected object mConnectorLockObj = new Object();
        public RF_Protocol Protocol { get; } = new RF_Protocol();

        #region Protocol 

        /// <summary>
        /// Milliseconds, because it is used as the Timer Interval; WaitTimer_Elapsed restores this
        /// value if the interval was changed.
        /// </summary>
        const int WaitTimeout = 2000;               // timeout for the device answer

        /// <summary>
        /// Events wrapping for Program calls: frame detecting event on frame was detected
        /// </summary>
        public Action<BaseFrame> FrameDetected;

        /// <summary>
        /// Hooks the timer and protocol events once; both handlers stay attached for the life of
        /// the instance.
        /// </summary>
        protected ConnectionBinder()
        {
            //wait timer init
            mWaitTimer = new System.Timers.Timer
            {
                Interval = ConnectionBinder.WaitTimeout
            };
            mWaitTimer.Elapsed += WaitTimer_Elapsed;
            Protocol.FrameDetected += this.ProtocolFrameDetected;
        }

        /// <summary>
        /// Calls when the frame was detected. Pass this event to subscribers.
        /// </summary>
        /// <param name="frame">Received frame</param>
        private void ProtocolFrameDetected(BaseFrame frame)
        {
            // The answer arrived in time, so stopping the timer keeps a NoAnswerFrame from
            // following this frame.
            mWaitTimer.Stop();
            if (FrameDetected != null)
                FrameDetected(frame);
        }

        /// <summary>
        /// Tick timer event calls when the data was not received during wait time.
        /// Passes NoAnswerFrame to subscribers.
        /// </summary>
        private void WaitTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer repeats by default, so without this stop subscribers would get a
            // NoAnswerFrame on every interval.
            mWaitTimer.Stop();
            if (mWaitTimer.Interval != WaitTimeout)
                mWaitTimer.Interval = WaitTimeout;
            if (FrameDetected != null)
                FrameDetected(new NoAnswerFrame());
        }
        #endregion

        #region Sync_methods

        /// <summary>
        /// Reset connector: unsubscribes from the previous connector, subscribes to the new one
        /// and resets the protocol
        /// </summary>
        /// <param name="connector">New connector</param> 
        public void ResetConnector(IConnector connector)
        {
            lock (mConnectorLockObj)
            {
                // Returning for the same connector keeps its handler from being attached twice and
                // keeps the protocol's partial state.
                if (mConnector == connector) return;
                if (mConnector != null)
                    mConnector.DataReceived -= mConnector_DataReceived;
                mConnector = connector;
                // The connector argument must not be null, because the field is assigned before
                // this subscription.
                mConnector.DataReceived += mConnector_DataReceived;  
                // Drops whatever the protocol held from the previous connector.
                Protocol.Reset();
            }
        }

        private void mConnector_DataReceived(object sender, ReadOnlyEventArgs<byte[]> e)
        {
            // Each chunk arrives in whatever size the connector delivers; Protocol.Analyze reports
            // complete frames through its FrameDetected event.
            Protocol.Analyze(e.Parameter);
        }
        #endregion

        #region E22_E28_COMMANDS

        /// <summary>
        /// Keeps the button and label for later status updates and shows the wait status. For
        /// ReadModel_E22 it then sends a text query; for any other command it sends the three-byte
        /// sequence.
        /// </summary>
        public void ReadDevSettingStart(Button btn, Label label, BaseFrame.CommandType cmd)
        {
            this.lblStatus = label;
            this.btnProcess = btn;
            GlobalParam.SetStatus(btn, lblStatus, GlobalParam.Status.Wait);
            if (cmd == BaseFrame.CommandType.ReadModel_E22)
                SendCommand(cmd, "AT+DEVTYPE=?");
            else
                SendCommand(cmd, new byte[] { 0xC3, 0xC3, 0xC3 });
        }

        /// <summary>
        /// String and byte payloads share this path, and the connector's Write chooses how to send
        /// each. CurrentCmd and Reset come before the write so the reply is analysed against the
        /// new command. With no connector the method returns without starting the timer, so no
        /// NoAnswerFrame follows.
        /// </summary>
        private void SendCommand<T>(BaseFrame.CommandType cmd, T data)
        {
            lock (mConnectorLockObj)
            {
                if (mConnector == null) return;
                Protocol.CurrentCmd = cmd;
                Protocol.Reset();
                mConnector.Write(data);
                mWaitTimer.Start();
            }
        }
        public void ReadVersionE22()
        {
            Protocol.Reset();
            SendCommand(BaseFrame.CommandType.ReadVersion_E22, "AT+FWCODE=?");
        }

        /// <summary>
        /// Passing ReadVersion_E22 selects the E22 read command; any other value selects the E28
        /// one.
        /// </summary>
        public void ReadDevSettingRW(BaseFrame.CommandType cmd)
        {
            Protocol.Reset();
            if (cmd == BaseFrame.CommandType.ReadVersion_E22)
                SendCommand(BaseFrame.CommandType.ReadRW_E22,new byte[] { 0xC1, 0x00, 0x07 });
            else
                SendCommand(BaseFrame.CommandType.ReadRW_E28, new byte[] { 0xC1, 0xC1, 0xC1 });  //радиомодем E28
        }
        //************************
        public void WriteDevSettingStart(Button btn, Label label, BaseFrame.CommandType cmd)
        {
            // Mirrors ReadDevSettingStart, except that the text query is chosen by
            // ReadModelBeforeWrite_E22.
            this.lblStatus = label;
            this.btnProcess = btn;
            GlobalParam.SetStatus(btn, lblStatus, GlobalParam.Status.Wait);
            if (cmd == BaseFrame.CommandType.ReadModelBeforeWrite_E22)
                SendCommand(cmd, "AT+DEVTYPE=?");
            else
                SendCommand(cmd, new byte[] { 0xC3, 0xC3, 0xC3 });
        }

        /// <summary>
        /// For ReadModelBeforeWrite_E22, five data bytes give an 8-byte E22 packet: 0xC0, 0x00,
        /// 0x05, then the data. Any other command gives a 6-byte packet: 0xC0 followed by the data.
        /// The bytes argument must not be null.
        /// </summary>
        public void WriteDevSettingRW(BaseFrame.CommandType cmd, byte[] bytes)
        {
            if (cmd == BaseFrame.CommandType.ReadModelBeforeWrite_E22)
            {
                byte[] mas = new byte[3 + bytes.Length];
                mas[0] = 0xC0;
                mas[1] = 0x00;
                // The length occupies one byte, so it can only describe payloads of up to 255
                // bytes.
                mas[2] = (byte)bytes.Length;
                Array.Copy(bytes, 0, mas, 3, bytes.Length);  //Data 
                SendCommand(BaseFrame.CommandType.WriteRW_E22, mas);
            }

            else
            {
                byte[] mas = new byte[1 + bytes.Length];
                mas[0] = 0xC0;
                Array.Copy(bytes, 0, mas, 1, bytes.Length);
                SendCommand(BaseFrame.CommandType.WriteRW_E28, mas);
            }
        } 
        #endregion
        public void Dispose()
        {
            mWaitTimer.Stop();
            mWaitTimer.Dispose();
        }

    }


}
