/*
 * Base result control. It forwards IResultView's position, size and visibility to the underlying
 * Control, so code holding only the interface can place and show it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace PDNAnalyzer.Implementation.View
{
	/// <summary>
	/// Description of ResultViewControl.
	/// </summary>
	public partial class ResultViewControl : UserControl, PDNAnalyzer.Interfaces.View.IResultView
	{
        public ResultViewControl()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        /// <summary>
        /// Inside an explicit implementation, this.Location binds to Control.Location rather than
        /// to this member, so the forwarding does not recurse.
        /// </summary>
        System.Drawing.Point PDNAnalyzer.Interfaces.View.IResultView.Location
        {
            get { return this.Location; }
            set { this.Location = value; }
        }

        int PDNAnalyzer.Interfaces.View.IResultView.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        int PDNAnalyzer.Interfaces.View.IResultView.Height
        {
            get { return this.Height; }
            set { this.Height = value; }
        }

        /// <summary>
        /// PinModelViewControl.MakeResultViewVisible toggles visibility through this member before
        /// adding the control to its parent.
        /// </summary>
        bool PDNAnalyzer.Interfaces.View.IResultView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
	}
}
