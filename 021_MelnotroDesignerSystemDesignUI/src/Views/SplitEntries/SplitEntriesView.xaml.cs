/*
 * Code-behind whose constructor only loads the view's XAML; it adds no members of its own.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.SystemDesign.UI.Views.SplitEntries
{
    /// <summary>
    /// Interaction logic for SplitEntriesView.xaml
    /// </summary>
    public partial class SplitEntriesView : UserControl
    {
        public SplitEntriesView()
        {
            InitializeComponent();
        }
    }
}
