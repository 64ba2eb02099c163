using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELRAFEN_Utility.Properties;
using static NetworkAPI.Appliance;

namespace SELRAFEN_Utility
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.panelBottomContainer = new System.Windows.Forms.Panel();
            this.buttonApply = new System.Windows.Forms.Button();
            this.groupBoxHostSystems = new System.Windows.Forms.GroupBox();
            this.buttonClearHosts = new System.Windows.Forms.Button();
            this.comboBoxHost = new System.Windows.Forms.ComboBox();
            this.listBoxBoards = new System.Windows.Forms.ListBox();
            this.groupBoxSELRAFENInformation = new System.Windows.Forms.GroupBox();
            this.labelFieldVideoCodecUsage = new System.Windows.Forms.Label();
            this.labelVideoCodecUsage = new System.Windows.Forms.Label();
            this.labelFieldMemoryUsage = new System.Windows.Forms.Label();
            this.labelMemoryUsage = new System.Windows.Forms.Label();
            this.labelFieldCPUUsage = new System.Windows.Forms.Label();
            this.labelCPUUsage = new System.Windows.Forms.Label();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.labelFieldTemperature = new System.Windows.Forms.Label();
            this.labelTemperature = new System.Windows.Forms.Label();
            this.labelFieldMacAddress = new System.Windows.Forms.Label();
            this.labelFieldFirmware = new System.Windows.Forms.Label();
            this.labelFieldSKUName = new System.Windows.Forms.Label();
            this.labelMacAddress = new System.Windows.Forms.Label();
            this.labelFirmware = new System.Windows.Forms.Label();
            this.labelSkuName = new System.Windows.Forms.Label();
            this.groupBoxNetworkSettings = new System.Windows.Forms.GroupBox();
            this.labelServerSettingsBorder = new System.Windows.Forms.Label();
            this.labelServerSettings = new System.Windows.Forms.Label();
            this.textBoxTimeServers = new System.Windows.Forms.TextBox();
            this.textBoxNameServers = new System.Windows.Forms.TextBox();
            this.labelTimeServers = new System.Windows.Forms.Label();
            this.labelNameServers = new System.Windows.Forms.Label();
            this.textBoxIPV4DefaultGateway = new System.Windows.Forms.TextBox();
            this.textBoxIPv4SubnetMask = new System.Windows.Forms.TextBox();
            this.textBoxIPv4IPAddress = new System.Windows.Forms.TextBox();
            this.textBoxIPV6DefaultGateway = new System.Windows.Forms.MaskedTextBox();
            this.textboxIPv6PrefixLength = new System.Windows.Forms.MaskedTextBox();
            this.labelIPv6DefaultGateway = new System.Windows.Forms.Label();
            this.labelIPv6PrefixLength = new System.Windows.Forms.Label();
            this.labelIPv6IPAddress = new System.Windows.Forms.Label();
            this.textBoxIPv6IPAddress = new System.Windows.Forms.MaskedTextBox();
            this.labelIPv6 = new System.Windows.Forms.Label();
            this.labelIPV6Border = new System.Windows.Forms.Label();
            this.labelIPv4DefaultGateway = new System.Windows.Forms.Label();
            this.labelIPv4SubnetMask = new System.Windows.Forms.Label();
            this.labelIPv4IPAddress = new System.Windows.Forms.Label();
            this.labelIPv4 = new System.Windows.Forms.Label();
            this.labelIPv4Border = new System.Windows.Forms.Label();
            this.checkBoxDHCP = new System.Windows.Forms.CheckBox();
            this.toolTipTextBoxServers = new System.Windows.Forms.ToolTip(this.components);
            this.panelBottomContainer.SuspendLayout();
            this.groupBoxHostSystems.SuspendLayout();
            this.groupBoxSELRAFENInformation.SuspendLayout();
            this.groupBoxNetworkSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottomContainer
            // 
            this.panelBottomContainer.Controls.Add(this.buttonApply);
            this.panelBottomContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottomContainer.Location = new System.Drawing.Point(3, 522);
            this.panelBottomContainer.Name = "panelBottomContainer";
            this.panelBottomContainer.Padding = new System.Windows.Forms.Padding(5);
            this.panelBottomContainer.Size = new System.Drawing.Size(468, 32);
            this.panelBottomContainer.TabIndex = 0;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(393, 5);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 2;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // groupBoxHostSystems
            // 
            this.groupBoxHostSystems.Controls.Add(this.buttonClearHosts);
            this.groupBoxHostSystems.Controls.Add(this.comboBoxHost);
            this.groupBoxHostSystems.Controls.Add(this.listBoxBoards);
            this.groupBoxHostSystems.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBoxHostSystems.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBoxHostSystems.Location = new System.Drawing.Point(3, 3);
            this.groupBoxHostSystems.Name = "groupBoxHostSystems";
            this.groupBoxHostSystems.Size = new System.Drawing.Size(182, 519);
            this.groupBoxHostSystems.TabIndex = 1;
            this.groupBoxHostSystems.TabStop = false;
            this.groupBoxHostSystems.Text = "Host Systems";
            // 
            // buttonClearHosts
            // 
            this.buttonClearHosts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClearHosts.FlatAppearance.BorderSize = 0;
            this.buttonClearHosts.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClearHosts.Location = new System.Drawing.Point(135, 19);
            this.buttonClearHosts.Name = "buttonClearHosts";
            this.buttonClearHosts.Size = new System.Drawing.Size(44, 21);
            this.buttonClearHosts.TabIndex = 4;
            this.buttonClearHosts.Text = "Clear";
            this.buttonClearHosts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonClearHosts.UseVisualStyleBackColor = true;
            this.buttonClearHosts.Click += new System.EventHandler(this.ButtonClearHosts_Click);
            // 
            // comboBoxHost
            // 
            this.comboBoxHost.FormattingEnabled = true;
            this.comboBoxHost.Location = new System.Drawing.Point(3, 19);
            this.comboBoxHost.Name = "comboBoxHost";
            this.comboBoxHost.Size = new System.Drawing.Size(126, 21);
            this.comboBoxHost.TabIndex = 2;
            this.comboBoxHost.SelectedIndexChanged += new System.EventHandler(this.ComboBoxHost_SelectedIndexChanged);
            this.comboBoxHost.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ComboBoxHost_KeyPress);
            // 
            // listBoxBoards
            // 
            this.listBoxBoards.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxBoards.FormattingEnabled = true;
            this.listBoxBoards.Location = new System.Drawing.Point(3, 48);
            this.listBoxBoards.Name = "listBoxBoards";
            this.listBoxBoards.Size = new System.Drawing.Size(176, 459);
            this.listBoxBoards.TabIndex = 1;
            this.listBoxBoards.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ListBoxBoards_DrawItem);
            this.listBoxBoards.SelectedIndexChanged += new System.EventHandler(this.ListBoxBoards_SelectedIndexChanged);
            // 
            // groupBoxSELRAFENInformation
            // 
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFieldVideoCodecUsage);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelVideoCodecUsage);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFieldMemoryUsage);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelMemoryUsage);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFieldCPUUsage);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelCPUUsage);
            this.groupBoxSELRAFENInformation.Controls.Add(this.buttonRefresh);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFieldTemperature);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelTemperature);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFieldMacAddress);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFieldFirmware);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFieldSKUName);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelMacAddress);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelFirmware);
            this.groupBoxSELRAFENInformation.Controls.Add(this.labelSkuName);
            this.groupBoxSELRAFENInformation.Controls.Add(this.groupBoxNetworkSettings);
            this.groupBoxSELRAFENInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxSELRAFENInformation.Location = new System.Drawing.Point(185, 3);
            this.groupBoxSELRAFENInformation.Name = "groupBoxSELRAFENInformation";
            this.groupBoxSELRAFENInformation.Size = new System.Drawing.Size(286, 519);
            this.groupBoxSELRAFENInformation.TabIndex = 2;
            this.groupBoxSELRAFENInformation.TabStop = false;
            this.groupBoxSELRAFENInformation.Text = "SELRAFEN Info";
            // 
            // labelFieldVideoCodecUsage
            // 
            this.labelFieldVideoCodecUsage.AutoSize = true;
            this.labelFieldVideoCodecUsage.Location = new System.Drawing.Point(124, 172);
            this.labelFieldVideoCodecUsage.Name = "labelFieldVideoCodecUsage";
            this.labelFieldVideoCodecUsage.Size = new System.Drawing.Size(27, 13);
            this.labelFieldVideoCodecUsage.TabIndex = 21;
            this.labelFieldVideoCodecUsage.Text = "N/A";
            // 
            // labelVideoCodecUsage
            // 
            this.labelVideoCodecUsage.AutoSize = true;
            this.labelVideoCodecUsage.Location = new System.Drawing.Point(14, 172);
            this.labelVideoCodecUsage.Name = "labelVideoCodecUsage";
            this.labelVideoCodecUsage.Size = new System.Drawing.Size(105, 13);
            this.labelVideoCodecUsage.TabIndex = 20;
            this.labelVideoCodecUsage.Text = "Video Codec Usage:";
            // 
            // labelFieldMemoryUsage
            // 
            this.labelFieldMemoryUsage.AutoSize = true;
            this.labelFieldMemoryUsage.Location = new System.Drawing.Point(123, 147);
            this.labelFieldMemoryUsage.Name = "labelFieldMemoryUsage";
            this.labelFieldMemoryUsage.Size = new System.Drawing.Size(27, 13);
            this.labelFieldMemoryUsage.TabIndex = 17;
            this.labelFieldMemoryUsage.Text = "N/A";
            // 
            // labelMemoryUsage
            // 
            this.labelMemoryUsage.AutoSize = true;
            this.labelMemoryUsage.Location = new System.Drawing.Point(14, 147);
            this.labelMemoryUsage.Name = "labelMemoryUsage";
            this.labelMemoryUsage.Size = new System.Drawing.Size(81, 13);
            this.labelMemoryUsage.TabIndex = 16;
            this.labelMemoryUsage.Text = "Memory Usage:";
            // 
            // labelFieldCPUUsage
            // 
            this.labelFieldCPUUsage.AutoSize = true;
            this.labelFieldCPUUsage.Location = new System.Drawing.Point(124, 122);
            this.labelFieldCPUUsage.Name = "labelFieldCPUUsage";
            this.labelFieldCPUUsage.Size = new System.Drawing.Size(27, 13);
            this.labelFieldCPUUsage.TabIndex = 13;
            this.labelFieldCPUUsage.Text = "N/A";
            // 
            // labelCPUUsage
            // 
            this.labelCPUUsage.AutoSize = true;
            this.labelCPUUsage.Location = new System.Drawing.Point(14, 122);
            this.labelCPUUsage.Name = "labelCPUUsage";
            this.labelCPUUsage.Size = new System.Drawing.Size(66, 13);
            this.labelCPUUsage.TabIndex = 12;
            this.labelCPUUsage.Text = "CPU Usage:";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackgroundImage = global::SELRAFEN_Utility.Properties.Resources.Refresh;
            this.buttonRefresh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonRefresh.ImageKey = "(none)";
            this.buttonRefresh.Location = new System.Drawing.Point(164, 93);
            this.buttonRefresh.Margin = new System.Windows.Forms.Padding(1);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Padding = new System.Windows.Forms.Padding(2);
            this.buttonRefresh.Size = new System.Drawing.Size(24, 22);
            this.buttonRefresh.TabIndex = 9;
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // labelFieldTemperature
            // 
            this.labelFieldTemperature.AutoSize = true;
            this.labelFieldTemperature.Location = new System.Drawing.Point(124, 97);
            this.labelFieldTemperature.Name = "labelFieldTemperature";
            this.labelFieldTemperature.Size = new System.Drawing.Size(27, 13);
            this.labelFieldTemperature.TabIndex = 8;
            this.labelFieldTemperature.Text = "N/A";
            // 
            // labelTemperature
            // 
            this.labelTemperature.AutoSize = true;
            this.labelTemperature.Location = new System.Drawing.Point(14, 97);
            this.labelTemperature.Name = "labelTemperature";
            this.labelTemperature.Size = new System.Drawing.Size(70, 13);
            this.labelTemperature.TabIndex = 7;
            this.labelTemperature.Text = "Temperature:";
            // 
            // labelFieldMacAddress
            // 
            this.labelFieldMacAddress.AutoSize = true;
            this.labelFieldMacAddress.Location = new System.Drawing.Point(124, 72);
            this.labelFieldMacAddress.Name = "labelFieldMacAddress";
            this.labelFieldMacAddress.Size = new System.Drawing.Size(27, 13);
            this.labelFieldMacAddress.TabIndex = 6;
            this.labelFieldMacAddress.Text = "N/A";
            // 
            // labelFieldFirmware
            // 
            this.labelFieldFirmware.AutoSize = true;
            this.labelFieldFirmware.Location = new System.Drawing.Point(124, 48);
            this.labelFieldFirmware.Name = "labelFieldFirmware";
            this.labelFieldFirmware.Size = new System.Drawing.Size(27, 13);
            this.labelFieldFirmware.TabIndex = 5;
            this.labelFieldFirmware.Text = "N/A";
            // 
            // labelFieldSKUName
            // 
            this.labelFieldSKUName.AutoSize = true;
            this.labelFieldSKUName.Location = new System.Drawing.Point(124, 26);
            this.labelFieldSKUName.Name = "labelFieldSKUName";
            this.labelFieldSKUName.Size = new System.Drawing.Size(27, 13);
            this.labelFieldSKUName.TabIndex = 4;
            this.labelFieldSKUName.Text = "N/A";
            // 
            // labelMacAddress
            // 
            this.labelMacAddress.AutoSize = true;
            this.labelMacAddress.Location = new System.Drawing.Point(14, 72);
            this.labelMacAddress.Name = "labelMacAddress";
            this.labelMacAddress.Size = new System.Drawing.Size(72, 13);
            this.labelMacAddress.TabIndex = 3;
            this.labelMacAddress.Text = "Mac Address:";
            // 
            // labelFirmware
            // 
            this.labelFirmware.AutoSize = true;
            this.labelFirmware.Location = new System.Drawing.Point(14, 48);
            this.labelFirmware.Name = "labelFirmware";
            this.labelFirmware.Size = new System.Drawing.Size(52, 13);
            this.labelFirmware.TabIndex = 2;
            this.labelFirmware.Text = "Firmware:";
            // 
            // labelSkuName
            // 
            this.labelSkuName.AutoSize = true;
            this.labelSkuName.Location = new System.Drawing.Point(14, 26);
            this.labelSkuName.Name = "labelSkuName";
            this.labelSkuName.Size = new System.Drawing.Size(63, 13);
            this.labelSkuName.TabIndex = 1;
            this.labelSkuName.Text = "SKU Name:";
            // 
            // groupBoxNetworkSettings
            // 
            this.groupBoxNetworkSettings.Controls.Add(this.labelServerSettingsBorder);
            this.groupBoxNetworkSettings.Controls.Add(this.labelServerSettings);
            this.groupBoxNetworkSettings.Controls.Add(this.textBoxTimeServers);
            this.groupBoxNetworkSettings.Controls.Add(this.textBoxNameServers);
            this.groupBoxNetworkSettings.Controls.Add(this.labelTimeServers);
            this.groupBoxNetworkSettings.Controls.Add(this.labelNameServers);
            this.groupBoxNetworkSettings.Controls.Add(this.textBoxIPV4DefaultGateway);
            this.groupBoxNetworkSettings.Controls.Add(this.textBoxIPv4SubnetMask);
            this.groupBoxNetworkSettings.Controls.Add(this.textBoxIPv4IPAddress);
            this.groupBoxNetworkSettings.Controls.Add(this.textBoxIPV6DefaultGateway);
            this.groupBoxNetworkSettings.Controls.Add(this.textboxIPv6PrefixLength);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv6DefaultGateway);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv6PrefixLength);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv6IPAddress);
            this.groupBoxNetworkSettings.Controls.Add(this.textBoxIPv6IPAddress);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv6);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPV6Border);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv4DefaultGateway);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv4SubnetMask);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv4IPAddress);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv4);
            this.groupBoxNetworkSettings.Controls.Add(this.labelIPv4Border);
            this.groupBoxNetworkSettings.Controls.Add(this.checkBoxDHCP);
            this.groupBoxNetworkSettings.Location = new System.Drawing.Point(6, 197);
            this.groupBoxNetworkSettings.Name = "groupBoxNetworkSettings";
            this.groupBoxNetworkSettings.Padding = new System.Windows.Forms.Padding(6);
            this.groupBoxNetworkSettings.Size = new System.Drawing.Size(280, 317);
            this.groupBoxNetworkSettings.TabIndex = 0;
            this.groupBoxNetworkSettings.TabStop = false;
            this.groupBoxNetworkSettings.Text = "Network Settings";
            // 
            // labelServerSettingsBorder
            // 
            this.labelServerSettingsBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelServerSettingsBorder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelServerSettingsBorder.Location = new System.Drawing.Point(93, 250);
            this.labelServerSettingsBorder.Name = "labelServerSettingsBorder";
            this.labelServerSettingsBorder.Size = new System.Drawing.Size(179, 3);
            this.labelServerSettingsBorder.TabIndex = 35;
            // 
            // labelServerSettings
            // 
            this.labelServerSettings.AutoSize = true;
            this.labelServerSettings.Location = new System.Drawing.Point(10, 244);
            this.labelServerSettings.Name = "labelServerSettings";
            this.labelServerSettings.Size = new System.Drawing.Size(79, 13);
            this.labelServerSettings.TabIndex = 34;
            this.labelServerSettings.Text = "Server Settings";
            // 
            // textBoxTimeServers
            // 
            this.textBoxTimeServers.Location = new System.Drawing.Point(106, 291);
            this.textBoxTimeServers.Name = "textBoxTimeServers";
            this.textBoxTimeServers.Size = new System.Drawing.Size(168, 20);
            this.textBoxTimeServers.TabIndex = 33;
            this.textBoxTimeServers.WordWrap = false;
            this.textBoxTimeServers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxServers_KeyPress);
            this.textBoxTimeServers.MouseHover += new System.EventHandler(this.TextBoxServers_MouseHover);
            // 
            // textBoxNameServers
            // 
            this.textBoxNameServers.Location = new System.Drawing.Point(106, 265);
            this.textBoxNameServers.Name = "textBoxNameServers";
            this.textBoxNameServers.Size = new System.Drawing.Size(168, 20);
            this.textBoxNameServers.TabIndex = 32;
            this.textBoxNameServers.WordWrap = false;
            this.textBoxNameServers.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxServers_KeyPress);
            this.textBoxNameServers.MouseHover += new System.EventHandler(this.TextBoxServers_MouseHover);
            // 
            // labelTimeServers
            // 
            this.labelTimeServers.AutoSize = true;
            this.labelTimeServers.Location = new System.Drawing.Point(14, 294);
            this.labelTimeServers.Name = "labelTimeServers";
            this.labelTimeServers.Size = new System.Drawing.Size(72, 13);
            this.labelTimeServers.TabIndex = 31;
            this.labelTimeServers.Text = "Time Servers:";
            // 
            // labelNameServers
            // 
            this.labelNameServers.AutoSize = true;
            this.labelNameServers.Location = new System.Drawing.Point(14, 268);
            this.labelNameServers.Name = "labelNameServers";
            this.labelNameServers.Size = new System.Drawing.Size(77, 13);
            this.labelNameServers.TabIndex = 30;
            this.labelNameServers.Text = "Name Servers:";
            // 
            // textBoxIPV4DefaultGateway
            // 
            this.textBoxIPV4DefaultGateway.Enabled = false;
            this.textBoxIPV4DefaultGateway.Location = new System.Drawing.Point(106, 112);
            this.textBoxIPV4DefaultGateway.Name = "textBoxIPV4DefaultGateway";
            this.textBoxIPV4DefaultGateway.Size = new System.Drawing.Size(100, 20);
            this.textBoxIPV4DefaultGateway.TabIndex = 19;
            this.textBoxIPV4DefaultGateway.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxIPv4_KeyPress);
            // 
            // textBoxIPv4SubnetMask
            // 
            this.textBoxIPv4SubnetMask.Enabled = false;
            this.textBoxIPv4SubnetMask.Location = new System.Drawing.Point(106, 90);
            this.textBoxIPv4SubnetMask.Name = "textBoxIPv4SubnetMask";
            this.textBoxIPv4SubnetMask.Size = new System.Drawing.Size(100, 20);
            this.textBoxIPv4SubnetMask.TabIndex = 18;
            this.textBoxIPv4SubnetMask.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxIPv4_KeyPress);
            // 
            // textBoxIPv4IPAddress
            // 
            this.textBoxIPv4IPAddress.Enabled = false;
            this.textBoxIPv4IPAddress.Location = new System.Drawing.Point(106, 68);
            this.textBoxIPv4IPAddress.Name = "textBoxIPv4IPAddress";
            this.textBoxIPv4IPAddress.Size = new System.Drawing.Size(100, 20);
            this.textBoxIPv4IPAddress.TabIndex = 17;
            this.textBoxIPv4IPAddress.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxIPv4_KeyPress);
            // 
            // textBoxIPV6DefaultGateway
            // 
            this.textBoxIPV6DefaultGateway.Enabled = false;
            this.textBoxIPV6DefaultGateway.Location = new System.Drawing.Point(106, 212);
            this.textBoxIPV6DefaultGateway.Name = "textBoxIPV6DefaultGateway";
            this.textBoxIPV6DefaultGateway.PromptChar = ' ';
            this.textBoxIPV6DefaultGateway.Size = new System.Drawing.Size(168, 20);
            this.textBoxIPV6DefaultGateway.TabIndex = 16;
            this.textBoxIPV6DefaultGateway.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxIPv6_KeyPress);
            this.textBoxIPV6DefaultGateway.TextChanged += new System.EventHandler(this.TextBoxIPv6_TextChanged);
            // 
            // textboxIPv6PrefixLength
            // 
            this.textboxIPv6PrefixLength.Enabled = false;
            this.textboxIPv6PrefixLength.Location = new System.Drawing.Point(106, 190);
            this.textboxIPv6PrefixLength.Name = "textboxIPv6PrefixLength";
            this.textboxIPv6PrefixLength.PromptChar = ' ';
            this.textboxIPv6PrefixLength.Size = new System.Drawing.Size(168, 20);
            this.textboxIPv6PrefixLength.TabIndex = 15;
            this.textboxIPv6PrefixLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxIPv6_KeyPress);
            this.textboxIPv6PrefixLength.TextChanged += new System.EventHandler(this.TextBoxIPv6_TextChanged);
            // 
            // labelIPv6DefaultGateway
            // 
            this.labelIPv6DefaultGateway.AutoSize = true;
            this.labelIPv6DefaultGateway.Location = new System.Drawing.Point(14, 215);
            this.labelIPv6DefaultGateway.Name = "labelIPv6DefaultGateway";
            this.labelIPv6DefaultGateway.Size = new System.Drawing.Size(89, 13);
            this.labelIPv6DefaultGateway.TabIndex = 14;
            this.labelIPv6DefaultGateway.Text = "Default Gateway:";
            // 
            // labelIPv6PrefixLength
            // 
            this.labelIPv6PrefixLength.AutoSize = true;
            this.labelIPv6PrefixLength.Location = new System.Drawing.Point(14, 191);
            this.labelIPv6PrefixLength.Name = "labelIPv6PrefixLength";
            this.labelIPv6PrefixLength.Size = new System.Drawing.Size(69, 13);
            this.labelIPv6PrefixLength.TabIndex = 13;
            this.labelIPv6PrefixLength.Text = "PrefixLength:";
            // 
            // labelIPv6IPAddress
            // 
            this.labelIPv6IPAddress.AutoSize = true;
            this.labelIPv6IPAddress.Location = new System.Drawing.Point(14, 171);
            this.labelIPv6IPAddress.Name = "labelIPv6IPAddress";
            this.labelIPv6IPAddress.Size = new System.Drawing.Size(61, 13);
            this.labelIPv6IPAddress.TabIndex = 12;
            this.labelIPv6IPAddress.Text = "IP Address:";
            // 
            // textBoxIPv6IPAddress
            // 
            this.textBoxIPv6IPAddress.Enabled = false;
            this.textBoxIPv6IPAddress.Location = new System.Drawing.Point(106, 168);
            this.textBoxIPv6IPAddress.Name = "textBoxIPv6IPAddress";
            this.textBoxIPv6IPAddress.PromptChar = ' ';
            this.textBoxIPv6IPAddress.Size = new System.Drawing.Size(168, 20);
            this.textBoxIPv6IPAddress.TabIndex = 11;
            this.textBoxIPv6IPAddress.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxIPv6_KeyPress);
            this.textBoxIPv6IPAddress.TextChanged += new System.EventHandler(this.TextBoxIPv6_TextChanged);
            // 
            // labelIPv6
            // 
            this.labelIPv6.AutoSize = true;
            this.labelIPv6.Location = new System.Drawing.Point(10, 146);
            this.labelIPv6.Name = "labelIPv6";
            this.labelIPv6.Size = new System.Drawing.Size(29, 13);
            this.labelIPv6.TabIndex = 10;
            this.labelIPv6.Text = "IPv6";
            // 
            // labelIPV6Border
            // 
            this.labelIPV6Border.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelIPV6Border.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelIPV6Border.Location = new System.Drawing.Point(45, 152);
            this.labelIPV6Border.Name = "labelIPV6Border";
            this.labelIPV6Border.Size = new System.Drawing.Size(227, 3);
            this.labelIPV6Border.TabIndex = 9;
            this.labelIPV6Border.Text = "label10";
            // 
            // labelIPv4DefaultGateway
            // 
            this.labelIPv4DefaultGateway.AutoSize = true;
            this.labelIPv4DefaultGateway.Location = new System.Drawing.Point(14, 115);
            this.labelIPv4DefaultGateway.Name = "labelIPv4DefaultGateway";
            this.labelIPv4DefaultGateway.Size = new System.Drawing.Size(89, 13);
            this.labelIPv4DefaultGateway.TabIndex = 6;
            this.labelIPv4DefaultGateway.Text = "Default Gateway:";
            // 
            // labelIPv4SubnetMask
            // 
            this.labelIPv4SubnetMask.AutoSize = true;
            this.labelIPv4SubnetMask.Location = new System.Drawing.Point(14, 91);
            this.labelIPv4SubnetMask.Name = "labelIPv4SubnetMask";
            this.labelIPv4SubnetMask.Size = new System.Drawing.Size(73, 13);
            this.labelIPv4SubnetMask.TabIndex = 5;
            this.labelIPv4SubnetMask.Text = "Subnet Mask:";
            // 
            // labelIPv4IPAddress
            // 
            this.labelIPv4IPAddress.AutoSize = true;
            this.labelIPv4IPAddress.Location = new System.Drawing.Point(14, 71);
            this.labelIPv4IPAddress.Name = "labelIPv4IPAddress";
            this.labelIPv4IPAddress.Size = new System.Drawing.Size(61, 13);
            this.labelIPv4IPAddress.TabIndex = 4;
            this.labelIPv4IPAddress.Text = "IP Address:";
            // 
            // labelIPv4
            // 
            this.labelIPv4.AutoSize = true;
            this.labelIPv4.Location = new System.Drawing.Point(10, 46);
            this.labelIPv4.Name = "labelIPv4";
            this.labelIPv4.Size = new System.Drawing.Size(29, 13);
            this.labelIPv4.TabIndex = 2;
            this.labelIPv4.Text = "IPv4";
            // 
            // labelIPv4Border
            // 
            this.labelIPv4Border.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelIPv4Border.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelIPv4Border.Location = new System.Drawing.Point(45, 52);
            this.labelIPv4Border.Name = "labelIPv4Border";
            this.labelIPv4Border.Size = new System.Drawing.Size(227, 3);
            this.labelIPv4Border.TabIndex = 1;
            this.labelIPv4Border.Text = "label1";
            // 
            // checkBoxDHCP
            // 
            this.checkBoxDHCP.AutoSize = true;
            this.checkBoxDHCP.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxDHCP.Enabled = false;
            this.checkBoxDHCP.Location = new System.Drawing.Point(6, 19);
            this.checkBoxDHCP.Name = "checkBoxDHCP";
            this.checkBoxDHCP.Size = new System.Drawing.Size(268, 17);
            this.checkBoxDHCP.TabIndex = 0;
            this.checkBoxDHCP.Text = "Enable DHCP";
            this.checkBoxDHCP.UseVisualStyleBackColor = true;
            this.checkBoxDHCP.CheckedChanged += new System.EventHandler(this.CheckBoxDHCP_CheckedChanged);
            this.checkBoxDHCP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CheckBoxDHCP_KeyPress);
            this.checkBoxDHCP.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CheckBoxDHCP_MouseDown);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(474, 557);
            this.Controls.Add(this.groupBoxSELRAFENInformation);
            this.Controls.Add(this.groupBoxHostSystems);
            this.Controls.Add(this.panelBottomContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Text = "SELRAFEN Utility";
            this.panelBottomContainer.ResumeLayout(false);
            this.groupBoxHostSystems.ResumeLayout(false);
            this.groupBoxSELRAFENInformation.ResumeLayout(false);
            this.groupBoxSELRAFENInformation.PerformLayout();
            this.groupBoxNetworkSettings.ResumeLayout(false);
            this.groupBoxNetworkSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottomContainer;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.GroupBox groupBoxHostSystems;
        private System.Windows.Forms.GroupBox groupBoxSELRAFENInformation;
        private System.Windows.Forms.GroupBox groupBoxNetworkSettings;
        private System.Windows.Forms.MaskedTextBox textBoxIPV6DefaultGateway;
        private System.Windows.Forms.MaskedTextBox textboxIPv6PrefixLength;
        private System.Windows.Forms.Label labelIPv6DefaultGateway;
        private System.Windows.Forms.Label labelIPv6PrefixLength;
        private System.Windows.Forms.Label labelIPv6IPAddress;
        private System.Windows.Forms.MaskedTextBox textBoxIPv6IPAddress;
        private System.Windows.Forms.Label labelIPv6;
        private System.Windows.Forms.Label labelIPV6Border;
        private System.Windows.Forms.Label labelIPv4DefaultGateway;
        private System.Windows.Forms.Label labelIPv4SubnetMask;
        private System.Windows.Forms.Label labelIPv4IPAddress;
        private System.Windows.Forms.Label labelIPv4;
        private System.Windows.Forms.Label labelIPv4Border;
        private System.Windows.Forms.CheckBox checkBoxDHCP;
        private Label labelFieldMacAddress;
        private Label labelFieldTemperature;
        private Label labelFieldFirmware;
        private Label labelFieldSKUName;
        private Label labelMacAddress;
        private Label labelTemperature;
        private Label labelFirmware;
        private Label labelSkuName;
        private Label labelVideoCodecUsage;
        private Label labelMemoryUsage;
        private Label labelCPUUsage;
        private Label labelFieldVideoCodecUsage;
        private Label labelFieldMemoryUsage;
        private Label labelFieldCPUUsage;
        private TextBox textBoxIPV4DefaultGateway;
        private TextBox textBoxIPv4SubnetMask;
        private TextBox textBoxIPv4IPAddress;
        private ComboBox comboBoxHost;
        private ListBox listBoxBoards;
        private Button buttonClearHosts;
        private Button buttonRefresh;
        private Label labelServerSettingsBorder;
        private Label labelServerSettings;
        private TextBox textBoxTimeServers;
        private TextBox textBoxNameServers;
        private Label labelTimeServers;
        private Label labelNameServers;
        private ToolTip toolTipTextBoxServers;
    }
}
