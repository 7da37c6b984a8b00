/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML content
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Логика взаимодействия для AddFunctionsControl.xaml
    /// </summary>
    public partial class AddFunctionsControl : UserControl
    {
        public AddFunctionsControl()
        {
            InitializeComponent();
        }
    }
}
