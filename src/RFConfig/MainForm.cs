/*
 * Configures a radio modem over a serial port: it connects through a SerialConnector, reads and
 * writes the modem's parameter block, and shows that block in the window's controls. Reading and
 * writing are chains of commands. A button starts the chain on ConnectionBinder, and each reply
 * arrives on another thread through FrameDetected. The reply is moved onto the UI thread, where
 * ProcessFrame sends the next command until the parameter frame is parsed and the form is
 * refilled. All values live in rfConfigMap.parametersRW: FillForm copies them into the controls
 * and GetFormValues copies them back, so writing and saving always pass through GetFormValues
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Connector;
using Util;

namespace RFConfig
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Holds the selected modem type and the parameter set that ProcessFrame, FillForm,
        /// GetFormValues and the file handlers share. It is replaced whenever the modem type
        /// changes, so edits that were not written or saved are lost.
        /// </summary>
        private RFConfigMap rfConfigMap;
        /// <summary>
        /// True while FillForm refills baud rate, parity and air data rate, so their
        /// SelectedIndexChanged handler does not rebuild the channel list from half-filled boxes;
        /// FillForm rebuilds it once afterwards.
        /// </summary>
        private bool fillingForm;

        public MainForm()
        {
            InitializeComponent();
            // The UNKNOWN type is left out of the choices, and the box holds display strings that
            // cbModemType_SelectedIndexChanged maps back to keys.
            cbModemType.Items.AddRange(RFConfigMap.ModemTypeList.Where(x => x.Key != RFConfigMap.ModemType.UNKNOWN).Select(x => x.Value).ToArray());
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Settings must be loaded first because both the window placement and the saved modem
            // type come from it.
            Settings.Load();
            Settings.Form_Main.Set(this, true, true);
            cbPort.Items.AddRange(SerialPort.GetPortNames());
            if (cbPort.Items.Count > 0)
                cbPort.SelectedIndex = 0;
            // Read and Write stay disabled until a port is open.
            SetConnected(false);
            // Assigning the selection fires cbModemType_SelectedIndexChanged, which creates
            // rfConfigMap. A saved name not in the list leaves the index at -1, so the first model
            // is picked. Either way rfConfigMap exists before FormClosing reads it.
            cbModemType.SelectedItem = Settings.ModemType;
            if (cbModemType.SelectedIndex < 0)
                cbModemType.SelectedIndex = 0;
            ConnectionBinder.Instance.FrameDetected += Binder_FrameDetected;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ConnectionBinder.Instance.FrameDetected -= Binder_FrameDetected;
            var connector = ConnectionBinder.Instance.TakeConnector();
            if (connector != null)
            {
                // Unsubscribing before Disconnect keeps Connector_Disconnected from posting to a
                // form that is closing.
                connector.Disconnected -= Connector_Disconnected;
                connector.Disconnect();
            }
            Settings.Form_Main.Get(this);
            // The type is stored as its display string, the same form that Load assigns back to
            // cbModemType.
            Settings.ModemType = RFConfigMap.ModemTypeList[rfConfigMap.modemType];
            Settings.Save();
        }

        #region Connection

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // A click on a live connection only disconnects; Connector_Disconnected then resets
            // the buttons.
            var connector = ConnectionBinder.Instance.TakeConnector();
            if (connector != null && connector.Connected)
            {
                connector.Disconnect();
                return;
            }
            // The button stays disabled with a yellow marker until Connector_Connected reports.
            // The port name comes from cbPort.Text, so a typed name also works, and the link is
            // always opened at 9600 baud, 8N1.
            btnConnect.Enabled = false;
            pbConnect.Image = GlobalParam.ImageCircleYellow;
            lblConnect.Text = "";
            new SerialConnector().Connect(cbPort.Text, 9600, 8, Parity.None, StopBits.One, new Action<IConnector, string>(Connector_Connected));
        }

        /// <summary>
        /// Called by the connector on its worker thread at the end of Connect.
        /// </summary>
        internal void Connector_Connected(IConnector connector, string error)
        {
            // The callback runs on a worker thread, so the UI update is posted. On failure the
            // connector is null and the error text is shown in the red label.
            BeginInvoke(new Action(() =>
            {
                if (connector != null)
                {
                    connector.Disconnected += Connector_Disconnected;
                    ConnectionBinder.Instance.ResetConnector(connector);
                }
                SetConnected(connector != null);
                lblConnect.Text = error;
            }));
        }

        private void Connector_Disconnected(object sender, EventArgs e)
        {
            BeginInvoke(new Action(() => SetConnected(false)));
        }

        private void SetConnected(bool connected)
        {
            pbConnect.Image = connected ? GlobalParam.ImageCircleGreen : GlobalParam.ImageCircleRed;
            btnConnect.Text = connected ? "Отключить" : "Подключить";
            btnConnect.Enabled = true;
            // Read and Write are enabled only while connected.
            var status = connected ? GlobalParam.Status.None : GlobalParam.Status.Disable;
            GlobalParam.SetStatus(btnRead, lblRead, status);
            GlobalParam.SetStatus(btnWrite, lblWrite, status);
        }

        #endregion

        #region Read / write

        private void btnRead_Click(object sender, EventArgs e)
        {
            // Reading always starts with a model query, one command for E22 types and another for
            // the rest; ProcessFrame carries the chain on from the reply.
            ConnectionBinder.Instance.ReadDevSettingStart(btnRead, lblRead, RFConfigMap.CheckE22(rfConfigMap.modemType) ? BaseFrame.CommandType.ReadModel_E22 : BaseFrame.CommandType.ReadModelVersion_E28);
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            // An invalid address sends nothing and marks the write as failed.
            if (!GetFormValues())
            {
                GlobalParam.SetStatus(btnWrite, lblWrite, GlobalParam.Status.Error);
                return;
            }
            // Writing also starts with a model query, so the model is checked before any parameter
            // bytes are sent.
            ConnectionBinder.Instance.WriteDevSettingStart(btnWrite, lblWrite, RFConfigMap.CheckE22(rfConfigMap.modemType) ? BaseFrame.CommandType.ReadModelBeforeWrite_E22 : BaseFrame.CommandType.ReadModelVersionBeforeWrite_E28);
        }

        /// <summary>
        /// Frames come from the serial and timer threads; they are handled on the UI thread.
        /// </summary>
        private void Binder_FrameDetected(BaseFrame frame)
        {
            BeginInvoke(new Action<BaseFrame>(ProcessFrame), frame);
        }

        private void ProcessFrame(BaseFrame baseFrame)
        {
            // Chains traced here. E22 read: ReadModel_E22, then ReadVersion_E22, then ReadRW_E22,
            // which is parsed and shown. E28 read: ReadModelVersion_E28, whose reply carries the
            // version, then ReadRW_E28. Write: the BeforeWrite reply triggers WriteDevSettingRW
            // with the encoded bytes, and the WriteRW reply is parsed and shown.
            var binder = ConnectionBinder.Instance;
            // NoAnswer ends the chain; every other frame is cast to DevSettingRWFrame. Commands
            // not listed in the switch are ignored.
            if (baseFrame.FrameId == BaseFrame.FrameType.NoAnswer)
            {
                GlobalParam.SetStatus(binder.btnProcess, binder.lblStatus, GlobalParam.Status.NoAnswer);
                return;
            }
            var frame = (DevSettingRWFrame)baseFrame;

            var parameters = rfConfigMap.parametersRW;
            bool isE22 = RFConfigMap.CheckE22(rfConfigMap.modemType);
            switch (frame.Command)
            {
                case BaseFrame.CommandType.ReadModel_E22:
                case BaseFrame.CommandType.ReadModelBeforeWrite_E22:
                case BaseFrame.CommandType.ReadModelVersion_E28:
                case BaseFrame.CommandType.ReadModelVersionBeforeWrite_E28:
                    var modemType = RFConfigMap.GetModemType(frame);
                    // A different model on the port stops the chain and shows the detected model's
                    // name, so nothing is written to it.
                    if (modemType != rfConfigMap.modemType)
                    {
                        GlobalParam.SetStatus(binder.btnProcess, binder.lblStatus, GlobalParam.Status.Error, RFConfigMap.ModemTypeList[modemType]);
                        return;
                    }
                    if (!isE22)
                        parameters.Version = frame.Value.GetFwVersion().ToString();

                    if (frame.Command == BaseFrame.CommandType.ReadModel_E22)
                        binder.ReadVersionE22();
                    else if (frame.Command == BaseFrame.CommandType.ReadModelVersion_E28)
                        binder.ReadDevSettingRW(frame.Command);
                    else
                        binder.WriteDevSettingRW(frame.Command, isE22 ? parameters.GetBytesE22() : parameters.GetBytesE28());
                    break;
                case BaseFrame.CommandType.ReadVersion_E22:
                    parameters.Version = Encoding.ASCII.GetString(frame.Value);
                    binder.ReadDevSettingRW(frame.Command);
                    break;
                case BaseFrame.CommandType.ReadRW_E22:
                case BaseFrame.CommandType.WriteRW_E22:
                case BaseFrame.CommandType.ReadRW_E28:
                case BaseFrame.CommandType.WriteRW_E28:
                    if (isE22)
                        parameters.ParseE22(frame.Value);
                    else
                        parameters.ParseE28(frame.Value);
                    FillForm();
                    GlobalParam.SetStatus(binder.btnProcess, binder.lblStatus, GlobalParam.Status.OK);
                    break;
            }
        }

        #endregion

        #region Parameters

        private void cbModemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the display string back to its key. The new RFConfigMap drops any values shown
            // before.
            rfConfigMap = new RFConfigMap(RFConfigMap.ModemTypeList.First(x => x.Value.Equals(cbModemType.SelectedItem)).Key);
            FillForm();
        }

        private void cbAirDataRateBaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Baud rate and air data rate change the channel range. The current channel is kept if
            // it is still in the new list; otherwise the box is left empty.
            if (!fillingForm)
                FillChannelList(GetListKey<byte>(cbChannel));
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            rfConfigMap.SetDefault();
            FillForm();
        }

        private void FillForm()
        {
            var type = rfConfigMap.modemType;
            var parameters = rfConfigMap.parametersRW;
            bool isE22 = RFConfigMap.CheckE22(type);

            // Baud rate and air data rate must be filled before FillChannelList, because it reads
            // their displayed text.
            fillingForm = true;
            FillList(cbBaudrate, RFConfigMap.GetBaudrateList(type), parameters.UartBaudrate);
            FillList(cbParity, RFConfigMap.GetParityList(), parameters.UartParity);
            FillList(cbAirDataRate, RFConfigMap.GetAirDataRateList(type), parameters.AirDataRate);
            cbAirDataRate.BoldList = RFConfigMap.GetAirDataRateRecommendList(type);
            fillingForm = false;
            FillChannelList(parameters.Channel);
            FillList(cbTransmittingPower, RFConfigMap.GetTransmissionPowerList(type, !Settings.ExtensionKey), parameters.TransmittingPower);
            cbTransmittingPower.BoldList = RFConfigMap.GetTransmissionPowerRecommendList(type);
            FillList(cbPacketSize, RFConfigMap.GetPacketSizeList(), parameters.parametersE22.PacketSize);
            cbPacketSize.BoldList = RFConfigMap.GetPacketSizeRecommendList();
            cbNetId.Items.Clear();
            cbNetId.Items.AddRange(RFConfigMap.GetNetIdList());
            // Relies on the item index equalling the NetID value. An index beyond the list makes
            // SelectedIndex throw.
            cbNetId.SelectedIndex = parameters.parametersE22.NetID;
            FillList(cbTransmissionMode, RFConfigMap.GetTransmissionModeList(), (RFConfigMap.TransmissingType)parameters.parametersE28.TransmissionMode);
            FillList(cbSendMode, RFConfigMap.GetSendModeTypeList(), (byte)0);
            tbAddress.Text = parameters.Address.ToString();
            tbVersion.Text = parameters.Version;
            tbConfigData.Text = parameters.ConfigData;

            // The NET ID row and the operating-mode row share one position, so exactly one of them
            // is visible.
            lblNetId.Visible = cbNetId.Visible = isE22;
            lblPacketSize.Visible = cbPacketSize.Visible = isE22;
            lblTransmissionMode.Visible = cbTransmissionMode.Visible = !isE22;
        }

        /// <summary>
        /// The E28 channel range depends on the air data rate and the baud rate shown.
        /// </summary>
        private void FillChannelList(byte channel)
        {
            var type = rfConfigMap.modemType;
            var list = RFConfigMap.GetChannelList(type, cbAirDataRate.Text, cbBaudrate.Text);
            FillList(cbChannel, list, channel);
            cbChannel.BoldList = RFConfigMap.GetChannelRecommendList(list, type, cbAirDataRate.Text, cbBaudrate.Text);
        }

        /// <summary>
        /// A value missing from the list leaves the box empty.
        /// </summary>
        private static void FillList<TKey>(ComboBox comboBox, Dictionary<TKey, string> list, TKey value)
        {
            // Tag keeps the dictionary so that GetListKey can map the displayed text back to its
            // key. This requires display strings to be unique within a list.
            comboBox.Tag = list;
            comboBox.Items.Clear();
            comboBox.Items.AddRange(list.Values.ToArray());
            if (list.ContainsKey(value))
                comboBox.SelectedItem = list[value];
        }

        /// <summary>
        /// An empty box gives the first entry of its list.
        /// </summary>
        private static TKey GetListKey<TKey>(ComboBox comboBox)
        {
            var list = (Dictionary<TKey, string>)comboBox.Tag;
            // Returns the key of the first entry whose text matches the selection. For example, a
            // channel that dropped out of the list leaves the box empty, so the first channel's
            // key is returned. An empty list makes First throw.
            return list.First(x => x.Value.Equals(comboBox.SelectedItem ?? list.Values.First())).Key;
        }

        /// <summary>
        /// Puts the window's values into parametersRW; false when the address is not valid.
        /// </summary>
        private bool GetFormValues()
        {
            // Address must be a decimal value from 1 to 65535. Spaces are removed before parsing,
            // so "1 000" becomes 1000.
            if (!Checker.CheckDecValue(tbAddress, 1, 1, 65535))
                return false;

            var parameters = rfConfigMap.parametersRW;
            parameters.Address = UInt16.Parse(tbAddress.Text.Replace(" ", ""));
            parameters.UartBaudrate = GetListKey<byte>(cbBaudrate);
            parameters.UartParity = GetListKey<byte>(cbParity);
            parameters.AirDataRate = GetListKey<byte>(cbAirDataRate);
            parameters.TransmittingPower = GetListKey<byte>(cbTransmittingPower);
            parameters.Channel = GetListKey<byte>(cbChannel);
            // NetID is taken from the selected index, the mirror of FillForm.
            parameters.parametersE22.NetID = (byte)cbNetId.SelectedIndex;
            parameters.parametersE22.PacketSize = GetListKey<byte>(cbPacketSize);
            parameters.parametersE28.TransmissionMode = (byte)GetListKey<RFConfigMap.TransmissingType>(cbTransmissionMode);
            return true;
        }

        #endregion

        #region Files

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Form values are stored first, so the file matches what is shown. An invalid address
            // cancels the save.
            if (!GetFormValues())
                return;
            // The suggested file name is derived from rfConfigMap by ConfigIni.
            using (var dialog = new SaveFileDialog { InitialDirectory = ConfigIni.ConfigPath, FileName = Path.GetFileName(ConfigIni.GetCfgPath(rfConfigMap, null)) })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ConfigIni.Save(rfConfigMap, dialog.FileName);
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { InitialDirectory = ConfigIni.ConfigPath })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    LoadConfig(dialog.FileName);
            }
        }

        internal void LoadConfig(string path)
        {
            // Load fills rfConfigMap in place. Only an OK result refreshes the form; a model
            // mismatch names the model the file was saved for.
            switch (ConfigIni.Load(path, rfConfigMap, out string modemType))
            {
                case ConfigIni.FileLoadResult.OK:
                    FillForm();
                    break;
                case ConfigIni.FileLoadResult.ErrorTypeModem:
                    MessageBox.Show(this, $"Файл '{path}' сохранён для модели '{modemType}'.");
                    break;
                case ConfigIni.FileLoadResult.FileNotFound:
                    MessageBox.Show(this, $"Не удалось прочитать файл '{path}'.");
                    break;
            }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            // Nothing is copied until a read or a load has produced register data.
            if (!string.IsNullOrEmpty(rfConfigMap.parametersRW.ConfigData))
                Clipboard.SetText(rfConfigMap.parametersRW.ConfigData);
        }

        #endregion
    }
}
