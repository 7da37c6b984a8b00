using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Melnotro.Controls.Wpf;
using Newtonsoft.Json;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;

namespace PDNAnalyzer.Implementation.View
{
    /// <summary>
    /// Description of PinView.
    /// </summary>
    public partial class PinModelViewControl : UserControl, IPinModelView
    {
        /// <summary>
        /// InitializeComponent must run first, because CurrentStatus, the pin text setters and Load
        /// all use the labels and delete button it creates.
        /// </summary>
        public PinModelViewControl()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }
    }
}
