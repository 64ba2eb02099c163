using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELRAFEN_Utility
{
    /// <summary>
    /// Shown while a host is being connected; Cancel closes it and tells the caller.
    /// </summary>
    public class ConnectingForm : Form
    {
        private readonly Button buttonCancel;

        public ConnectingForm()
        {
            Label labelConnecting = new Label { AutoSize = true, Location = new Point(12, 15), Text = "Connecting to the host..." };
            buttonCancel = new Button { Location = new Point(105, 45), Size = new Size(75, 23), Text = "Cancel" };
            buttonCancel.Click += ButtonCancel_Click;
            Controls.Add(labelConnecting);
            Controls.Add(buttonCancel);
            CancelButton = buttonCancel;
            ClientSize = new Size(285, 80);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = "SELRAFEN Utility";
        }

        public bool IsCancelClicked { get; private set; }

        /// <summary>
        /// Disabling the dialog disables its Cancel button only: Mono refuses to close a disabled
        /// form, and the dialog is disabled just before it is closed.
        /// </summary>
        public new bool Enabled
        {
            get { return buttonCancel.Enabled; }
            set { buttonCancel.Enabled = value; }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            IsCancelClicked = true;
            Close();
        }
    }
}
