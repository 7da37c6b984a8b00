/*
 * Code-behind for a parameter list control. Its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.Providers.VM.Views.Controls {
    /// <summary>
    /// Interaction logic for ProjectParametersList.xaml
    /// </summary>
    public partial class ProjectParametersList : UserControl {
        public ProjectParametersList() {
            InitializeComponent();
        }
    }
}
