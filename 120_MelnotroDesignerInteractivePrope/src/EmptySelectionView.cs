using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// The view shown while nothing is selected.
    /// </summary>
    public class EmptySelectionView : UserControl
    {
        public EmptySelectionView()
        {
            Content = new TextBlock { Text = "Nothing selected", Margin = new System.Windows.Thickness(6) };
        }
    }
}
