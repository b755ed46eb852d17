/*
 * Windows Forms dialog where the user picks a period in hours, generates a log zip, opens its
 * folder in Explorer, copies the gathered file list to the clipboard, or deletes log files.
 * Initialize must be called before the form loads, because it creates the model and presenter that
 * every event handler forwards to. The view methods may be called from worker threads. When they
 * are, each one re-invokes itself on the UI thread before touching any control.
 */
using Nokia.CareSuite.PlugIns.Troubleshooting.Controls;
using Nokia.CareSuite.PlugIns.Troubleshooting.Properties;
using Nokia.CareSuite.Preferences;
using Nokia.CareSuite.UI.Controls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Nokia.CareSuite.PlugIns.Troubleshooting
{
    public sealed class TroubleshootingView : CareSuiteForm, ITroubleshootingView
    {
        /// <summary>
        /// This stays null until Initialize runs, and the Load handler and every button handler
        /// dereference it.
        /// </summary>
        private TroubleshootingPresenter presenter;

        private IContainer components;
        private CareSuiteButtonPanel careSuiteButtonPanel1;
        private Panel panel1;
        private CareSuiteButton closeButton;
        private CareSuiteButton openLocationButton;
        private CareSuiteButton generateButton;
        private FlatTextBox locationTextBox;
        private FlatTextBox filesTextBox;
        private LinkLabel copyToClipboardLinkLabel;
        private Label infoLabel;
        private PictureBox busyPictureBox;
        private NumericUpDown numericUpDown;
        private Label periodInfoLabel;
        private Label infoLabel3;
        private Label infoLabel2;
        private CareSuiteButton btnDeleteLogFiles;

        public TroubleshootingView()
        {
            InitializeComponent();
        }

        public void Initialize(IPreferences preferences)
        {
            ITroubleshootingModel troubleshootingModel = new TroubleshootingModel(preferences);
            presenter = new TroubleshootingPresenter(this, troubleshootingModel);
        }

        public void SetBusyState(bool busyState, bool includeCopyToClipBoard)
        {
            // Invoke cannot marshal before the window handle exists, so busy-state calls made at
            // that point are dropped.
            if (!IsHandleCreated)
            {
                return;
            }

            if (InvokeRequired)
            {
                // Invoke blocks the worker thread until the UI thread has applied the state.
                Invoke(new MethodInvoker(delegate { SetBusyState(busyState, includeCopyToClipBoard); }));
                return;
            }

            openLocationButton.Enabled = !busyState;
            generateButton.Enabled = !busyState;
            if (includeCopyToClipBoard)
            {
                copyToClipboardLinkLabel.Enabled = !busyState;
            }

            numericUpDown.Enabled = !busyState;
            btnDeleteLogFiles.Enabled = !busyState;

            busyPictureBox.Visible = busyState;
        }

        void ITroubleshootingView.SetLocation(string location)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(((ITroubleshootingView)this).SetLocation), new object[] { location });
                return;
            }

            locationTextBox.Text = location;
            // An empty location disables Open location, but a later SetBusyState(false) enables
            // the button again whatever this set.
            openLocationButton.Enabled = !string.IsNullOrEmpty(location);
        }

        void ITroubleshootingView.SetFileList(string fileList)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(((ITroubleshootingView)this).SetFileList), new object[] { fileList });
                return;
            }

            filesTextBox.Text = fileList;
        }

        void ITroubleshootingView.ShowLocation(string location)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(((ITroubleshootingView)this).ShowLocation), new object[] { location });
                return;
            }

            // Explorer's /select opens the folder with the file highlighted. Quotes are stripped
            // so the argument stays one quoted path, and a null path becomes empty. For example,
            // C:\logs\a.zip becomes /select, "C:\logs\a.zip".
            Process.Start("explorer.exe", "/select, \"" + (location ?? string.Empty).Replace("\"", string.Empty) + "\"");
        }

        void ITroubleshootingView.CopyToClipboard(string text)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(((ITroubleshootingView)this).CopyToClipboard), new object[] { text });
                return;
            }

            // Clipboard.SetText throws on an empty string, so an empty file list clears the
            // clipboard instead.
            if (string.IsNullOrEmpty(text))
            {
                Clipboard.Clear();
            }
            else
            {
                Clipboard.SetText(text);
            }
        }

        void ITroubleshootingView.Close()
        {
            Close();
        }

        private void HandleTroubleshootingViewLoad(object sender, EventArgs e)
        {
            presenter.OnViewLoaded();
        }

        private void HandleGenerateButtonClick(object sender, EventArgs e)
        {
            int interval;
            // Value is a decimal limited to 0–9999 in InitializeComponent, so whole values such as
            // 48 parse directly; text that fails to parse falls back to 24 hours, which is also
            // written back to the control.
            if (!int.TryParse(numericUpDown.Value.ToString(), out interval))
            {
                interval = 24;
                numericUpDown.Value = 24;
            }

            presenter.OnGenerateButtonClick(interval);
        }

        private void HandleOpenLocationButtonClick(object sender, EventArgs e)
        {
            presenter.OnOpenLocationButtonClick();
        }

        private void HandleCopyFileListClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            presenter.OnCopyFileListClick();
        }

        private void HandleCloseButtonClick(object sender, EventArgs e)
        {
            presenter.OnCloseButtonClicked();
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so Escape reaches the form even when a
            // child control has focus.
            if (e.KeyValue == (int)Keys.Escape)
            {
                Close();
            }
        }

        private void OnDeleteLogFilesClick(object sender, EventArgs e)
        {
            presenter.DeleteLogFiles(new SystemHelper());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. A button panel docked at the bottom holds the period box (step 24,
        /// max 9999) with the Delete, Generate and Close buttons. A filling panel above it holds
        /// the info labels, the location box, the read-only file list, the clipboard link
        /// (initially disabled) and the hidden busy image.
        /// </summary>
        private void InitializeComponent()
        {
            careSuiteButtonPanel1 = new CareSuiteButtonPanel();
            btnDeleteLogFiles = new CareSuiteButton();
            numericUpDown = new NumericUpDown();
            periodInfoLabel = new Label();
            generateButton = new CareSuiteButton();
            closeButton = new CareSuiteButton();
            busyPictureBox = new PictureBox();
            openLocationButton = new CareSuiteButton();
            panel1 = new Panel();
            infoLabel3 = new Label();
            infoLabel2 = new Label();
            copyToClipboardLinkLabel = new LinkLabel();
            infoLabel = new Label();
            filesTextBox = new FlatTextBox();
            locationTextBox = new FlatTextBox();
            careSuiteButtonPanel1.SuspendLayout();
            ((ISupportInitialize)numericUpDown).BeginInit();
            ((ISupportInitialize)busyPictureBox).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();

            careSuiteButtonPanel1.Controls.Add(btnDeleteLogFiles);
            careSuiteButtonPanel1.Controls.Add(numericUpDown);
            careSuiteButtonPanel1.Controls.Add(periodInfoLabel);
            careSuiteButtonPanel1.Controls.Add(generateButton);
            careSuiteButtonPanel1.Controls.Add(closeButton);
            careSuiteButtonPanel1.Dock = DockStyle.Bottom;
            careSuiteButtonPanel1.Location = new Point(0, 294);
            careSuiteButtonPanel1.Name = "careSuiteButtonPanel1";
            careSuiteButtonPanel1.Size = new Size(606, 58);
            careSuiteButtonPanel1.TabIndex = 0;

            btnDeleteLogFiles.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnDeleteLogFiles.BackColor = Color.Transparent;
            btnDeleteLogFiles.Location = new Point(294, 11);
            btnDeleteLogFiles.Name = "btnDeleteLogFiles";
            btnDeleteLogFiles.Size = new Size(110, 35);
            btnDeleteLogFiles.TabIndex = 10;
            btnDeleteLogFiles.Text = "&Delete log files";
            btnDeleteLogFiles.UseVisualStyleBackColor = true;
            btnDeleteLogFiles.Click += OnDeleteLogFilesClick;

            numericUpDown.Increment = new decimal(new int[] { 24, 0, 0, 0 });
            numericUpDown.Location = new Point(238, 20);
            numericUpDown.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            numericUpDown.Name = "numericUpDown";
            numericUpDown.Size = new Size(44, 20);
            numericUpDown.TabIndex = 0;
            numericUpDown.Value = new decimal(new int[] { 24, 0, 0, 0 });

            periodInfoLabel.AutoSize = true;
            periodInfoLabel.BackColor = Color.Transparent;
            periodInfoLabel.Location = new Point(14, 22);
            periodInfoLabel.Name = "periodInfoLabel";
            periodInfoLabel.Size = new Size(218, 13);
            periodInfoLabel.TabIndex = 9;
            periodInfoLabel.Text = "Enter log file period to be gathered (in hours):";

            generateButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            generateButton.BackColor = Color.Transparent;
            generateButton.Location = new Point(410, 11);
            generateButton.Name = "generateButton";
            generateButton.Size = new Size(89, 35);
            generateButton.TabIndex = 1;
            generateButton.Text = "&Generate";
            generateButton.UseVisualStyleBackColor = true;
            generateButton.Click += HandleGenerateButtonClick;

            closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            closeButton.BackColor = Color.Transparent;
            closeButton.Location = new Point(505, 11);
            closeButton.Name = "closeButton";
            closeButton.Size = new Size(89, 35);
            closeButton.TabIndex = 2;
            closeButton.Text = "&Close";
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += HandleCloseButtonClick;

            busyPictureBox.BackColor = Color.Transparent;
            busyPictureBox.ErrorImage = null;
            busyPictureBox.Image = Resources.Busy;
            busyPictureBox.InitialImage = null;
            busyPictureBox.Location = new Point(499, 12);
            busyPictureBox.Name = "busyPictureBox";
            busyPictureBox.Size = new Size(95, 59);
            busyPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            busyPictureBox.TabIndex = 7;
            busyPictureBox.TabStop = false;
            busyPictureBox.Visible = false;

            openLocationButton.BackColor = Color.Transparent;
            openLocationButton.Location = new Point(489, 74);
            openLocationButton.Name = "openLocationButton";
            openLocationButton.Size = new Size(106, 35);
            openLocationButton.TabIndex = 1;
            openLocationButton.Text = "&Open location";
            openLocationButton.UseVisualStyleBackColor = true;
            openLocationButton.Click += HandleOpenLocationButtonClick;

            panel1.Controls.Add(infoLabel3);
            panel1.Controls.Add(infoLabel2);
            panel1.Controls.Add(busyPictureBox);
            panel1.Controls.Add(copyToClipboardLinkLabel);
            panel1.Controls.Add(infoLabel);
            panel1.Controls.Add(filesTextBox);
            panel1.Controls.Add(locationTextBox);
            panel1.Controls.Add(openLocationButton);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(8, 8, 8, 32);
            panel1.Size = new Size(606, 294);
            panel1.TabIndex = 2;

            infoLabel3.AutoSize = true;
            infoLabel3.Location = new Point(11, 48);
            infoLabel3.Name = "infoLabel3";
            infoLabel3.Size = new Size(373, 13);
            infoLabel3.TabIndex = 8;
            infoLabel3.Text = "Additional information or screenshots are also nice to have in failure situations.";

            infoLabel2.AutoSize = true;
            infoLabel2.Location = new Point(11, 30);
            infoLabel2.Name = "infoLabel2";
            infoLabel2.Size = new Size(311, 13);
            infoLabel2.TabIndex = 7;
            infoLabel2.Text = "It is obligatory to create such a package when reporting an error.";

            copyToClipboardLinkLabel.AutoSize = true;
            copyToClipboardLinkLabel.Enabled = false;
            copyToClipboardLinkLabel.Location = new Point(397, 259);
            copyToClipboardLinkLabel.Name = "copyToClipboardLinkLabel";
            copyToClipboardLinkLabel.Size = new Size(182, 13);
            copyToClipboardLinkLabel.TabIndex = 3;
            copyToClipboardLinkLabel.TabStop = true;
            copyToClipboardLinkLabel.Text = "Copy list of gathered files to clipboard";
            copyToClipboardLinkLabel.LinkClicked += HandleCopyFileListClick;

            infoLabel.AutoSize = true;
            infoLabel.Location = new Point(11, 12);
            infoLabel.Name = "infoLabel";
            infoLabel.Size = new Size(380, 13);
            infoLabel.TabIndex = 5;
            infoLabel.Text = "Generate zip package which gathers  all neccesary log files for troubleshooting.";

            filesTextBox.Location = new Point(11, 115);
            filesTextBox.Multiline = true;
            filesTextBox.Name = "filesTextBox";
            filesTextBox.ReadOnly = true;
            filesTextBox.ScrollBars = ScrollBars.Vertical;
            filesTextBox.Size = new Size(582, 141);
            filesTextBox.TabIndex = 2;

            locationTextBox.Location = new Point(15, 82);
            locationTextBox.Name = "locationTextBox";
            locationTextBox.ReadOnly = true;
            locationTextBox.Size = new Size(467, 20);
            locationTextBox.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(606, 352);
            Controls.Add(panel1);
            Controls.Add(careSuiteButtonPanel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(200, 200);
            Name = "TroubleshootingView";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Troubleshooting";
            Load += HandleTroubleshootingViewLoad;
            KeyDown += HandleKeyDown;
            careSuiteButtonPanel1.ResumeLayout(false);
            careSuiteButtonPanel1.PerformLayout();
            ((ISupportInitialize)numericUpDown).EndInit();
            ((ISupportInitialize)busyPictureBox).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
