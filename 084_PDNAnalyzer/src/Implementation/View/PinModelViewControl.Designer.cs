using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Melnotro.Controls.Wpf;
using Newtonsoft.Json;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;

namespace PDNAnalyzer.Implementation.View
{
    partial class PinModelViewControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label powerPinLabel;
        private System.Windows.Forms.Label groundPinLabel;
        private System.Windows.Forms.Label valuesLabel;
        private System.Windows.Forms.Button deleteButton;
        object IPinModelView.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }
        
        private bool isPassCriteria;
        ControlStatus controlStatus = ControlStatus.Disabled;

        public PDNAnalyzer.Common.ControlStatus CurrentStatus
        {
            get
            {
                return controlStatus;
            }
            set
            {
                controlStatus = value;
                ControlUtils.SetControlStatus(this, controlStatus);
                
                valuesLabel.Visible = (controlStatus != ControlStatus.Defined);
                deleteButton.Visible = (controlStatus == ControlStatus.Defined);
                OnCurrentStatusChanged();
            }
        }
        
        protected virtual void OnCurrentStatusChanged()
        {}
        
        public string PowerPinDesc
        {
            get
            {
                return powerPinLabel.Text;
            }
            set
            {
                powerPinLabel.Text = value;
                if (value.Length > 40)
                    powerPinLabel.Text = value.Substring(0, 40) + "...";
                ControlUtils.MakeLabelInCenterWidth(powerPinLabel);
            }
        }
        
        public string GroundPinDesc
        {
            get
            {
                return groundPinLabel.Text;
            }
            set 
            {
                groundPinLabel.Text = value;
                if (groundPinLabel.Text.Length > 15)
                    groundPinLabel.Text = value.Substring(0, 12) + "...";
                ControlUtils.MakeLabelInCenterWidth(groundPinLabel);
            }
        }
        
        protected System.Drawing.Point ValueLabelLocation ()
        { 
            return valuesLabel.Location;
        }

        protected virtual void UpdateControlLocation()
        {
            ControlUtils.MakeLabelInCenterWidth(valuesLabel);
            ControlUtils.MakeLabelInCenterHeight(valuesLabel);
            ControlUtils.MakeLabelInCenterWidth(powerPinLabel);
            ControlUtils.MakeLabelInCenterWidth(groundPinLabel);
            deleteButton.Left = this.Width  / 2 - deleteButton.Width / 2;
            deleteButton.Top = this.Height - deleteButton.Height;
            
            ControlUtils.MakeControlBottomMargin(groundPinLabel, PDNAnalyzer.Common.GraphicConstants.BottomMargin * 2);
            if (ResultView != null &&  ResultView.Visible && ResultView.EnableResult)
            {
                ResultView.UpdateImage();
                ResultView.Location = new Point(this.Left + this.Width / 2 - ResultView.Width / 2, 
                                                this.Top - GraphicConstants.TopMargin);
                powerPinLabel.Top = ResultView.Height;
                var upperLoc = ResultView.Height - GraphicConstants.TopMargin;
                var underLoc = this.Height;
                valuesLabel.Top = (underLoc + upperLoc) / 2 - 2 * valuesLabel.Height;
                
            } else 
            {
                powerPinLabel.Top = GraphicConstants.TopMargin * 3 / 2;
            }
            
        }
                
        void PinModelViewControl_Load(object sender, EventArgs e)
		{
			ControlUtils.CreateControlRegion(deleteButton, PDNAnalyzer.Properties.Resources.delete_grey);
            
            UpdateControlLocation();
		}
		
		void PinModelViewControl_Paint(object sender, PaintEventArgs e)
		{
		}

        public bool IsPassCriteria
        {
            set
            {
                isPassCriteria = value;
                if (ResultView != null)
                    ResultView.IsPassCriteria = isPassCriteria;
            }
            get
            {
                return isPassCriteria;
            }
        }

        public event System.EventHandler OnDelete;
        public IResultView ResultView { get; set; }

        void DeleteButton_Click(object sender, EventArgs e)
		{
			if (OnDelete != null)
			{
				OnDelete(this, new EventArgs());
			}
		}

        void Label_MouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }
        
        public void MakeResultViewVisible(bool visible)
        {
            if (ResultView != null)
            {
                ResultView.Visible = visible;
                if (ResultView is Control)
                {
                    UpdateControlLocation();
                    var control = (Control)ResultView;
                    if (control.Visible)
                    {
                        if (this.Parent != null && !this.Parent.Controls.Contains(control)) {
					        this.Parent.Controls.Add(control);
                            
				        }
                        control.BringToFront();
                    }
                }
            }
        }
        
        void PinModelViewControl_MouseHover(object sender, EventArgs e)
        {
        }
        
        void PinModelViewControl_MouseLeave(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.powerPinLabel = new System.Windows.Forms.Label();
            this.groundPinLabel = new System.Windows.Forms.Label();
            this.valuesLabel = new System.Windows.Forms.Label();
            this.deleteButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // powerPinLabel
            // 
            this.powerPinLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.powerPinLabel.Location = new System.Drawing.Point(22, 17);
            this.powerPinLabel.Name = "powerPinLabel";
            this.powerPinLabel.Size = new System.Drawing.Size(112, 47);
            this.powerPinLabel.TabIndex = 0;
            this.powerPinLabel.Text = "<RefDes.Pin>";
            this.powerPinLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.powerPinLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Label_MouseClick);
            // 
            // groundPinLabel
            // 
            this.groundPinLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.groundPinLabel.Location = new System.Drawing.Point(25, 264);
            this.groundPinLabel.Name = "groundPinLabel";
            this.groundPinLabel.Size = new System.Drawing.Size(109, 57);
            this.groundPinLabel.TabIndex = 1;
            this.groundPinLabel.Text = "<RefDes.Pin>";
            this.groundPinLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.groundPinLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Label_MouseClick);
            // 
            // valuesLabel
            // 
            this.valuesLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.valuesLabel.AutoSize = true;
            this.valuesLabel.Location = new System.Drawing.Point(50, 158);
            this.valuesLabel.Name = "valuesLabel";
            this.valuesLabel.Size = new System.Drawing.Size(51, 13);
            this.valuesLabel.TabIndex = 2;
            this.valuesLabel.Text = "<Values>";
            this.valuesLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Label_MouseClick);
            // 
            // deleteButton
            // 
            this.deleteButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.deleteButton.BackgroundImage = global::PDNAnalyzer.Properties.Resources.delete_grey;
            this.deleteButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.deleteButton.Location = new System.Drawing.Point(74, 323);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(27, 27);
            this.deleteButton.TabIndex = 3;
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // PinModelViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.valuesLabel);
            this.Controls.Add(this.groundPinLabel);
            this.Controls.Add(this.powerPinLabel);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "PinModelViewControl";
            this.Size = new System.Drawing.Size(202, 342);
            this.Load += new System.EventHandler(this.PinModelViewControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PinModelViewControl_Paint);
            this.MouseLeave += new System.EventHandler(this.PinModelViewControl_MouseLeave);
            this.MouseHover += new System.EventHandler(this.PinModelViewControl_MouseHover);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
