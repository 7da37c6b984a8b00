/*
 * Shows one load pin with a resistance label, a current label and a min-voltage label, and
 * attaches a LoadResultView that points back to this control. The passive flag decides which one
 * of the resistance and current labels is visible, and together with the base CurrentStatus it
 * picks the image that shapes the control's region. Moving the control, changing its status or
 * changing the flag each re-runs UpdateControlLocation, which places the labels around the base's
 * value label position. ResultVoltageText is kept on the attached result view, not on this
 * control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;

namespace PDNAnalyzer.Implementation.View
{
    public class LoadViewControl : PinModelViewControl, ILoadModelView, IPinModelView
    {
        /// <summary>
        /// Starts true, so a new control shows the resistance label; the Load handler re-applies
        /// this value once the control is shown.
        /// </summary>
        private bool isPassive = true;
        public LoadViewControl() {
            InitializeComponent();
            ResistanceText = "resistance";
            CurrentText = "current";
            MinVoltageText = "min voltage";
            LoadResultView view = new LoadResultView();
            view.RefViewControl = this;

            ResultView = view;

            LocationChanged += LoadViewControl_LocationChanged;
        }
        /// <summary>
        /// The resistance and current labels sit at the same designer location, so exactly one of
        /// them is visible at a time; the region image is rebuilt to match.
        /// </summary>
        public bool IsPassive {
            get {
                return isPassive;
            }
            set {
                isPassive = value;
                resistanceLabel.Visible = isPassive;
                currentLabel.Visible = !isPassive;
                UpdateBackgroundImage();
            }
        }
        

        /// <summary>
        /// Explicit interface member that reads and writes the control's own Tag.
        /// </summary>
        object IPinModelView.Tag {
            get {
                return this.Tag;
            }
            set {
                this.Tag = value;
            }
        }
        /// <summary>
        /// Each text setter calls the centering helper again, because an AutoSize label's width
        /// changes with its text.
        /// </summary>
        public String ResistanceText {
            get {
                return resistanceLabel.Text;
            }
            set {
                resistanceLabel.Text = value;
                ControlUtils.MakeLabelInCenterWidth(resistanceLabel);
            }
        }

        public string CurrentText {
            get {
                return currentLabel.Text;
            }
            set {
                currentLabel.Text = value;
                ControlUtils.MakeLabelInCenterWidth(currentLabel);
            }
        }

        public string MinVoltageText {
            get {
                return minVoltageLabel.Text;
            }
            set {
                minVoltageLabel.Text = value;
                ControlUtils.MakeLabelInCenterWidth(minVoltageLabel);

            }
        }

        private void LoadViewControl_Load(object sender, EventArgs e) {
            // Re-applies the current passive flag so label visibility matches the background shape.
            IsPassive = isPassive;
        }

        /// <summary>
        /// Kept on the result view created in the constructor, cast to ILoadResultView.
        /// </summary>
        public String ResultVoltageText {
            get {
                return (ResultView as ILoadResultView).ResultVoltageText;
            }
            set {
                (ResultView as ILoadResultView).ResultVoltageText = value;
            }
        }

        /// <summary>
        /// Shared by all three labels, so a click on any label is raised again as a click on the
        /// whole control.
        /// </summary>
        private void LoadLabel_MouseClick(object sender, MouseEventArgs e) {
            this.OnMouseClick(e);
        }

        /// <summary>
        /// Resistance and current labels sit 1.5 label heights above the value label's Y and min
        /// voltage 1.5 heights below; for example Y = 170 and height 13 give 13*3/2 = 19 in integer
        /// math, so tops of 151 and 189.
        /// </summary>
        protected override void UpdateControlLocation() {
            base.UpdateControlLocation();
            resistanceLabel.Top = ValueLabelLocation().Y - resistanceLabel.Height * 3 / 2;
            currentLabel.Top = ValueLabelLocation().Y - currentLabel.Height * 3 / 2;
            minVoltageLabel.Top = ValueLabelLocation().Y + minVoltageLabel.Height * 3 / 2;
        }

        private void LoadViewControl_LocationChanged(object sender, EventArgs e) {
            UpdateControlLocation();
        }

        /// <summary>
        /// Defined status picks the resistance or current shape from IsPassive, Enabled uses the
        /// combined shape, and any other status uses the disabled shape; labels are then
        /// repositioned.
        /// </summary>
        private void UpdateBackgroundImage(bool hovered = false) {
            if (CurrentStatus == ControlStatus.Defined) {
                if (IsPassive) {
                    if (hovered) {
                        ControlUtils.CreateControlRegion(this, Properties.Resources.Rez_enabled);
                    }
                    else {
                        ControlUtils.CreateControlRegion(this, Properties.Resources.Rez_enabled);
                    }
                }
                else {
                    if (hovered) {
                        ControlUtils.CreateControlRegion(this, Properties.Resources.Current_enabled);
                    }
                    else {
                        ControlUtils.CreateControlRegion(this, Properties.Resources.Current_enabled);
                    }
                }
            }
            else if (CurrentStatus == ControlStatus.Enabled) {
                ControlUtils.CreateControlRegion(this, Properties.Resources.Current_Rez_enabled);
            }
            else {
                ControlUtils.CreateControlRegion(this, Properties.Resources.Current_Rez_disabled);
            }

            UpdateControlLocation();
        }

        private void LoadViewControl_MouseHover(object sender, EventArgs e) {
        }

        private void LoadViewControl_MouseLeave(object sender, EventArgs e) {
        }

        /// <summary>
        /// A status change only redraws the region and label layout.
        /// </summary>
        protected override void OnCurrentStatusChanged() {
            UpdateBackgroundImage();
        }

        private IContainer components = null;
        private Label resistanceLabel;
        private Label minVoltageLabel;
        private Label currentLabel;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The closing SetChildIndex calls move each label to index 0 in turn, putting the three
        /// labels in front of the other child controls.
        /// </summary>
        private void InitializeComponent() {
            this.resistanceLabel = new Label();
            this.minVoltageLabel = new Label();
            this.currentLabel = new Label();
            this.SuspendLayout();

            this.resistanceLabel.Anchor = AnchorStyles.None;
            this.resistanceLabel.AutoSize = true;
            this.resistanceLabel.Location = new Point(88, 136);
            this.resistanceLabel.Name = "resistanceLabel";
            this.resistanceLabel.Size = new Size(35, 13);
            this.resistanceLabel.TabIndex = 3;
            this.resistanceLabel.Text = "label1";
            this.resistanceLabel.MouseClick += new MouseEventHandler(this.LoadLabel_MouseClick);

            this.minVoltageLabel.Anchor = AnchorStyles.None;
            this.minVoltageLabel.AutoSize = true;
            this.minVoltageLabel.Location = new Point(88, 192);
            this.minVoltageLabel.Name = "minVoltageLabel";
            this.minVoltageLabel.Size = new Size(35, 13);
            this.minVoltageLabel.TabIndex = 4;
            this.minVoltageLabel.Text = "label2";
            this.minVoltageLabel.MouseClick += new MouseEventHandler(this.LoadLabel_MouseClick);

            this.currentLabel.Anchor = AnchorStyles.None;
            this.currentLabel.AutoSize = true;
            this.currentLabel.Location = new Point(88, 136);
            this.currentLabel.Name = "currentLabel";
            this.currentLabel.Size = new Size(40, 13);
            this.currentLabel.TabIndex = 5;
            this.currentLabel.Text = "current";
            this.currentLabel.MouseClick += new MouseEventHandler(this.LoadLabel_MouseClick);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Controls.Add(this.currentLabel);
            this.Controls.Add(this.minVoltageLabel);
            this.Controls.Add(this.resistanceLabel);
            this.Name = "LoadViewControl";
            this.Size = new Size(200, 340);
            this.Load += new EventHandler(this.LoadViewControl_Load);
            this.MouseLeave += new EventHandler(this.LoadViewControl_MouseLeave);
            this.MouseHover += new EventHandler(this.LoadViewControl_MouseHover);
            this.Controls.SetChildIndex(this.resistanceLabel, 0);
            this.Controls.SetChildIndex(this.minVoltageLabel, 0);
            this.Controls.SetChildIndex(this.currentLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
