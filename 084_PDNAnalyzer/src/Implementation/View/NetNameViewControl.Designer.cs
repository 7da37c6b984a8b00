using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PDNAnalyzer.Implementation.View
{
	partial class NetNameViewControl
	{
		private bool enableDelete;
		private Button deleteButton;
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.netNameLabel = new System.Windows.Forms.Label();
            this.descLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // netNameLabel
            // 
            this.netNameLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.netNameLabel.AutoSize = true;
            this.netNameLabel.Location = new System.Drawing.Point(32, 21);
            this.netNameLabel.Name = "netNameLabel";
            this.netNameLabel.Size = new System.Drawing.Size(35, 13);
            this.netNameLabel.TabIndex = 0;
            this.netNameLabel.Text = "label1";
            this.netNameLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NetNameLabel_MouseClick);
            // 
            // descLabel
            // 
            this.descLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.descLabel.AutoSize = true;
            this.descLabel.Location = new System.Drawing.Point(32, 43);
            this.descLabel.Name = "descLabel";
            this.descLabel.Size = new System.Drawing.Size(35, 13);
            this.descLabel.TabIndex = 2;
            this.descLabel.Text = "label1";
            this.descLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NetNameLabel_MouseClick);
            // 
            // NetNameViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.descLabel);
            this.Controls.Add(this.netNameLabel);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DoubleBuffered = true;
            this.Name = "NetNameViewControl";
            this.Size = new System.Drawing.Size(101, 57);
            this.Load += new System.EventHandler(this.NetNameViewControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		
		private void DeleteButton_MouseLeave(object sender, EventArgs e)
		{
			
		}
		
		private void DeleteButton_MouseHover(object sender, EventArgs e)
		{
			
		}
		private System.Windows.Forms.Label netNameLabel;
		private System.Windows.Forms.Label descLabel;
		
		public string NetName {
			get {
				return netNameLabel.Text;
			}
			set {
				netNameLabel.Text = value;
				ControlUtils.MakeLabelInCenterWidth(netNameLabel);
				ControlUtils.MakeLabelInCenterHeight(netNameLabel);
				
			}
		}
		
		public string ExplainText {
			get {
				return descLabel.Text;
			}
			set {
				descLabel.Text = value;
				ControlUtils.MakeLabelInCenterWidth(descLabel);
			}
		}
		
		void NetNameLabel_MouseClick(object sender, MouseEventArgs e)
		{
			this.OnMouseClick(e);
		}
		
		ControlStatus controlStatus = ControlStatus.Disabled;
		public PDNAnalyzer.Common.ControlStatus CurrentStatus {
			get {
				return controlStatus;
			}
			set {
				controlStatus = value;
				ControlUtils.SetControlStatus(this, controlStatus);
				descLabel.Visible = (controlStatus == ControlStatus.Defined);
				this.BackgroundImage = GenerateNetBackgroundImage();
			}
		}
		
		private Bitmap GenerateNetBackgroundImage()
		{
			
			var template = PDNAnalyzer.Properties.Resources.Loads_Power_Net_setup;
			if (controlStatus == ControlStatus.Disabled)
				template = PDNAnalyzer.Properties.Resources.Loads_Power_Net_setup1;
			var result = new Bitmap(this.Width, template.Height);
			var border = (int)(template.Width / 5.0);
			var leftImg = template.Clone(new Rectangle(0,0, border, template.Height), System.Drawing.Imaging.PixelFormat.Undefined);
			var rightImg = template.Clone(new Rectangle(template.Width - border, 0, border, template.Height), System.Drawing.Imaging.PixelFormat.Undefined);
			var midImg = template.Clone(new Rectangle(border, 0, template.Width - 2 * border, template.Height), System.Drawing.Imaging.PixelFormat.Undefined);
			var resultGraphic = Graphics.FromImage(result);
			resultGraphic.Clear (Color.Transparent);
			resultGraphic.DrawImage(leftImg, new Point(0,0));
			var midRect = new Rectangle(border, 0, result.Width - 2 * border + 5, result.Height);
			resultGraphic.DrawImage(midImg, midRect);
			
			resultGraphic.DrawImage(rightImg, new Point(result.Width - border,0));
			return result;
		}
		
		void NetNameViewControl_Load(object sender, EventArgs e)
		{
			this.BackgroundImage = GenerateNetBackgroundImage();
			this.BorderStyle = BorderStyle.None;
			this.BackgroundImageLayout = ImageLayout.Stretch;
			
			descLabel.Top = this.Height - descLabel.Height - 3;
			
			ControlUtils.MakeControlBottomMargin(descLabel, 0);
			ControlUtils.CreateControlRegion(deleteButton, PDNAnalyzer.Properties.Resources.delete_grey);
		}
		
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.BackgroundImage = GenerateNetBackgroundImage();
		}
		
		public bool EnableDelete {
			get {
				return enableDelete;
			}
			set {
				enableDelete = value;
				if (value == true) {
					if (this.Parent != null && !this.Parent.Controls.Contains(deleteButton)) {
						this.Parent.Controls.Add(deleteButton);
						deleteButton.BringToFront();
					}
					deleteButton.Location = new Point(this.Location.X + this.Width - deleteButton.Width, this.Location.Y + (this.Height - deleteButton.Height)/2);
					deleteButton.Visible = true;
				} else {
					if (this.Parent != null && this.Parent.Controls.Contains(deleteButton))
						this.Parent.Controls.Remove(deleteButton);
				}
			}
		}
		public event System.EventHandler OnDelete;
		
		void DeleteButton_Click(object sender, EventArgs e)
		{
			if (OnDelete != null)
				OnDelete(this, e);
		}
	}
}
