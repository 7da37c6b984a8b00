/*
 * A result panel that reshapes itself to one of two bitmaps depending on IsPassCriteria and paints
 * three text lines, centred horizontally, near its bottom edge. The text and flag properties only
 * store values that an owner sets; the Paint handler wired in InitializeComponent reads the three
 * strings each time the control redraws. The explicit IResultView members pass straight through to
 * the control's own Location, Width, Height and Visible.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;
using PDNAnalyzer.Properties;

namespace PDNAnalyzer.Implementation.View
{
	public class SourceResultView : ResultViewControl, ISourceResultView, IResultView
	{
		private IContainer components;

		public SourceResultView()
		{
			InitializeComponent();
		}
		
		#region Paint

		/// <summary>
		/// The base update runs first, then the region is rebuilt from the success or error bitmap,
		/// so the shape follows the current pass state.
		/// </summary>
		public override void UpdateImage()
		{
			base.UpdateImage();

			if (IsPassCriteria)
			{
				ControlUtils.CreateControlRegion(this, Resources.Buttery_Success_with_results);
			}
			else
			{
				ControlUtils.CreateControlRegion(this, Resources.Error_simulation_with_description_opt1);
			}
		}
	   
		#endregion
		#region ISourceResultView Members

		/// <summary>
		/// Setting these does not repaint; the new text appears at the next Paint.
		/// </summary>
		public string ResultCurrentText { get; set; }
		public string ResultPwrPinCurrentText { get; set; }
		public string ResultGndPinCurrentText { get; set; }
		public bool IsPassCurrentCriteria { get; set; }
		public bool IsPassPwrPinCurrentCriteria { get; set; }
		public bool IsPassGndPinCurrentCriteria { get; set; }

		#endregion

		/// <summary>
		/// Each line is centred at Width/2 minus half its measured width, and rows stack upward
		/// from the bottom at 4, 3 and 2 text heights. For example, with Height 200 and text height
		/// 13 the rows start at y = 148, 161 and 174, leaving one text height free below.
		/// </summary>
		private void SourceResultView_Paint(object sender, PaintEventArgs e)
		{
			Size textSize = TextRenderer.MeasureText(ResultCurrentText, GraphicConstants.DefaultBoldFont);
			TextRenderer.DrawText(e.Graphics, ResultCurrentText, GraphicConstants.DefaultBoldFont,
				new Point(Width / 2 - textSize.Width / 2, Height - 4 * textSize.Height), Color.Black);

			textSize = TextRenderer.MeasureText(ResultPwrPinCurrentText, GraphicConstants.DefaultBoldFont);
			TextRenderer.DrawText(e.Graphics, ResultPwrPinCurrentText, GraphicConstants.DefaultBoldFont,
				new Point(Width / 2 - textSize.Width / 2, Height - 3 * textSize.Height), Color.Black);

			textSize = TextRenderer.MeasureText(ResultGndPinCurrentText, GraphicConstants.DefaultBoldFont);
			TextRenderer.DrawText(e.Graphics, ResultGndPinCurrentText, GraphicConstants.DefaultBoldFont,
				new Point(Width / 2 - textSize.Width / 2, Height - 2 * textSize.Height), Color.Black);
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
			this.SuspendLayout();
			// 
			// SourceResultView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "SourceResultView";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SourceResultView_Paint);
			this.ResumeLayout(false);

		}

		#region IResultView Members

		/// <summary>
		/// These forward to Control's own properties, so moving or hiding through the interface
		/// acts on this control.
		/// </summary>
		Point IResultView.Location
		{
			get { return Location; }
			set { Location = value; }
		}

		int IResultView.Width
		{
			get { return Width; }
			set { Width = value; }
		}

		int IResultView.Height
		{
			get { return Height; }
			set { Height = value; }
		}

		bool IResultView.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}
		#endregion
	}
}
