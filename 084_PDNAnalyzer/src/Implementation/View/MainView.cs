/*
 * Hosts the main screen: a header of config buttons and link labels, a middle SimulationView, and
 * a footer with the simulate button, status text and busy image. Button and link handlers pass
 * user actions to SimulatorController, and most ISimulatorView members pass through to the
 * embedded simulation view. The controller must be assigned before the user clicks anything,
 * because the handlers call it directly. UpdateProgress can be called off the UI thread and is
 * marshalled onto it before touching controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PDNAnalyzer.Common;
using PDNAnalyzer.Implementation.Controllers;
using PDNAnalyzer.Interfaces.View;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.UserControls;
using ProgressChangedEventArgs = PDNAnalyzer.Source_Code.ProgressChangedEventArgs;

namespace PDNAnalyzer.Implementation.View
{
    public class MainView : UserControl,ISimulatorView
    {
        public SimulationView GetSimulationView() {
            return simulationView1;
        }

        private Implementation.Controllers.SimulatorController simulatorController;
        /// <summary>
        /// Assigning the controller also hands it to the simulation view, so this one setter wires
        /// both views.
        /// </summary>
        internal Implementation.Controllers.SimulatorController SimulatorController {
            get {
                return simulatorController;
            }
            set {
                simulatorController = value;
                simulationView1.SetController(simulatorController);
            }
        }

        /// <summary>
        /// The region image follows the enabled state, and the status label is centred on the
        /// button; with Top 26, Height 45 and label height 13: 26 + 22 - 6 = 42, the designer's Y.
        /// </summary>
        public bool EnableSimulator {
            get {
                return simulateButton.Enabled;
            }
            set {
                simulateButton.Enabled = value;
                if (simulateButton.Enabled) {
                    ControlUtils.CreateControlRegion(simulateButton, Properties.Resources.Start_Simulation);
                }
                else {
                    ControlUtils.CreateControlRegion(simulateButton, Properties.Resources.Start_Simulation_grey);
                }
                statusLabel.Top = simulateButton.Top + simulateButton.Height / 2 - statusLabel.Height / 2;
            }
        }

        /// <summary>
        /// The colour is chosen from the simulate button's enabled state at the moment the text is
        /// set: green when enabled, orange otherwise.
        /// </summary>
        public String StatusText {
            get {
                return statusLabel.Text;
            }
            set {
                statusLabel.Text = value;
                if (simulateButton.Enabled) {
                    statusLabel.ForeColor = Color.Green;
                }
                else {
                    statusLabel.ForeColor = Color.Orange;
                }
            }
        }

        public Color StatusTextColor {
            get {
                return statusLabel.ForeColor;
            }
            set {
                statusLabel.ForeColor = value;
            }
        }

        public bool BusyIndicatorVisible { get { return pictureBox1.Visible; } set { pictureBox1.Visible = value; } }

        public string CurrentTemplate { get {
                return MRULabel.Text;
            } set {
                MRULabel.Text = value;
            } }

        /// <summary>
        /// Paths are kept in the order given; the menu shows them last-first.
        /// </summary>
        private List<string> mostRecentTemplates;

        public MainView() {
            InitializeComponent();
            mostRecentTemplates = new List<string>();
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
        }
        

        private void LoadConfigButton_Click(object sender, EventArgs e) {
            simulatorController.HandleLoadConfig();
        }

        private void ExportConfigbutton_Click(object sender, EventArgs e) {
            simulatorController.HandleSaveConfig();
        }

        /// <summary>
        /// The same button starts a run when none is active and cancels the run otherwise.
        /// </summary>
        private void SimulteButton_Click(object sender, EventArgs e) {
            if (!simulatorController.IsRunning()) {
                simulatorController.HandleSimulate();
            }
            else {
                simulatorController.HandleCancelSimulate();
            }
        }

        /// <summary>
        /// The EnableSimulator setter applies the start or grey image first; when cancelling is
        /// allowed, the cancel image replaces it.
        /// </summary>
        public void SetAllowCancel(bool allowCancel) {
            EnableSimulator = allowCancel;
            if (allowCancel) {
                ControlUtils.CreateControlRegion(simulateButton, Properties.Resources.Simulation_Cancel);
            }
        }

        /// <summary>
        /// A null or empty message keeps the previous text; the colour is reset to green, set to
        /// orange on EndFailed, and a successful end opens the result view.
        /// </summary>
        private void UpdateProgressInternal(ProgressChangedEventArgs e) {
            if (!string.IsNullOrEmpty(e.Message)) {
                StatusText = e.Message;
            }
            StatusTextColor = Color.Green;
            if (e.Status == ProgressStatus.EndFailed) {
                StatusTextColor = Color.Orange;
            }
            if (e.Status == ProgressStatus.EndSuccessfullly) {
                Commands.ShowResultView();
            }
        }

        private delegate void UIUpdateCallback(ProgressChangedEventArgs e);

        /// <summary>
        /// Created lazily on the first UpdateProgress call and reused afterwards.
        /// </summary>
        private UIUpdateCallback uiUpdateCallback;
        public void UpdateProgress(ProgressChangedEventArgs e) {
            if (uiUpdateCallback == null) {
                uiUpdateCallback = (ee) => {
                UpdateProgressInternal(ee);
                };
            }
            // Invoke runs the update on the UI thread and blocks the calling thread until it
            // finishes.
            if (InvokeRequired) {
                this.Invoke(uiUpdateCallback,e);
                return;
            }
            UpdateProgressInternal(e);
        }

        public Interfaces.View.INetNameView SourcePowerNetView {
            get {
                return simulationView1.SourcePowerNetView;
            }
        }

        public Interfaces.View.INetNameView LoadPowerNetView {
            get {
                return simulationView1.LoadPowerNetView;
            }
        }

        public Interfaces.View.INetNameView GroundNetView {
            get {
                return simulationView1.GroundNetView;
            }
        }

        public Interfaces.View.ISourceModelView SourceView() {
            return simulationView1.SourceView();
        }

        public Interfaces.View.ILoadModelView LoadView() {
            return simulationView1.LoadView();
        }

        public Interfaces.View.ILoadModelView AddLoadView() {
            return simulationView1.AddLoadView();
        }

        public void Reset() {
            simulationView1.Reset();
        }

        public INetNameView AddNetView() {
            return simulationView1.AddNetView();
        }

        public IComponentView AddComponentView() {
            return simulationView1.AddComponentView();
        }

        public void AdjustSubviewsLocation() {
            simulationView1.AdjustSubviewsLocation();
        }

        public void UpdateView() {
            simulationView1.UpdateView();
        }

        private void ResetButton_Click(object sender, EventArgs e) {
            simulatorController.HandleResetAll();
        }

        public void UpdateConductivity(String value) {
            conductivityLabel.Text = value;
        }

        private void ConductivityLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            simulatorController.HandleEditConductivity();
        }

        /// <summary>
        /// Copies the given items into the existing list, so later changes to the caller's sequence
        /// have no effect here.
        /// </summary>
        public void SetMostRecentTemplate(IEnumerable<string> list) {
            mostRecentTemplates.Clear();
            mostRecentTemplates.AddRange(list);
        }

        /// <summary>
        /// The menu is rebuilt on each click; for paths [a.cfg, b.cfg] it lists "b" then "a",
        /// showing file names without extension and keeping each full path in the item's Tag.
        /// </summary>
        private void MRULabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            mruMenu.Items.Clear();
            if (mostRecentTemplates != null) {
                for (int i = mostRecentTemplates.Count() - 1; i >= 0; i--) {
                    string label = Path.GetFileNameWithoutExtension(mostRecentTemplates.ElementAt(i));
                    mruMenu.Items.Add(label).Tag = mostRecentTemplates.ElementAt(i);
                }
            }

            // Opens the menu at the label's top-left corner.
            mruMenu.Show(MRULabel, new Point(0, 0));
        }

        private void MruMenu_Opening(object sender, CancelEventArgs e) {
            
        }

        /// <summary>
        /// The full path stored in Tag when the menu was built goes to the controller.
        /// </summary>
        private void MruMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            simulatorController.HandleLoadConfig(e.ClickedItem.Tag.ToString());
        }

        private void SaveAsButton_Click(object sender, EventArgs e) {
            simulatorController.HandleSaveAsConfig();
        }

        private void ViaThicknessLable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            simulatorController.HandleEditViaWallThickness();
        }

        internal void UpdateViaWallThicknessView(string viaWallThicknessString) {
            this.viaThicknessLable.Text = viaWallThicknessString;
        }

        private IContainer components = null;
        private SimulationView simulationView1;
        private Panel headerPanel;
        private Panel bottomPanel;
        private Panel middlePanel;
        private Button simulateButton;
        private Label statusLabel;
        private Button exportConfigbutton;
        private Button LoadConfigButton;
        private Button resetButton;
        private LinkLabel conductivityLabel;
        private SELVENOLogoControl selvenoLogoControl1;
        private LinkLabel MRULabel;
        private ContextMenuStrip mruMenu;
        private PictureBox pictureBox1;
        private Button saveAsButton;
        private LinkLabel viaThicknessLable;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is laid out from the last-added control back, so the header (62) and footer (97)
        /// claim their edges before the fill panel takes the remaining 512 of 671.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainView));
            this.headerPanel = new Panel();
            this.saveAsButton = new Button();
            this.MRULabel = new LinkLabel();
            this.conductivityLabel = new LinkLabel();
            this.resetButton = new Button();
            this.exportConfigbutton = new Button();
            this.LoadConfigButton = new Button();
            this.bottomPanel = new Panel();
            this.pictureBox1 = new PictureBox();
            this.selvenoLogoControl1 = new SELVENOLogoControl();
            this.statusLabel = new Label();
            this.simulateButton = new Button();
            this.middlePanel = new Panel();
            this.simulationView1 = new SimulationView();
            this.mruMenu = new ContextMenuStrip(this.components);
            this.viaThicknessLable = new LinkLabel();
            this.headerPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.middlePanel.SuspendLayout();
            this.SuspendLayout();

            this.headerPanel.Controls.Add(this.viaThicknessLable);
            this.headerPanel.Controls.Add(this.saveAsButton);
            this.headerPanel.Controls.Add(this.MRULabel);
            this.headerPanel.Controls.Add(this.conductivityLabel);
            this.headerPanel.Controls.Add(this.resetButton);
            this.headerPanel.Controls.Add(this.exportConfigbutton);
            this.headerPanel.Controls.Add(this.LoadConfigButton);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Location = new Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(968, 62);
            this.headerPanel.TabIndex = 1;

            this.saveAsButton.Location = new Point(266, 16);
            this.saveAsButton.Name = "saveAsButton";
            this.saveAsButton.Size = new Size(94, 23);
            this.saveAsButton.TabIndex = 5;
            this.saveAsButton.Text = "Save Config As";
            this.saveAsButton.UseVisualStyleBackColor = true;
            this.saveAsButton.Click += new EventHandler(this.SaveAsButton_Click);

            this.MRULabel.AutoSize = true;
            this.MRULabel.Location = new Point(63, 46);
            this.MRULabel.Name = "MRULabel";
            this.MRULabel.Size = new Size(80, 13);
            this.MRULabel.TabIndex = 4;
            this.MRULabel.TabStop = true;
            this.MRULabel.Text = "Recent Configs";
            this.MRULabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.MRULabel_LinkClicked);

            this.conductivityLabel.AutoSize = true;
            this.conductivityLabel.Location = new Point(466, 21);
            this.conductivityLabel.Name = "conductivityLabel";
            this.conductivityLabel.Size = new Size(55, 13);
            this.conductivityLabel.TabIndex = 3;
            this.conductivityLabel.TabStop = true;
            this.conductivityLabel.Text = "linkLabel1";
            this.conductivityLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ConductivityLabel_LinkClicked);

            this.resetButton.Location = new Point(366, 16);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new Size(94, 23);
            this.resetButton.TabIndex = 2;
            this.resetButton.Text = "Reset Config";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new EventHandler(this.ResetButton_Click);

            this.exportConfigbutton.Location = new Point(166, 16);
            this.exportConfigbutton.Name = "exportConfigbutton";
            this.exportConfigbutton.Size = new Size(94, 23);
            this.exportConfigbutton.TabIndex = 1;
            this.exportConfigbutton.Text = "Save Config";
            this.exportConfigbutton.UseVisualStyleBackColor = true;
            this.exportConfigbutton.Click += new EventHandler(this.ExportConfigbutton_Click);

            this.LoadConfigButton.Location = new Point(66, 16);
            this.LoadConfigButton.Name = "LoadConfigButton";
            this.LoadConfigButton.Size = new Size(94, 23);
            this.LoadConfigButton.TabIndex = 0;
            this.LoadConfigButton.Text = "Load Config";
            this.LoadConfigButton.UseVisualStyleBackColor = true;
            this.LoadConfigButton.Click += new EventHandler(this.LoadConfigButton_Click);

            this.bottomPanel.Controls.Add(this.pictureBox1);
            this.bottomPanel.Controls.Add(this.selvenoLogoControl1);
            this.bottomPanel.Controls.Add(this.statusLabel);
            this.bottomPanel.Controls.Add(this.simulateButton);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new Point(0, 574);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new Size(968, 97);
            this.bottomPanel.TabIndex = 2;

            this.pictureBox1.Image = Properties.Resources.busy;
            this.pictureBox1.Location = new Point(234, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(32, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;

            this.selvenoLogoControl1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.selvenoLogoControl1.BackgroundImage = ((Image)(resources.GetObject("selvenoLogoControl1.BackgroundImage")));
            this.selvenoLogoControl1.BackgroundImageLayout = ImageLayout.Center;
            this.selvenoLogoControl1.Location = new Point(864, 78);
            this.selvenoLogoControl1.Name = "selvenoLogoControl1";
            this.selvenoLogoControl1.Size = new Size(101, 16);
            this.selvenoLogoControl1.TabIndex = 2;

            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new Point(274, 42);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(35, 13);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = "status";

            this.simulateButton.BackgroundImageLayout = ImageLayout.Center;
            this.simulateButton.Location = new Point(66, 26);
            this.simulateButton.Name = "simulateButton";
            this.simulateButton.Size = new Size(160, 45);
            this.simulateButton.TabIndex = 0;
            this.simulateButton.Text = "Simulate";
            this.simulateButton.UseVisualStyleBackColor = true;
            this.simulateButton.Click += new EventHandler(this.SimulteButton_Click);

            this.middlePanel.Controls.Add(this.simulationView1);
            this.middlePanel.Dock = DockStyle.Fill;
            this.middlePanel.Location = new Point(0, 62);
            this.middlePanel.Name = "middlePanel";
            this.middlePanel.Size = new Size(968, 512);
            this.middlePanel.TabIndex = 3;

            this.simulationView1.AutoScroll = true;
            this.simulationView1.AutoScrollMinSize = new Size(500, 0);
            this.simulationView1.Dock = DockStyle.Fill;
            this.simulationView1.Location = new Point(0, 0);
            this.simulationView1.Name = "simulationView1";
            this.simulationView1.Size = new Size(968, 512);
            this.simulationView1.TabIndex = 0;

            this.mruMenu.Name = "mruMenu";
            this.mruMenu.Size = new Size(61, 4);
            this.mruMenu.Opening += new CancelEventHandler(this.MruMenu_Opening);
            this.mruMenu.ItemClicked += new ToolStripItemClickedEventHandler(this.MruMenu_ItemClicked);

            this.viaThicknessLable.AutoSize = true;
            this.viaThicknessLable.Location = new Point(466, 46);
            this.viaThicknessLable.Name = "viaThicknessLable";
            this.viaThicknessLable.Size = new Size(69, 13);
            this.viaThicknessLable.TabIndex = 6;
            this.viaThicknessLable.TabStop = true;
            this.viaThicknessLable.Text = "via thickness";
            this.viaThicknessLable.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ViaThicknessLable_LinkClicked);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.middlePanel);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.headerPanel);
            this.Name = "MainView";
            this.Size = new Size(968, 671);
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.middlePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
