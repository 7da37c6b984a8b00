/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace PDNAnalyzer.WPF.ElementControl.CustomControls
{
    public partial class StatusControl : UserControl
    {
        public StatusControl()
        {
            InitializeComponent();
        }
    }
}
