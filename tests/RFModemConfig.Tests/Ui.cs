using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Connector;
using RFConfig;
using Util;
using Xunit;

// ConnectionBinder is a singleton and Settings is static: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RFModemConfig.Tests
{
    /// <summary>
    /// Drives the main window as a user does: controls found by name, choices made in them.
    /// </summary>
    static class Ui
    {
        public static void With(string model, Action<MainForm> test)
        {
            var form = new MainForm();
            form.Show();
            try
            {
                Choose(form, "cbModemType", model);
                test(form);
            }
            finally
            {
                form.Close();
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static string Text(Form form, string name)
        {
            return Find<Control>(form, name).Text;
        }

        public static void Choose(Form form, string comboBox, string item)
        {
            var box = Find<ComboBox>(form, comboBox);
            Assert.Contains(item, box.Items.Cast<string>());
            box.SelectedItem = item;
        }

        public static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        /// <summary>
        /// Pumps the window's messages until the condition holds or the time is up.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        public static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }
    }

    /// <summary>
    /// A connector that records what the program writes and answers each write with the next
    /// queued reply, a little later and from another thread, as a serial port does.
    /// </summary>
    class ScriptedConnector : IConnector
    {
        public readonly List<byte[]> Sent = new List<byte[]>();
        public readonly Queue<byte[]> Replies;

        public ScriptedConnector(params byte[][] replies)
        {
            Replies = new Queue<byte[]>(replies);
        }

        public int TimeoutBeforeSend { set { } }
        public event EventHandler<EventArgs> Disconnected { add { } remove { } }
        public event EventHandler<ReadOnlyEventArgs<byte[]>> DataReceived;
        public event EventHandler<ReadOnlyEventArgs<byte[]>> DataSent { add { } remove { } }
        public bool Connected { get; private set; } = true;

        public void Disconnect()
        {
            Connected = false;
        }

        public void Write<T>(T data)
        {
            Sent.Add(data as byte[] ?? Ui.Ascii(data as string));
            if (Replies.Count == 0)
                return;
            var reply = Replies.Dequeue();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(50);
                EmulRaiseDataReceive(reply);
            });
        }

        public void EmulRaiseDataReceive(byte[] data)
        {
            DataReceived?.Invoke(this, new ReadOnlyEventArgs<byte[]>(data));
        }

        /// <summary>
        /// Hands this connector to the window as a finished Connect does.
        /// </summary>
        public void ConnectTo(MainForm form)
        {
            form.Connector_Connected(this, null);
            Ui.WaitFor(() => Ui.Find<Button>(form, "btnRead").Enabled);
        }
    }
}
