using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ApplianceStandIn;
using NetworkAPI;
using SELRAFEN_Utility;
using Xunit;

namespace SELRAFEN.Tests
{
    /// <summary>
    /// Tests in this collection run one at a time, because they share the static UI thread, the
    /// static current driver and the appliance port.
    /// </summary>
    [CollectionDefinition("Forms", DisableParallelization = true)]
    public class FormsCollection
    {
    }

    /// <summary>
    /// FormMain on its own UI thread, driven through its handlers, against a host on
    /// Appliance.DefaultPort. Message boxes are answered with their first button and kept.
    /// </summary>
    public sealed class FormDriver
    {
        /// <summary>
        /// Instances are created only by Run, one per form shown.
        /// </summary>
        private FormDriver(FormMain form)
        {
            Form = form;
        }

        public FormMain Form { get; }
        /// <summary>
        /// Text of each message box seen while this driver was current, in order of appearance,
        /// appended by Watch on the UI thread.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();
        /// <summary>
        /// Called on every timer tick for each visible form that is neither the main form nor a
        /// message box, so it can run several times for one dialog until that dialog closes.
        /// </summary>
        public Action<Form> OnDialog { get; set; }

        /// <summary>
        /// Control owned by the UI thread, used only as the BeginInvoke target; null until the
        /// first Run.
        /// </summary>
        private static Control ui;
        /// <summary>
        /// Driver of the form being run, read by the timer; it stays set after the run so Run can
        /// return it and tests can read its Messages.
        /// </summary>
        private static FormDriver current;

        /// <summary>
        /// Shows a new FormMain on the one UI thread that all form tests share, runs the script
        /// against it and closes it.
        /// </summary>
        public static FormDriver Run(Action<FormDriver> script)
        {
            // The thread and its message loop are started on the first call only; later runs reuse
            // them.
            if (ui == null)
            {
                // Run blocks on this until ui exists and has a handle, since BeginInvoke needs
                // one.
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    ui = new Control();
                    // Forces handle creation on this thread, so calls posted to ui run here.
                    ui.CreateControl();
                    // Ticks are dispatched whenever this thread pumps messages, including inside
                    // WaitFor's DoEvents and inside the nested loop of a modal message box, which
                    // is how a box shown in the middle of a script still gets answered.
                    System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer { Interval = 20 };
                    watcher.Tick += (s, e) => current?.Watch();
                    watcher.Start();
                    ready.Set();
                    // Runs the message loop with no main form, so it outlives every test form;
                    // IsBackground lets the process exit anyway.
                    Application.Run();
                }) { IsBackground = true };
                // WinForms controls need a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
            Exception failure = null;
            // The script runs on the UI thread while the test thread waits on the async handle
            // below.
            IAsyncResult run = ui.BeginInvoke((Action)(() =>
            {
                current = new FormDriver(new FormMain());
                // An exception on the UI thread would not reach the test runner, so it is kept and
                // rethrown on the test thread; the form is closed and disposed in either case.
                try
                {
                    current.Form.Show();
                    script(current);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                current.Form.Close();
                current.Form.Dispose();
            }));
            // After 60 seconds the test fails, though the script may still be running on the UI
            // thread.
            Assert.True(run.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)), "The form did not finish.");
            if (failure != null)
                throw new Exception("The form script failed.", failure);
            return current;
        }

        /// <summary>
        /// Answers message boxes with their first button, such as OK or Yes, and offers every other
        /// visible dialog to OnDialog.
        /// </summary>
        private void Watch()
        {
            // Copied with ToList, because clicking a button closes a form and changes OpenForms
            // during the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                // The message box form is recognized by its type name and read through its private
                // fields msgbox_text and buttons, so this works only with a WinForms
                // implementation whose message box has those fields.
                if (open.GetType().Name == "MessageBoxForm" && open.Visible)
                {
                    Messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                    ((Button[])open.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open))[0].PerformClick();
                }
                else if (open != Form && open.Visible && OnDialog != null)
                    OnDialog(open);
            }
        }

        /// <summary>
        /// Reads a private FormMain field by name; an unknown name gives a NullReferenceException,
        /// because GetField returns null, and a wrong T gives an InvalidCastException.
        /// </summary>
        public T Get<T>(string field)
        {
            return (T)typeof(FormMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>
        /// Invokes a private event handler; exceptions thrown by the handler arrive wrapped in a
        /// TargetInvocationException.
        /// </summary>
        public void Call(string handler, object sender, EventArgs args)
        {
            typeof(FormMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { sender, args });
        }

        /// <summary>
        /// Types a key at the end of the box's text, through its handler; true when refused.
        /// </summary>
        public bool TypeKey(string textBox, char key, string handler)
        {
            // The caret is put at the end so the handler sees the insertion point where the key
            // lands.
            TextBoxBase box = Get<TextBoxBase>(textBox);
            box.Select(box.TextLength, 0);
            KeyPressEventArgs args = new KeyPressEventArgs(key);
            Call(handler, box, args);
            if (!args.Handled)
                box.AppendText(key.ToString());
            return args.Handled;
        }

        /// <summary>
        /// Types the host into the host box and presses Enter, as the user does.
        /// </summary>
        public void EnterHost(string host)
        {
            // The host is typed first, then Enter ('\r') is passed to the box's key handler.
            Get<ComboBox>("comboBoxHost").Text = host;
            Call("ComboBoxHost_KeyPress", Get<ComboBox>("comboBoxHost"), new KeyPressEventArgs('\r'));
            // Waits until the form's background worker is idle, so the connect attempt started by
            // Enter has finished.
            WaitFor(() => !Get<System.ComponentModel.BackgroundWorker>("backgroundWorker").IsBusy);
        }

        /// <summary>
        /// Polls while pumping messages, because it runs on the UI thread; blocking it would stall
        /// the worker's completion events and the dialog timer. Each wait may take 20 seconds at
        /// most, and a last DoEvents handles messages posted just as the condition became true.
        /// </summary>
        public void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "Timed out waiting on the form.");
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
        }

        public string Text(string control)
        {
            return Get<Control>(control).Text;
        }

        /// <summary>
        /// Reference to the form's own board list, read through reflection.
        /// </summary>
        public List<SELRAFENBoardInformation> Boards
        {
            get { return Get<List<SELRAFENBoardInformation>>("boards"); }
        }
    }

    [Collection("Forms")]
    public class FormMainTests
    {
        private static StandInAppliance StartStandIn(string stateFile = "appliance-state.txt")
        {
            StandInAppliance standIn = new StandInAppliance(stateFile, Enum.GetNames(typeof(Appliance.Capability)), false);
            standIn.Start(Appliance.DefaultPort);
            return standIn;
        }

        /// <summary>
        /// Finds the utility's settings class through HostManager's assembly and reloads it,
        /// discarding in-memory values so callers see what was saved.
        /// </summary>
        private static ApplicationSettingsBase ReloadedSettings()
        {
            Type settings = typeof(HostManager).Assembly.GetType("SELRAFEN_Utility.Properties.Settings");
            ApplicationSettingsBase instance = (ApplicationSettingsBase)settings.GetProperty("Default").GetValue(null);
            instance.Reload();
            return instance;
        }

        [Fact]
        public void EnteredHostListsBoardsAndShowsTheSelectedOne()
        {
            StandInAppliance standIn = StartStandIn();
            try
            {
                FormDriver.Run(driver =>
                {
                    driver.EnterHost("127.0.0.1");
                    ListBox list = driver.Get<ListBox>("listBoxBoards");
                    Assert.Equal(new[] { "5A10-0001", "5A10-0002" }, list.Items.Cast<SELRAFENBoardInformation>().Select(b => list.GetItemText(b)));
                    Assert.Equal("5A10-0001", driver.Text("groupBoxSELRAFENInformation"));
                    Assert.Equal("SELRAFEN Quad 4K", driver.Text("labelFieldSKUName"));
                    Assert.Equal("2.4.1", driver.Text("labelFieldFirmware"));
                    Assert.Equal("00:1B:2C:3D:4E:01", driver.Text("labelFieldMacAddress"));
                    Assert.Equal("48 C", driver.Text("labelFieldTemperature"));
                    Assert.Equal("12%", driver.Text("labelFieldCPUUsage"));
                    Assert.Equal("35%", driver.Text("labelFieldMemoryUsage"));
                    Assert.Equal("20%", driver.Text("labelFieldVideoCodecUsage"));
                    Assert.Equal("192.0.2.10", driver.Text("textBoxIPv4IPAddress"));
                    Assert.Equal("2001:db8::10", driver.Text("textBoxIPv6IPAddress"));
                    Assert.Equal("192.0.2.53", driver.Text("textBoxNameServers"));
                    Assert.Equal("192.0.2.123", driver.Text("textBoxTimeServers"));
                    Assert.False(driver.Get<CheckBox>("checkBoxDHCP").Checked);
                    Assert.True(driver.Get<TextBox>("textBoxIPv4IPAddress").Enabled);

                    // Selecting the second board must refill the fields; the wait is on its SKU
                    // label changing.
                    list.SelectedIndex = 1;
                    driver.WaitFor(() => driver.Text("labelFieldSKUName") == "SELRAFEN Dual HD");
                    Assert.True(driver.Get<CheckBox>("checkBoxDHCP").Checked);
                    Assert.False(driver.Get<TextBox>("textBoxIPv4IPAddress").Enabled);
                    Assert.Empty(driver.Messages);
                });
            }
            finally
            {
                standIn.Stop();
            }
        }

        [Fact]
        public void NoAnswerAndNoBoardsAreReported()
        {
            // Nothing listens on the port here, so the connect fails and the driver records one
            // message box.
            FormDriver failed = FormDriver.Run(driver => driver.EnterHost("127.0.0.1"));
            Assert.Equal(new[] { "Failed to connect to:\n127.0.0.1" }, failed.Messages);

            string stateFile = Path.GetTempFileName();
            StandInAppliance standIn = StartStandIn(stateFile);
            try
            {
                FormDriver.Run(driver =>
                {
                    driver.EnterHost("127.0.0.1");
                    Assert.Equal(new object[] { "No boards detected" }, driver.Get<ListBox>("listBoxBoards").Items.Cast<object>());
                    Assert.False(driver.Get<GroupBox>("groupBoxSELRAFENInformation").Enabled);
                    Assert.Empty(driver.Messages);
                });
            }
            finally
            {
                standIn.Stop();
                File.Delete(stateFile);
            }
        }

        [Fact]
        public void EditedBoardIsMarkedAndApplied()
        {
            StandInAppliance standIn = StartStandIn();
            try
            {
                FormDriver.Run(driver =>
                {
                    driver.EnterHost("127.0.0.1");
                    // 'x' is refused by the IPv4 key handler, and a refused key leaves the board
                    // unchanged.
                    Assert.True(driver.TypeKey("textBoxIPv4IPAddress", 'x', "TextBoxIPv4_KeyPress"));
                    Assert.False(driver.Boards[0].IsChanged);

                    driver.Get<TextBox>("textBoxNameServers").Text = "198.51.100.5";
                    Assert.False(driver.TypeKey("textBoxNameServers", '3', "TextBoxServers_KeyPress"));
                    Assert.True(driver.Boards[0].IsChanged);
                    Assert.True(driver.Get<Button>("buttonApply").Enabled);
                    // Raises validation on the form's controls, as leaving them would, before
                    // Apply runs.
                    driver.Form.ValidateChildren();
                    driver.Call("ButtonApply_Click", driver.Get<Button>("buttonApply"), EventArgs.Empty);
                    Assert.Equal("198.51.100.53", standIn.Boards.Find("5A10-0001")["NameServer"]);
                    Assert.False(driver.Boards[0].IsChanged);
                    Assert.True(ApplianceController.IsConnected());

                    driver.Get<TextBox>("textBoxIPv4IPAddress").Text = "192.0.2.2";
                    Assert.False(driver.TypeKey("textBoxIPv4IPAddress", '0', "TextBoxIPv4_KeyPress"));
                    driver.Form.ValidateChildren();
                    driver.Call("ButtonApply_Click", driver.Get<Button>("buttonApply"), EventArgs.Empty);
                    Assert.Equal(new[] { "IPPossiblyChanged\nThe SELRAFEN IP address has possibly changed. Disconnecting" }, driver.Messages);
                    Assert.Equal("192.0.2.20", standIn.Boards.Find("5A10-0001")["IPv4"]);
                    Assert.False(ApplianceController.IsConnected());
                    Assert.Equal("Select or enter host", driver.Text("comboBoxHost"));
                    Assert.False(driver.Get<GroupBox>("groupBoxSELRAFENInformation").Enabled);
                });
            }
            finally
            {
                standIn.Stop();
            }
        }

        [Fact]
        public void RefreshRereadsTheSelectedBoardsFigures()
        {
            StandInAppliance standIn = StartStandIn();
            try
            {
                FormDriver.Run(driver =>
                {
                    driver.EnterHost("127.0.0.1");
                    ApplianceStandIn.Record board = standIn.Boards.Find("5A10-0001");
                    board["Board Temperature"] = "63 C";
                    board["CPUUsage"] = "91%";
                    board["MemoryUsage"] = "77%";
                    board["VideoCodecUsage"] = "88%";
                    driver.Call("ButtonRefresh_Click", driver.Get<Button>("buttonRefresh"), EventArgs.Empty);
                    Assert.Equal("63 C", driver.Text("labelFieldTemperature"));
                    Assert.Equal("91%", driver.Text("labelFieldCPUUsage"));
                    Assert.Equal("77%", driver.Text("labelFieldMemoryUsage"));
                    Assert.Equal("88%", driver.Text("labelFieldVideoCodecUsage"));
                    Assert.Equal("91%", driver.Boards[0].CPUUsage);
                });
            }
            finally
            {
                standIn.Stop();
            }
        }

        [Fact]
        public void TypedHostsAreKeptAndClearEmptiesThem()
        {
            StandInAppliance standIn = StartStandIn();
            try
            {
                new HostManager().ClearHosts();
                FormDriver.Run(driver =>
                {
                    driver.EnterHost("127.0.0.1");
                    driver.EnterHost("127.0.0.2");
                    Assert.Equal(1, driver.Get<ComboBox>("comboBoxHost").SelectedIndex);
                    // A host already in the list is not added again.
                    Assert.False(new HostManager().AddHost("127.0.0.1"));

                    driver.Call("ButtonClearHosts_Click", driver.Get<Button>("buttonClearHosts"), EventArgs.Empty);
                    Assert.False(ApplianceController.IsConnected());
                    Assert.Empty(driver.Get<ComboBox>("comboBoxHost").Items);

                    driver.EnterHost("127.0.0.1");
                    Assert.Equal(2, driver.Boards.Count);
                });
                // After the form closes, reloaded settings show only the host entered after Clear,
                // so Clear and the later add were both saved.
                ReloadedSettings();
                Assert.Equal(new[] { "127.0.0.1" }, new HostManager().Hosts.Cast<string>());
            }
            finally
            {
                standIn.Stop();
            }
        }

        [Fact]
        public void CancelStopsTheConnectAttempt()
        {
            TcpListener silent = new TcpListener(IPAddress.Loopback, Appliance.DefaultPort);
            silent.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            silent.Start();
            TcpClient accepted = null;
            // After the first client is accepted, the listener stops taking new ones.
            silent.BeginAcceptTcpClient(result =>
            {
                accepted = silent.EndAcceptTcpClient(result);
                silent.Stop();
            }, null);
            try
            {
                FormDriver cancelled = FormDriver.Run(driver =>
                {
                    // Once the client is accepted, the ConnectingForm's single button is clicked
                    // to cancel; Single throws if the dialog has no button or several.
                    driver.OnDialog = dialog =>
                    {
                        if (dialog is ConnectingForm && accepted != null)
                            dialog.Controls.OfType<Button>().Single().PerformClick();
                    };
                    driver.EnterHost("127.0.0.1");
                    Assert.False(ApplianceController.IsConnected());
                });
                Assert.Equal(new[] { "Failed to connect to:\n127.0.0.1" }, cancelled.Messages);
            }
            finally
            {
                // Stopped here as well, in case no client ever connected; the accepted client, if
                // any, is closed.
                silent.Stop();
                if (accepted != null)
                    accepted.Close();
            }
        }
    }
}
