/*
 * Builds the net-name tile. The delete button is created here, not in the designer, and is wired
 * to raise OnDelete when clicked. It starts disabled until EnableDelete is set.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Newtonsoft.Json;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;

namespace PDNAnalyzer.Implementation.View
{
	/// <summary>
	/// Description of NetNameViewControl.
	/// </summary>
	public partial class NetNameViewControl : UserControl, INetNameView
	{
		public NetNameViewControl()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			this.BackgroundImageLayout = ImageLayout.Stretch;
			// The button is never added to this control's Controls; EnableDelete places it on the
			// parent container over this tile's right edge.
			deleteButton = new Button();
			deleteButton.Click += new System.EventHandler(DeleteButton_Click);
			deleteButton.MouseHover += new System.EventHandler(DeleteButton_MouseHover);
			deleteButton.MouseLeave += new System.EventHandler(DeleteButton_MouseLeave);
			enableDelete = false;
		}

	}
}
