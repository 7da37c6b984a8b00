/*
 * A pin-model control for a source that shows voltage, resistance (hidden at design time), max
 * current and per-pin current labels stacked around its vertical centre. Its shape comes from
 * battery bitmaps chosen by CurrentStatus. The constructor creates a SourceResultView and assigns
 * it to ResultView, and the Result* text properties forward to it through ISourceResultView. On
 * Load the labels are placed and UpdateControls runs; later status changes rerun UpdateControls,
 * which sets the region and re-stacks the labels around ValueLabelLocation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;
using PDNAnalyzer.Properties;

namespace PDNAnalyzer.Implementation.View
{
	public class SourceViewControl : PinModelViewControl, ISourceModelView, IPinModelView
	{
		private IContainer components;
		private Label voltageLabel;
		private Label resistanceLabel;
		private Label maxCurrentLabel;
		private Label maxPwrPinCurrentLabel;
		private Label maxGndPinCurrentLabel;

		public SourceViewControl()
		{
			// InitializeComponent must run first, because the text setters write to the labels it
			// creates.
			InitializeComponent();
			VoltageText = "voltage";
			ResistanceText = "resistance";
			MaxCurrentText = "max current";
			MaxPwrPinCurrentText = "max pwr pin current";
			MaxGndPinCurrentText = "max gnd pin current";
			// The result view keeps a back-reference to this control through RefViewControl.
			var resultView = new SourceResultView { RefViewControl = this };
			ResultView = resultView;
		}

		public string VoltageText
		{
			get { return voltageLabel.Text; }
			set
			{
				// The labels are AutoSize, so a text change alters their width; recentring after
				// each set keeps them centred.
				voltageLabel.Text = value;
				ControlUtils.MakeLabelInCenterWidth(voltageLabel);
			}
		}

		public string ResistanceText
		{
			get { return resistanceLabel.Text; }
			set
			{
				resistanceLabel.Text = value;
				ControlUtils.MakeLabelInCenterWidth(resistanceLabel);
			}
		}

		public string MaxCurrentText
		{
			get { return maxCurrentLabel.Text; }
			set
			{
				maxCurrentLabel.Text = value;
				ControlUtils.MakeLabelInCenterWidth(maxCurrentLabel);
			}
		}

		public string MaxPwrPinCurrentText
		{
			get { return maxPwrPinCurrentLabel.Text; }
			set
			{
				maxPwrPinCurrentLabel.Text = value;
				ControlUtils.MakeLabelInCenterWidth(maxPwrPinCurrentLabel);
			}
		}

		public string MaxGndPinCurrentText
		{
			get { return maxGndPinCurrentLabel.Text; }
			set
			{
				maxGndPinCurrentLabel.Text = value;
				ControlUtils.MakeLabelInCenterWidth(maxGndPinCurrentLabel);
			}
		}

		public string ResultCurrentText
		{
			// ResultView must stay an ISourceResultView; otherwise the `as` cast yields null and
			// the access throws.
			get { return (ResultView as ISourceResultView).ResultCurrentText; }
			set { (ResultView as ISourceResultView).ResultCurrentText = value; }
		}

		public string ResultPwrPinCurrentText
		{
			get { return (ResultView as ISourceResultView).ResultPwrPinCurrentText; }
			set { (ResultView as ISourceResultView).ResultPwrPinCurrentText = value; }
		}

		public string ResultGndPinCurrentText
		{
			get { return (ResultView as ISourceResultView).ResultGndPinCurrentText; }
			set { (ResultView as ISourceResultView).ResultGndPinCurrentText = value; }
		}

		public bool IsPassCurrentCriteria { get; set; }
		public bool IsPassPwrPinCurrentCriteria { get; set; }
		public bool IsPassGndPinCurrentCriteria { get; set; }

		private void SourceViewControl_Load(object sender, EventArgs e)
		{
			// With Height 250 and label height 13, the margins passed are 131 for resistance, 138
			// for voltage and 106 for max current (125 - 13 - 6). The two pin labels are then
			// chained directly below max current.
			ControlUtils.MakeControlBottomMargin(resistanceLabel, this.Height / 2 + resistanceLabel.Height / 2);
			ControlUtils.MakeControlBottomMargin(voltageLabel, this.Height / 2 + voltageLabel.Height);
			ControlUtils.MakeControlBottomMargin(maxCurrentLabel, this.Height / 2 - maxCurrentLabel.Height - maxCurrentLabel.Height / 2);
			maxPwrPinCurrentLabel.Top = maxCurrentLabel.Top + maxCurrentLabel.Height;
			maxGndPinCurrentLabel.Top = maxPwrPinCurrentLabel.Top + maxPwrPinCurrentLabel.Height;

			UpdateControls();
		}

		protected override void UpdateControlLocation()
		{
			base.UpdateControlLocation();

			// The labels sit 1.5 label heights from the value label's Y, and the int cast
			// truncates. With Y = 120 and height 13, voltage is at 101, max current at 139, the
			// power pin label at 152 and the ground pin label at 165.
			voltageLabel.Top = ValueLabelLocation().Y - (int) (voltageLabel.Height * 1.5);
			maxCurrentLabel.Top = ValueLabelLocation().Y + (int)(maxCurrentLabel.Height * 1.5);
			maxPwrPinCurrentLabel.Top = maxCurrentLabel.Top + maxCurrentLabel.Height;
			maxGndPinCurrentLabel.Top = maxPwrPinCurrentLabel.Top + maxPwrPinCurrentLabel.Height;

		}

		/// <summary>
		/// The disabled bitmap is used only for the Disabled status; every other status uses the
		/// enabled bitmap. Label positions are recomputed afterwards.
		/// </summary>
		private void UpdateControls(bool hovered = false)
		{
			if (CurrentStatus == ControlStatus.Disabled)
			{
				ControlUtils.CreateControlRegion(this, Resources.battery_disabled);
			}
			else if (!hovered)
			{
				ControlUtils.CreateControlRegion(this, Resources.battery_enabled);
			}
			else
			{
				ControlUtils.CreateControlRegion(this, Resources.battery_enabled);
			}

			UpdateControlLocation();
		}

		protected override void OnCurrentStatusChanged()
	   {
		   UpdateControls();
	   }


		private void SourceLabels_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// A click on a label is raised as this control's MouseClick, so listeners see it as a
		/// click on the control. The event args keep label-relative coordinates.
		/// </summary>
		private void SourceLabel_MouseClick(object sender, MouseEventArgs e)
		{
		   OnMouseClick(e);
		}

		private void SourceViewControl_MouseHover(object sender, EventArgs e)
		{
		}

		private void SourceViewControl_MouseLeave(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.voltageLabel = new System.Windows.Forms.Label();
			this.resistanceLabel = new System.Windows.Forms.Label();
			this.maxCurrentLabel = new System.Windows.Forms.Label();
			this.maxPwrPinCurrentLabel = new System.Windows.Forms.Label();
			this.maxGndPinCurrentLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// voltageLabel
			// 
			this.voltageLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.voltageLabel.AutoSize = true;
			this.voltageLabel.Location = new System.Drawing.Point(73, 122);
			this.voltageLabel.Name = "voltageLabel";
			this.voltageLabel.Size = new System.Drawing.Size(42, 13);
			this.voltageLabel.TabIndex = 2;
			this.voltageLabel.Text = "voltage";
			this.voltageLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SourceLabel_MouseClick);
			// 
			// resistanceLabel
			// 
			this.resistanceLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.resistanceLabel.AutoSize = true;
			this.resistanceLabel.Location = new System.Drawing.Point(71, 135);
			this.resistanceLabel.Name = "resistanceLabel";
			this.resistanceLabel.Size = new System.Drawing.Size(60, 13);
			this.resistanceLabel.TabIndex = 3;
			this.resistanceLabel.Text = "Resistance";
			this.resistanceLabel.Visible = false;
			this.resistanceLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SourceLabel_MouseClick);
			// 
			// maxCurrentLabel
			// 
			this.maxCurrentLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.maxCurrentLabel.AutoSize = true;
			this.maxCurrentLabel.Location = new System.Drawing.Point(71, 185);
			this.maxCurrentLabel.Name = "maxCurrentLabel";
			this.maxCurrentLabel.Size = new System.Drawing.Size(64, 13);
			this.maxCurrentLabel.TabIndex = 4;
			this.maxCurrentLabel.Text = "Max Current";
			this.maxCurrentLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SourceLabel_MouseClick);
			// 
			// maxPwrPinCurrentLabel
			// 
			this.maxPwrPinCurrentLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.maxPwrPinCurrentLabel.AutoSize = true;
			this.maxPwrPinCurrentLabel.Location = new System.Drawing.Point(73, 198);
			this.maxPwrPinCurrentLabel.Name = "maxPwrPinCurrentLabel";
			this.maxPwrPinCurrentLabel.Size = new System.Drawing.Size(100, 13);
			this.maxPwrPinCurrentLabel.TabIndex = 5;
			this.maxPwrPinCurrentLabel.Text = "Max pwr pin current";
			this.maxPwrPinCurrentLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SourceLabel_MouseClick);
			// 
			// maxGndPinCurrentLabel
			// 
			this.maxGndPinCurrentLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.maxGndPinCurrentLabel.AutoSize = true;
			this.maxGndPinCurrentLabel.Location = new System.Drawing.Point(74, 211);
			this.maxGndPinCurrentLabel.Name = "maxGndPinCurrentLabel";
			this.maxGndPinCurrentLabel.Size = new System.Drawing.Size(101, 13);
			this.maxGndPinCurrentLabel.TabIndex = 9;
			this.maxGndPinCurrentLabel.Text = "Max gnd pin current";
			this.maxGndPinCurrentLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SourceLabel_MouseClick);
			// 
			// SourceViewControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.maxGndPinCurrentLabel);
			this.Controls.Add(this.maxPwrPinCurrentLabel);
			this.Controls.Add(this.maxCurrentLabel);
			this.Controls.Add(this.resistanceLabel);
			this.Controls.Add(this.voltageLabel);
			this.Name = "SourceViewControl";
			this.Load += new System.EventHandler(this.SourceViewControl_Load);
			this.MouseLeave += new System.EventHandler(this.SourceViewControl_MouseLeave);
			this.MouseHover += new System.EventHandler(this.SourceViewControl_MouseHover);
			this.Controls.SetChildIndex(this.voltageLabel, 0);
			this.Controls.SetChildIndex(this.resistanceLabel, 0);
			this.Controls.SetChildIndex(this.maxCurrentLabel, 0);
			this.Controls.SetChildIndex(this.maxPwrPinCurrentLabel, 0);
			this.Controls.SetChildIndex(this.maxGndPinCurrentLabel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region IPinModelView Members

		/// <summary>
		/// Forwards to Control.Tag.
		/// </summary>
		object IPinModelView.Tag
		{
			get { return Tag; }
			set { Tag = value; }
		}
		#endregion
	}
}
