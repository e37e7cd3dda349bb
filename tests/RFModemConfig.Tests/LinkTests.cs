/*
 * Drives the connect and receive path end to end on Linux. It opens a pseudo-terminal through libc
 * and types the slave path into the port box, so bytes written to the master side reach the form's
 * serial connector. It also checks that an unknown port leaves the form disconnected. Finally it
 * feeds RF_Protocol.Analyze byte chunks to show how replies are cut into DevSettingRWFrame
 * objects: AT replies at a CR LF zero ending, E28 replies at a fixed size, and 0xC1 register
 * replies by their length byte.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Connector;
using RFConfig;
using Util;
using Xunit;

namespace RFModemConfig.Tests
{
    public class LinkTests
    {
        [DllImport("libc")] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern int close(int fd);

        [Fact]
        public void ConnectsReceivesAndDisconnectsOnPseudoTerminal()
        {
            int master = posix_openpt(0x102); // O_RDWR | O_NOCTTY
            // grantpt and unlockpt must both succeed before the slave device named by ptsname can
            // be opened as a port.
            Assert.True(master >= 0 && grantpt(master) == 0 && unlockpt(master) == 0);
            try
            {
                Ui.With("PRIROTEC RF-433M", form =>
                {
                    var picture = Ui.Find<PictureBox>(form, "pbConnect");
                    Assert.Same(GlobalParam.ImageCircleRed, picture.Image);
                    Assert.False(Ui.Find<Button>(form, "btnWrite").Enabled);
                    Ui.Find<ComboBox>(form, "cbPort").Text = Marshal.PtrToStringAnsi(ptsname(master));
                    Ui.Click(form, "btnConnect");
                    Ui.WaitFor(() => picture.Image == GlobalParam.ImageCircleGreen);
                    Assert.True(Ui.Find<Button>(form, "btnRead").Enabled);
                    Assert.Equal("Отключить", Ui.Text(form, "btnConnect"));

                    var received = new List<byte>();
                    // DataReceived may run off the UI thread, so the list is locked both here and
                    // where WaitFor reads it.
                    ConnectionBinder.Instance.TakeConnector().DataReceived += (s, e) => { lock (received) received.AddRange(e.Parameter); };
                    var data = new byte[] { 0xC1, 0x00, 0x07, 0x0A };
                    // Bytes written to the master side appear on the slave port that the form
                    // opened.
                    write(master, data, (IntPtr)data.Length);
                    Ui.WaitFor(() => { lock (received) return received.Count == data.Length; });
                    Assert.Equal(data, received);

                    // A second click on the same button disconnects, which also disables reading
                    // and resets the read status text.
                    Ui.Click(form, "btnConnect");
                    Ui.WaitFor(() => picture.Image == GlobalParam.ImageCircleRed);
                    Assert.False(ConnectionBinder.Instance.TakeConnector().Connected);
                    Assert.False(Ui.Find<Button>(form, "btnRead").Enabled);
                    Assert.Equal("<статус>", Ui.Text(form, "lblRead"));
                });
            }
            finally
            {
                // Closing the master in finally frees the pseudo-terminal even when an assert
                // fails.
                close(master);
            }
        }

        [Fact]
        public void MissingPortShowsError()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                Ui.Find<ComboBox>(form, "cbPort").Text = "/dev/ttyUSB-missing";
                Ui.Click(form, "btnConnect");
                // Any text appearing in the connect label marks the failed open.
                Ui.WaitFor(() => Ui.Text(form, "lblConnect") != "");
                Assert.Same(GlobalParam.ImageCircleRed, Ui.Find<PictureBox>(form, "pbConnect").Image);
                Assert.False(Ui.Find<Button>(form, "btnRead").Enabled);
            });
        }

        /// <summary>
        /// Returns a list that keeps filling as later Analyze calls complete frames, because the
        /// handler stays attached to the protocol.
        /// </summary>
        static List<DevSettingRWFrame> Frames(RF_Protocol protocol)
        {
            var frames = new List<DevSettingRWFrame>();
            protocol.FrameDetected += frame => frames.Add((DevSettingRWFrame)frame);
            return frames;
        }

        [Fact]
        public void AtReplyEndsAtCrLfZero()
        {
            var protocol = new RF_Protocol { CurrentCmd = BaseFrame.CommandType.ReadVersion_E22 };
            var frames = Frames(protocol);
            // CR LF alone emits nothing; the frame completes only with the trailing zero, and its
            // value drops all three ending bytes.
            protocol.Analyze(Ui.Ascii("FW-1.4\r\n"));
            Assert.Empty(frames);
            protocol.Analyze(new byte[] { 0 });
            Assert.Equal(Ui.Ascii("FW-1.4"), Assert.Single(frames).Value);
            Assert.Equal(BaseFrame.CommandType.ReadVersion_E22, frames[0].Command);
        }

        [Fact]
        public void E28RepliesEndAtTheirSize()
        {
            var protocol = new RF_Protocol { CurrentCmd = BaseFrame.CommandType.ReadModelVersion_E28 };
            var frames = Frames(protocol);
            // Five bytes are not enough. The reply completes at eight bytes across both chunks,
            // and a write reply completes at six bytes with its header kept.
            protocol.Analyze(new byte[] { 0xC3, 0, 0x28, 1, 27 });
            Assert.Empty(frames);
            protocol.Analyze(new byte[] { 0, 3, 0x50 });
            Assert.Equal(8, Assert.Single(frames).Value.Length);

            protocol.CurrentCmd = BaseFrame.CommandType.WriteRW_E28;
            protocol.Analyze(new byte[] { 0xC0, 0, 1, 0x54 });
            protocol.Analyze(new byte[] { 30, 0x83 });
            Assert.Equal(new byte[] { 0xC0, 0, 1, 0x54, 30, 0x83 }, frames[1].Value);
        }

        [Fact]
        public void LengthPrefixedFrameJoinsChunks()
        {
            var protocol = new RF_Protocol { CurrentCmd = BaseFrame.CommandType.ReadRW_E22 };
            var frames = Frames(protocol);
            // The third header byte, 0x07, is the number of data bytes, so the frame ends after 3
            // + 7 = 10 bytes even when it is split over three calls.
            protocol.Analyze(new byte[] { 0xC1 });
            protocol.Analyze(new byte[] { 0x00, 0x07, 1, 2 });
            Assert.Empty(frames);
            protocol.Analyze(new byte[] { 3, 4, 5, 6, 7, 0xC1, 0x00 });
            Assert.Equal(new byte[] { 0xC1, 0x00, 0x07, 1, 2, 3, 4, 5, 6, 7 }, Assert.Single(frames).Value);
            // The bytes before the second 0xC1 do not become frames[1]. That header announces one
            // data byte, so four bytes make the frame.
            protocol.Analyze(new byte[] { 0x00, 0xC1, 0x00, 0x01, 9 });
            Assert.Equal(new byte[] { 0xC1, 0x00, 0x01, 9 }, frames[1].Value);
        }
    }
}
