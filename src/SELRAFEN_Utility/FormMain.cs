/*
 * Lets the user pick or type a host, connects to it on a BackgroundWorker while a modal
 * ConnectingForm waits, and lists the boards the connection reports. Every detail label, address
 * box and the DHCP box is bound to the one boards list through a shared CurrencyManager, so
 * choosing a list entry moves its position and all fields follow. Key and mouse handlers mark the
 * current board IsChanged, which adds "*" to its list entry and enables Apply; Apply sends every
 * board and reloads the list. isInit mutes the selection handlers while data sources are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using static NetworkAPI.Appliance;
using SELRAFEN_Utility.Properties;

namespace SELRAFEN_Utility
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Placeholder shown in the combo box when no host is selected; Disconnect and
        /// ConfigureDataBindings put it back.
        /// </summary>
        private const string EnterHost = "Select or enter host";
        private string currentHostName = string.Empty;
        private HostManager hostManager;
        /// <summary>
        /// The bindings and currencyManager are made on this list instance, so it is only ever
        /// refilled with Clear and Add or AddRange; assigning a new list would leave every field
        /// bound to the old one.
        /// </summary>
        private List<SELRAFENBoardInformation> boards;
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Position over boards shared by all the bindings; currentItem is kept equal to it by
        /// ListBoxBoards_SelectedIndexChanged.
        /// </summary>
        private CurrencyManager currencyManager;
        private ConnectingForm cancelDialog;
        /// <summary>
        /// True while the form is built or the host list is rebuilt, so both SelectedIndexChanged
        /// handlers ignore the events that DataSource and SelectedIndex changes raise.
        /// </summary>
        private bool isInit;
        /// <summary>
        /// Index into boards of the selected board; every edit handler marks boards[currentItem].
        /// </summary>
        private int currentItem;
        /// <summary>
        /// Combo index of the host last connected to, restored when the user declines to lose
        /// changes.
        /// </summary>
        private int currentHostIndex;

        public FormMain()
        {
            // Set before ConfigureDataBindings, whose combo DataSource change can raise
            // ComboBoxHost_SelectedIndexChanged while backgroundWorker is still null; the handler
            // tests isInit before backgroundWorker.IsBusy, so the null worker is never touched.
            isInit = true;
            InitializeComponent();
            hostManager = new HostManager();
            boards = new List<SELRAFENBoardInformation>();
            ConfigureDataBindings();

            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            // Needed by the CancelAsync call in ComboBoxHost_SelectedIndexChanged, which throws
            // InvalidOperationException on a worker that does not support cancellation.
            backgroundWorker.WorkerSupportsCancellation = true;
            groupBoxSELRAFENInformation.Enabled = false;
            isInit = false;
        }

        private static bool IsTextAValidIPAddress(string text)
        {
            IPAddress ip;
            return IPAddress.TryParse(text, out ip);
        }

        /// <summary>
        /// Commits any pending edit, closes the connection, resets the host combo to the
        /// placeholder and leaves one blank board selected.
        /// </summary>
        private void Disconnect()
        {
            buttonApply.Enabled = false;
            groupBoxSELRAFENInformation.Enabled = false;
            // Pushes the value of the control being edited into the current board before the list
            // is cleared below.
            currencyManager.EndCurrentEdit();
            ApplianceController.Disconnect();
            RefreshHostList();
            comboBoxHost.SelectedIndex = -1;
            comboBoxHost.Text = EnterHost;
            // One empty SELRAFENBoardInformation is added so the bindings have a row at Position 0 and
            // the labels do not point past the end of an empty list.
            boards.Clear();
            boards.Add(new SELRAFENBoardInformation());
            currencyManager.Refresh();
            currencyManager.Position = 0;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends, whether it connected, failed or was cancelled;
        /// success is judged here from IsConnected, not from DoWork.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            groupBoxHostSystems.Enabled = true;
            boards.Clear();
            // Stops the Cancel button while results load; the Close at the end then ends the
            // ShowDialog call in ComboBoxHost_SelectedIndexChanged.
            cancelDialog.Enabled = false;

            if (ApplianceController.IsConnected())
            {
                boards.AddRange(ApplianceController.GetBoards());
            }
            else
            {
                MessageBox.Show("Failed to connect to:\n" + currentHostName);
            }

            // With no boards the list box is unbound and emptied before the placeholder text is
            // added, because Items cannot be edited while DataSource is set.
            if (boards.Count == 0)
            {
                listBoxBoards.DataSource = null;
                listBoxBoards.Items.Clear();
                listBoxBoards.Items.Add("No boards detected");
                groupBoxSELRAFENInformation.Enabled = false;
                // With no board to edit, every network field stays disabled.
                checkBoxDHCP.Enabled = false;
                textBoxIPV4DefaultGateway.Enabled = false;
                textBoxIPv4IPAddress.Enabled = false;
                textBoxIPv4SubnetMask.Enabled = false;
                textBoxIPV6DefaultGateway.Enabled = false;
                textBoxIPv6IPAddress.Enabled = false;
                textboxIPv6PrefixLength.Enabled = false;
            }
            else
            {
                groupBoxSELRAFENInformation.Enabled = true;
                listBoxBoards.DataSource = boards;
                listBoxBoards.DisplayMember = "SerialNumber";
                listBoxBoards.ValueMember = "SerialNumber";
                // Setting SelectedIndex raises ListBoxBoards_SelectedIndexChanged, which moves
                // currencyManager and with it every bound field.
                listBoxBoards.SelectedIndex = 0;
                checkBoxDHCP.Enabled = true;

                // After the selection above, Checked already holds board 0's bound useDHCP value,
                // so the address boxes open only when DHCP is off.
                if (!checkBoxDHCP.Checked)
                {
                    textBoxIPV4DefaultGateway.Enabled = true;
                    textBoxIPv4IPAddress.Enabled = true;
                    textBoxIPv4SubnetMask.Enabled = true;
                    textBoxIPV6DefaultGateway.Enabled = true;
                    textBoxIPv6IPAddress.Enabled = true;
                    textboxIPv6PrefixLength.Enabled = true;
                }
            }

            // List<T> raises no change events, so Refresh makes the bindings reread boards after
            // the Clear and AddRange above.
            currencyManager.Refresh();
            currencyManager.Position = 0;
            cancelDialog.Close();
            UseWaitCursor = false;
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls. Connect is tried up to twice: success
        /// returns at once, a cancel requested after the first failure stops it, and otherwise a
        /// second try follows. Exceptions are swallowed, so any failure shows only as IsConnected
        /// being false.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (ApplianceController.Connect(currentHostName))
                {
                    return;
                }

                if (backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // When this second try fails without a cancel request, or succeeds, control falls
                // through and the worker ends normally.
                if (!ApplianceController.Connect(currentHostName) && backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }

            catch
            {
            }
        }

        private void TextBoxIPv4_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
            {
                return;
            }

            var box = (TextBox)sender;

            if (e.KeyChar == '.')
            {
                if (box.Text.Count(a => a == '.') < 3)
                {
                    return;
                }
            }

            var index = box.SelectionStart;
            var left = box.Text.Remove(index, box.SelectionLength);
            // Builds the text as it would be after the key replaces the current selection.
            var str = left.Insert(index, e.KeyChar.ToString());

            if (!IsTextAValidIPAddress(str))
            {
                e.Handled = true;
                return;
            }

            boards[currentItem].IsChanged = true;
            buttonApply.Enabled = true;
            listBoxBoards.Invalidate();
        }

        /// <summary>
        /// Space-like characters are dropped. Any other printable key, or Backspace on non-blank
        /// text, marks the board changed; the address itself is not validated here.
        /// </summary>
        private void TextBoxIPv6_KeyPress(object sender, KeyPressEventArgs e)
        {
            var box = (MaskedTextBox)sender;

            if (char.IsSeparator(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            if (!char.IsControl(e.KeyChar) || (e.KeyChar.Equals('\b') && !string.IsNullOrWhiteSpace(box.Text)))
            {
                boards[currentItem].IsChanged = true;
                buttonApply.Enabled = true;
                listBoxBoards.Invalidate();
            }
        }

        /// <summary>
        /// Runs on every Text change, including those the bindings make when the position moves,
        /// and can turn Apply off again after a KeyPress turned it on.
        /// </summary>
        private void TextBoxIPv6_TextChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = !(textBoxIPV6DefaultGateway.Text.Equals(string.Empty) ||
                textboxIPv6PrefixLength.Text.Equals(string.Empty) ||
                textBoxIPv6IPAddress.Text.Equals(string.Empty));
        }

        /// <summary>
        /// Same change rule as the IPv6 boxes, without dropping separators.
        /// </summary>
        private void TextBoxServers_KeyPress(object sender, KeyPressEventArgs e)
        {
            var box = (TextBox)sender;

            if (!char.IsControl(e.KeyChar) || (e.KeyChar.Equals('\b') && !string.IsNullOrWhiteSpace(box.Text)))
            {
                boards[currentItem].IsChanged = true;
                buttonApply.Enabled = true;
                listBoxBoards.Invalidate();
            }
        }

        /// <summary>
        /// Shows the box's whole text as a tooltip for 5000 ms.
        /// </summary>
        private void TextBoxServers_MouseHover(object sender, EventArgs e)
        {
            var box = (TextBox)sender;
            toolTipTextBoxServers.Show(box.Text, box, 5000);
        }

        /// <summary>
        /// Binds the host combo, then rebinds each field to a board property; clearing first keeps
        /// a second call from adding a second binding to the same property, which DataBindings
        /// rejects.
        /// </summary>
        private void ConfigureDataBindings()
        {
            comboBoxHost.DataSource = hostManager.Hosts;
            comboBoxHost.SelectedIndex = -1;
            comboBoxHost.Text = EnterHost;

            labelFieldFirmware.DataBindings.Clear();
            labelFieldMacAddress.DataBindings.Clear();
            labelFieldTemperature.DataBindings.Clear();
            labelFieldCPUUsage.DataBindings.Clear();
            labelFieldMemoryUsage.DataBindings.Clear();
            labelFieldVideoCodecUsage.DataBindings.Clear();
            labelFieldSKUName.DataBindings.Clear();
            groupBoxSELRAFENInformation.DataBindings.Clear();
            textBoxIPV4DefaultGateway.DataBindings.Clear();
            textBoxIPv4IPAddress.DataBindings.Clear();
            textBoxIPv4SubnetMask.DataBindings.Clear();
            checkBoxDHCP.DataBindings.Clear();
            textBoxIPV6DefaultGateway.DataBindings.Clear();
            textBoxIPv6IPAddress.DataBindings.Clear();
            textboxIPv6PrefixLength.DataBindings.Clear();
            textBoxNameServers.DataBindings.Clear();
            textBoxTimeServers.DataBindings.Clear();


            labelFieldFirmware.DataBindings.Add("Text", boards, "FirmwareRevision");
            labelFieldMacAddress.DataBindings.Add("Text", boards, "MacAddress");
            labelFieldTemperature.DataBindings.Add("Text", boards, "Temperature");
            labelFieldCPUUsage.DataBindings.Add("Text", boards, "CPUUsage");
            labelFieldMemoryUsage.DataBindings.Add("Text", boards, "MemoryUsage");
            labelFieldVideoCodecUsage.DataBindings.Add("Text", boards, "VideoCodecUsage");
            labelFieldSKUName.DataBindings.Add("Text", boards, "ProductName");
            // The group box title shows the selected board's serial number.
            groupBoxSELRAFENInformation.DataBindings.Add("Text", boards, "SerialNumber");
            textBoxIPV4DefaultGateway.DataBindings.Add("Text", boards, "IPv4Gateway");
            textBoxIPv4IPAddress.DataBindings.Add("Text", boards, "IPv4IPAddress");
            textBoxIPv4SubnetMask.DataBindings.Add("Text", boards, "IPv4SubnetMask");
            textBoxIPV6DefaultGateway.DataBindings.Add("Text", boards, "IPv6Gateway");
            textBoxIPv6IPAddress.DataBindings.Add("Text", boards, "IPv6IPAddress");
            textboxIPv6PrefixLength.DataBindings.Add("Text", boards, "IPv6PrefixLength");
            checkBoxDHCP.DataBindings.Add("Checked", boards, "useDHCP");
            textBoxNameServers.DataBindings.Add("Text", boards, "NameServer");
            textBoxTimeServers.DataBindings.Add("Text", boards, "TimeServer");

            // The manager these bindings share for boards; moving its Position moves every field
            // at once.
            currencyManager = (CurrencyManager)BindingContext[boards];
            currencyManager.Position = 0;
        }

        private void ButtonApply_Click(object sender, EventArgs e)
        {
            buttonApply.Enabled = false;
            // ApplyChanges runs on the UI thread, so the form does not respond until it returns.
            Cursor.Current = Cursors.WaitCursor;
            ApplyChanges();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Address boxes are editable only while DHCP is unchecked.
        /// </summary>
        private void CheckBoxDHCP_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                var box = (CheckBox)sender;
                var check = !box.Checked;
                textBoxIPV4DefaultGateway.Enabled = check;
                textBoxIPv4IPAddress.Enabled = check;
                textBoxIPv4SubnetMask.Enabled = check;
                textBoxIPV6DefaultGateway.Enabled = check;
                textBoxIPv6IPAddress.Enabled = check;
                textboxIPv6PrefixLength.Enabled = check;
            }
        }

        /// <summary>
        /// Raised on mouse press, before the box changes its Checked state.
        /// </summary>
        private void CheckBoxDHCP_MouseDown(object sender, MouseEventArgs e)
        {
            boards[currentItem].IsChanged = true;
            listBoxBoards.Invalidate();
            buttonApply.Enabled = true;
        }

        /// <summary>
        /// Any key, not only the ones that toggle the box, marks the board changed.
        /// </summary>
        private void CheckBoxDHCP_KeyPress(object sender, KeyPressEventArgs e)
        {
            boards[currentItem].IsChanged = true;
            buttonApply.Enabled = true;
        }

        private void ComboBoxHost_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 is the placeholder state; a busy worker means a connection is already under way.
            if (comboBoxHost.SelectedIndex == -1 || isInit || backgroundWorker.IsBusy)
            {
                return;
            }

            if (boards.Exists(b => b.IsChanged) &&
                MessageBox.Show("You will lose any changes, do you wish to continue?", "Warning", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                // The handler is detached while the old index is restored so that restoring does
                // not start another connection.
                comboBoxHost.SelectedIndexChanged -= ComboBoxHost_SelectedIndexChanged;
                comboBoxHost.SelectedIndex = currentHostIndex;
                comboBoxHost.SelectedIndexChanged += ComboBoxHost_SelectedIndexChanged;
                return;
            }

            buttonApply.Enabled = false;
            currentHostIndex = comboBoxHost.SelectedIndex;
            listBoxBoards.DataSource = null;
            UseWaitCursor = true;
            currentHostName = comboBoxHost.Text;
            groupBoxHostSystems.Enabled = false;
            groupBoxSELRAFENInformation.Enabled = false;
            // The worker starts first; ShowDialog then blocks here until the completed handler
            // closes the dialog or the user cancels.
            backgroundWorker.RunWorkerAsync();

            // Start our connecting dialog
            cancelDialog = new ConnectingForm();
            cancelDialog.ShowDialog();

            if (cancelDialog.IsCancelClicked)
            {
                // DoWork checks CancellationPending only between its Connect attempts.
                ApplianceController.CancelConnect();
                backgroundWorker.CancelAsync();
            }

            cancelDialog.Dispose();
        }

        /// <summary>
        /// Owner-drawn entries show the serial number with "*" when the board has unsaved changes,
        /// e.g. "A1" becomes "A1*". With boards empty, the "No boards detected" item is drawn as
        /// "No boards found". Width grows by 10 so the text is not cut at the edge.
        /// </summary>
        private void ListBoxBoards_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (boards.Count == 0)
            {
                using (var b = new SolidBrush(Color.Black))
                {
                    var rec = e.Bounds;
                    rec.Width += 10;
                    e.Graphics.DrawString("No boards found", Font, b, rec);
                }
            }
            else if (e.Index > -1 && boards.Count > 0)
            {
                var text = boards[e.Index].IsChanged ?
                    boards[e.Index].SerialNumber + "*" :
                    boards[e.Index].SerialNumber;

                using (var b = new SolidBrush(Color.Black))
                {
                    var rec = e.Bounds;
                    rec.Width += 10;
                    e.Graphics.DrawString(text, Font, b, rec);
                }
            }

            e.DrawFocusRectangle();
        }

        private void ListBoxBoards_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isInit)
            {
                return;
            }

            // Keeps currentItem and the binding position on the selected entry.
            currentItem = listBoxBoards.SelectedIndex;
            currencyManager.Position = listBoxBoards.SelectedIndex;
        }

        private void ApplyChanges()
        {
            // Nothing is sent unless at least one board is marked changed; then the whole list
            // goes in one call.
            if (!boards.Exists(b => b.IsChanged))
            {
                return;
            }

            var result = ApplianceController.SetBoards(boards);

            // A failed set is reported with its status and ends in Disconnect.
            if (result != CommandStatus.OK)
            {
                MessageBox.Show(result + "\nThe SELRAFEN IP address has possibly changed. Disconnecting");
                Disconnect();
                return;
            }

            // Refilled in place so the bindings stay attached to this list.
            boards.Clear();
            boards.AddRange(ApplianceController.GetBoards());
            currencyManager.Refresh();
            listBoxBoards.Invalidate();
        }

        /// <summary>
        /// Acts only on Enter. Blank text disconnects and text containing a space is ignored. A
        /// host that AddHost accepts is selected as the last item; when AddHost returns false, the
        /// text is matched exactly against the existing items. Either selection raises
        /// ComboBoxHost_SelectedIndexChanged, which starts the connection.
        /// </summary>
        private void ComboBoxHost_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\r')
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(comboBoxHost.Text))
            {
                Disconnect();
                return;
            }

            if (!comboBoxHost.Text.Contains(' '))
            {
                if (hostManager.AddHost(comboBoxHost.Text))
                {
                    RefreshHostList();
                    comboBoxHost.SelectedIndex = comboBoxHost.Items.Count-1;
                    return;
                }

                for (var i = 0; i < comboBoxHost.Items.Count; ++i)
                {
                    if (comboBoxHost.Text == comboBoxHost.Items[i].ToString())
                    {
                        comboBoxHost.SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the stored host list, then Disconnect resets the combo and board fields.
        /// </summary>
        private void ButtonClearHosts_Click(object sender, EventArgs e)
        {
            hostManager.ClearHosts();
            Disconnect();
        }

        private void RefreshHostList()
        {
            // Guards both selection handlers while their data sources are swapped.
            isInit = true;
            listBoxBoards.DataSource = null;
            // Set to null first so that assigning the same Hosts object again really rebinds and
            // shows its current contents.
            comboBoxHost.DataSource = null;
            comboBoxHost.DataSource = hostManager.Hosts;
            comboBoxHost.SelectedIndex = -1;
            isInit = false;
        }

        /// <summary>
        /// Fetches all boards but copies only the telemetry of the one whose serial matches the
        /// selected board. Each value is also written to its label, because the list raises no
        /// change events to update the bindings.
        /// </summary>
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            buttonRefresh.Enabled = false;

            foreach (var bi in ApplianceController.GetBoards())
            {
                if (boards[currentItem].SerialNumber == bi.SerialNumber)
                {
                    boards[currentItem].Temperature = bi.Temperature;
                    labelFieldTemperature.Text = bi.Temperature;
                    boards[currentItem].CPUUsage = bi.CPUUsage;
                    labelFieldCPUUsage.Text = bi.CPUUsage;
                    boards[currentItem].MemoryUsage = bi.MemoryUsage;
                    labelFieldMemoryUsage.Text = bi.MemoryUsage;
                    boards[currentItem].VideoCodecUsage = bi.VideoCodecUsage;
                    labelFieldVideoCodecUsage.Text = bi.VideoCodecUsage;
                    break;
                }
            }

            buttonRefresh.Enabled = true;
        }
    }
}
