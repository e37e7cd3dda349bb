namespace RFConfig
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblModemType = new System.Windows.Forms.Label();
            this.cbModemType = new System.Windows.Forms.ComboBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.pbConnect = new System.Windows.Forms.PictureBox();
            this.lblConnect = new System.Windows.Forms.Label();
            this.gbParameters = new System.Windows.Forms.GroupBox();
            this.lblBaudrate = new System.Windows.Forms.Label();
            this.cbBaudrate = new System.Windows.Forms.ComboBox();
            this.lblParity = new System.Windows.Forms.Label();
            this.cbParity = new System.Windows.Forms.ComboBox();
            this.lblAirDataRate = new System.Windows.Forms.Label();
            this.cbAirDataRate = new Custom_UC.ColorComboBox();
            this.lblTransmittingPower = new System.Windows.Forms.Label();
            this.cbTransmittingPower = new Custom_UC.ColorComboBox();
            this.lblChannel = new System.Windows.Forms.Label();
            this.cbChannel = new Custom_UC.ColorComboBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.lblSendMode = new System.Windows.Forms.Label();
            this.cbSendMode = new System.Windows.Forms.ComboBox();
            this.lblNetId = new System.Windows.Forms.Label();
            this.cbNetId = new System.Windows.Forms.ComboBox();
            this.lblTransmissionMode = new System.Windows.Forms.Label();
            this.cbTransmissionMode = new System.Windows.Forms.ComboBox();
            this.lblPacketSize = new System.Windows.Forms.Label();
            this.cbPacketSize = new Custom_UC.ColorComboBox();
            this.btnRead = new System.Windows.Forms.Button();
            this.lblRead = new System.Windows.Forms.Label();
            this.btnWrite = new System.Windows.Forms.Button();
            this.lblWrite = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.tbVersion = new System.Windows.Forms.TextBox();
            this.lblConfigData = new System.Windows.Forms.Label();
            this.tbConfigData = new System.Windows.Forms.TextBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.gbParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbConnect)).BeginInit();
            this.SuspendLayout();
            // 
            // lblModemType
            // 
            this.lblModemType.AutoSize = true;
            this.lblModemType.Location = new System.Drawing.Point(12, 15);
            this.lblModemType.Name = "lblModemType";
            this.lblModemType.Size = new System.Drawing.Size(100, 13);
            this.lblModemType.TabIndex = 0;
            this.lblModemType.Text = "Модель радиомодема:";
            // 
            // cbModemType
            // 
            this.cbModemType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModemType.FormattingEnabled = true;
            this.cbModemType.Location = new System.Drawing.Point(180, 12);
            this.cbModemType.Name = "cbModemType";
            this.cbModemType.Size = new System.Drawing.Size(250, 21);
            this.cbModemType.TabIndex = 1;
            this.cbModemType.SelectedIndexChanged += new System.EventHandler(this.cbModemType_SelectedIndexChanged);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(12, 48);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(100, 13);
            this.lblPort.TabIndex = 2;
            this.lblPort.Text = "Порт:";
            // 
            // cbPort
            // 
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new System.Drawing.Point(180, 45);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(120, 21);
            this.cbPort.TabIndex = 3;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(310, 42);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(120, 27);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "Подключить";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // pbConnect
            // 
            this.pbConnect.Location = new System.Drawing.Point(440, 45);
            this.pbConnect.Name = "pbConnect";
            this.pbConnect.Size = new System.Drawing.Size(20, 20);
            this.pbConnect.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbConnect.TabIndex = 5;
            this.pbConnect.TabStop = false;
            // 
            // lblConnect
            // 
            this.lblConnect.ForeColor = System.Drawing.Color.Red;
            this.lblConnect.Location = new System.Drawing.Point(177, 75);
            this.lblConnect.Name = "lblConnect";
            this.lblConnect.Size = new System.Drawing.Size(395, 20);
            this.lblConnect.TabIndex = 6;
            // 
            // gbParameters
            // 
            this.gbParameters.Controls.Add(this.lblBaudrate);
            this.gbParameters.Controls.Add(this.cbBaudrate);
            this.gbParameters.Controls.Add(this.lblParity);
            this.gbParameters.Controls.Add(this.cbParity);
            this.gbParameters.Controls.Add(this.lblAirDataRate);
            this.gbParameters.Controls.Add(this.cbAirDataRate);
            this.gbParameters.Controls.Add(this.lblTransmittingPower);
            this.gbParameters.Controls.Add(this.cbTransmittingPower);
            this.gbParameters.Controls.Add(this.lblChannel);
            this.gbParameters.Controls.Add(this.cbChannel);
            this.gbParameters.Controls.Add(this.lblAddress);
            this.gbParameters.Controls.Add(this.tbAddress);
            this.gbParameters.Controls.Add(this.lblSendMode);
            this.gbParameters.Controls.Add(this.cbSendMode);
            this.gbParameters.Controls.Add(this.lblNetId);
            this.gbParameters.Controls.Add(this.cbNetId);
            this.gbParameters.Controls.Add(this.lblTransmissionMode);
            this.gbParameters.Controls.Add(this.cbTransmissionMode);
            this.gbParameters.Controls.Add(this.lblPacketSize);
            this.gbParameters.Controls.Add(this.cbPacketSize);
            this.gbParameters.Location = new System.Drawing.Point(12, 105);
            this.gbParameters.Name = "gbParameters";
            this.gbParameters.Size = new System.Drawing.Size(560, 330);
            this.gbParameters.TabIndex = 7;
            this.gbParameters.TabStop = false;
            this.gbParameters.Text = "Параметры радиомодема";
            // 
            // lblBaudrate
            // 
            this.lblBaudrate.AutoSize = true;
            this.lblBaudrate.Location = new System.Drawing.Point(15, 31);
            this.lblBaudrate.Name = "lblBaudrate";
            this.lblBaudrate.Size = new System.Drawing.Size(100, 13);
            this.lblBaudrate.TabIndex = 8;
            this.lblBaudrate.Text = "Скорость порта UART, бод:";
            // 
            // cbBaudrate
            // 
            this.cbBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudrate.FormattingEnabled = true;
            this.cbBaudrate.Location = new System.Drawing.Point(230, 28);
            this.cbBaudrate.Name = "cbBaudrate";
            this.cbBaudrate.Size = new System.Drawing.Size(310, 21);
            this.cbBaudrate.TabIndex = 9;
            this.cbBaudrate.SelectedIndexChanged += new System.EventHandler(this.cbAirDataRateBaudrate_SelectedIndexChanged);
            // 
            // lblParity
            // 
            this.lblParity.AutoSize = true;
            this.lblParity.Location = new System.Drawing.Point(15, 61);
            this.lblParity.Name = "lblParity";
            this.lblParity.Size = new System.Drawing.Size(100, 13);
            this.lblParity.TabIndex = 10;
            this.lblParity.Text = "Чётность:";
            // 
            // cbParity
            // 
            this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParity.FormattingEnabled = true;
            this.cbParity.Location = new System.Drawing.Point(230, 58);
            this.cbParity.Name = "cbParity";
            this.cbParity.Size = new System.Drawing.Size(310, 21);
            this.cbParity.TabIndex = 11;
            // 
            // lblAirDataRate
            // 
            this.lblAirDataRate.AutoSize = true;
            this.lblAirDataRate.Location = new System.Drawing.Point(15, 91);
            this.lblAirDataRate.Name = "lblAirDataRate";
            this.lblAirDataRate.Size = new System.Drawing.Size(100, 13);
            this.lblAirDataRate.TabIndex = 12;
            this.lblAirDataRate.Text = "Скорость в радиоканале:";
            // 
            // cbAirDataRate
            // 
            this.cbAirDataRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAirDataRate.FormattingEnabled = true;
            this.cbAirDataRate.Location = new System.Drawing.Point(230, 88);
            this.cbAirDataRate.Name = "cbAirDataRate";
            this.cbAirDataRate.Size = new System.Drawing.Size(310, 21);
            this.cbAirDataRate.TabIndex = 13;
            this.cbAirDataRate.SelectedIndexChanged += new System.EventHandler(this.cbAirDataRateBaudrate_SelectedIndexChanged);
            // 
            // lblTransmittingPower
            // 
            this.lblTransmittingPower.AutoSize = true;
            this.lblTransmittingPower.Location = new System.Drawing.Point(15, 121);
            this.lblTransmittingPower.Name = "lblTransmittingPower";
            this.lblTransmittingPower.Size = new System.Drawing.Size(100, 13);
            this.lblTransmittingPower.TabIndex = 14;
            this.lblTransmittingPower.Text = "Мощность передатчика:";
            // 
            // cbTransmittingPower
            // 
            this.cbTransmittingPower.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTransmittingPower.FormattingEnabled = true;
            this.cbTransmittingPower.Location = new System.Drawing.Point(230, 118);
            this.cbTransmittingPower.Name = "cbTransmittingPower";
            this.cbTransmittingPower.Size = new System.Drawing.Size(310, 21);
            this.cbTransmittingPower.TabIndex = 15;
            // 
            // lblChannel
            // 
            this.lblChannel.AutoSize = true;
            this.lblChannel.Location = new System.Drawing.Point(15, 151);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(100, 13);
            this.lblChannel.TabIndex = 16;
            this.lblChannel.Text = "Канал:";
            // 
            // cbChannel
            // 
            this.cbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChannel.FormattingEnabled = true;
            this.cbChannel.Location = new System.Drawing.Point(230, 148);
            this.cbChannel.Name = "cbChannel";
            this.cbChannel.Size = new System.Drawing.Size(310, 21);
            this.cbChannel.TabIndex = 17;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(15, 181);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(100, 13);
            this.lblAddress.TabIndex = 18;
            this.lblAddress.Text = "Адрес устройства (1-65535):";
            // 
            // tbAddress
            // 
            this.tbAddress.Location = new System.Drawing.Point(230, 178);
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.Size = new System.Drawing.Size(310, 20);
            this.tbAddress.TabIndex = 19;
            // 
            // lblSendMode
            // 
            this.lblSendMode.AutoSize = true;
            this.lblSendMode.Location = new System.Drawing.Point(15, 211);
            this.lblSendMode.Name = "lblSendMode";
            this.lblSendMode.Size = new System.Drawing.Size(100, 13);
            this.lblSendMode.TabIndex = 20;
            this.lblSendMode.Text = "Режим опроса:";
            // 
            // cbSendMode
            // 
            this.cbSendMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSendMode.FormattingEnabled = true;
            this.cbSendMode.Location = new System.Drawing.Point(230, 208);
            this.cbSendMode.Name = "cbSendMode";
            this.cbSendMode.Size = new System.Drawing.Size(310, 21);
            this.cbSendMode.TabIndex = 21;
            // 
            // lblNetId
            // 
            this.lblNetId.AutoSize = true;
            this.lblNetId.Location = new System.Drawing.Point(15, 241);
            this.lblNetId.Name = "lblNetId";
            this.lblNetId.Size = new System.Drawing.Size(100, 13);
            this.lblNetId.TabIndex = 22;
            this.lblNetId.Text = "Идентификатор сети (NET ID):";
            // 
            // cbNetId
            // 
            this.cbNetId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNetId.FormattingEnabled = true;
            this.cbNetId.Location = new System.Drawing.Point(230, 238);
            this.cbNetId.Name = "cbNetId";
            this.cbNetId.Size = new System.Drawing.Size(310, 21);
            this.cbNetId.TabIndex = 23;
            // 
            // lblTransmissionMode
            // 
            this.lblTransmissionMode.AutoSize = true;
            this.lblTransmissionMode.Location = new System.Drawing.Point(15, 241);
            this.lblTransmissionMode.Name = "lblTransmissionMode";
            this.lblTransmissionMode.Size = new System.Drawing.Size(100, 13);
            this.lblTransmissionMode.TabIndex = 24;
            this.lblTransmissionMode.Text = "Режим работы:";
            // 
            // cbTransmissionMode
            // 
            this.cbTransmissionMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTransmissionMode.FormattingEnabled = true;
            this.cbTransmissionMode.Location = new System.Drawing.Point(230, 238);
            this.cbTransmissionMode.Name = "cbTransmissionMode";
            this.cbTransmissionMode.Size = new System.Drawing.Size(310, 21);
            this.cbTransmissionMode.TabIndex = 25;
            // 
            // lblPacketSize
            // 
            this.lblPacketSize.AutoSize = true;
            this.lblPacketSize.Location = new System.Drawing.Point(15, 271);
            this.lblPacketSize.Name = "lblPacketSize";
            this.lblPacketSize.Size = new System.Drawing.Size(100, 13);
            this.lblPacketSize.TabIndex = 26;
            this.lblPacketSize.Text = "Неразрывный пакет:";
            // 
            // cbPacketSize
            // 
            this.cbPacketSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPacketSize.FormattingEnabled = true;
            this.cbPacketSize.Location = new System.Drawing.Point(230, 268);
            this.cbPacketSize.Name = "cbPacketSize";
            this.cbPacketSize.Size = new System.Drawing.Size(310, 21);
            this.cbPacketSize.TabIndex = 27;
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(12, 450);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(120, 27);
            this.btnRead.TabIndex = 28;
            this.btnRead.Text = "Прочитать";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // lblRead
            // 
            this.lblRead.AutoSize = true;
            this.lblRead.Location = new System.Drawing.Point(140, 457);
            this.lblRead.Name = "lblRead";
            this.lblRead.Size = new System.Drawing.Size(60, 13);
            this.lblRead.TabIndex = 29;
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(300, 450);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(120, 27);
            this.btnWrite.TabIndex = 30;
            this.btnWrite.Text = "Записать";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // lblWrite
            // 
            this.lblWrite.AutoSize = true;
            this.lblWrite.Location = new System.Drawing.Point(428, 457);
            this.lblWrite.Name = "lblWrite";
            this.lblWrite.Size = new System.Drawing.Size(60, 13);
            this.lblWrite.TabIndex = 31;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(12, 495);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(100, 13);
            this.lblVersion.TabIndex = 32;
            this.lblVersion.Text = "Версия прошивки:";
            // 
            // tbVersion
            // 
            this.tbVersion.Location = new System.Drawing.Point(180, 492);
            this.tbVersion.ReadOnly = true;
            this.tbVersion.Name = "tbVersion";
            this.tbVersion.Size = new System.Drawing.Size(250, 20);
            this.tbVersion.TabIndex = 33;
            // 
            // lblConfigData
            // 
            this.lblConfigData.AutoSize = true;
            this.lblConfigData.Location = new System.Drawing.Point(12, 526);
            this.lblConfigData.Name = "lblConfigData";
            this.lblConfigData.Size = new System.Drawing.Size(100, 13);
            this.lblConfigData.TabIndex = 34;
            this.lblConfigData.Text = "Регистры модема:";
            // 
            // tbConfigData
            // 
            this.tbConfigData.Location = new System.Drawing.Point(180, 523);
            this.tbConfigData.ReadOnly = true;
            this.tbConfigData.Name = "tbConfigData";
            this.tbConfigData.Size = new System.Drawing.Size(350, 20);
            this.tbConfigData.TabIndex = 35;
            // 
            // btnCopy
            // 
            this.btnCopy.Image = global::RFModemConfig.Properties.Resources.copy;
            this.btnCopy.Location = new System.Drawing.Point(540, 520);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(32, 27);
            this.btnCopy.TabIndex = 36;
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(12, 570);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(170, 27);
            this.btnDefault.TabIndex = 37;
            this.btnDefault.Text = "По умолчанию";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(200, 570);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(170, 27);
            this.btnSave.TabIndex = 38;
            this.btnSave.Text = "Сохранить в файл...";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(390, 570);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(182, 27);
            this.btnLoad.TabIndex = 39;
            this.btnLoad.Text = "Загрузить из файла...";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(584, 691);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.tbConfigData);
            this.Controls.Add(this.lblConfigData);
            this.Controls.Add(this.tbVersion);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblWrite);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.lblRead);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.gbParameters);
            this.Controls.Add(this.lblConnect);
            this.Controls.Add(this.pbConnect);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cbModemType);
            this.Controls.Add(this.lblModemType);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Настройка радиомодема";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.gbParameters.ResumeLayout(false);
            this.gbParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbConnect)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblModemType;
        private System.Windows.Forms.ComboBox cbModemType;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.PictureBox pbConnect;
        private System.Windows.Forms.Label lblConnect;
        private System.Windows.Forms.GroupBox gbParameters;
        private System.Windows.Forms.Label lblBaudrate;
        private System.Windows.Forms.ComboBox cbBaudrate;
        private System.Windows.Forms.Label lblParity;
        private System.Windows.Forms.ComboBox cbParity;
        private System.Windows.Forms.Label lblAirDataRate;
        private Custom_UC.ColorComboBox cbAirDataRate;
        private System.Windows.Forms.Label lblTransmittingPower;
        private Custom_UC.ColorComboBox cbTransmittingPower;
        private System.Windows.Forms.Label lblChannel;
        private Custom_UC.ColorComboBox cbChannel;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.Label lblSendMode;
        private System.Windows.Forms.ComboBox cbSendMode;
        private System.Windows.Forms.Label lblNetId;
        private System.Windows.Forms.ComboBox cbNetId;
        private System.Windows.Forms.Label lblTransmissionMode;
        private System.Windows.Forms.ComboBox cbTransmissionMode;
        private System.Windows.Forms.Label lblPacketSize;
        private Custom_UC.ColorComboBox cbPacketSize;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Label lblRead;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Label lblWrite;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.TextBox tbVersion;
        private System.Windows.Forms.Label lblConfigData;
        private System.Windows.Forms.TextBox tbConfigData;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
    }
}
