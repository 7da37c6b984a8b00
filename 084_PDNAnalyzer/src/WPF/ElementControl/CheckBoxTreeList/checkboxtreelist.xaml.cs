/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace PDNAnalyzer.WPF.ElementControl.CheckBoxTreeList
{
    public partial class CheckBoxTreeList : UserControl
    {
        public CheckBoxTreeList()
        {
            InitializeComponent();
        }
    }
}
