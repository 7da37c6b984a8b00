/*
 * Code-behind for a WPF user control whose layout is defined in XAML and loaded by
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls
{
    public partial class Pcb3DBodySnapPoints : UserControl
    {
        public Pcb3DBodySnapPoints()
        {
            InitializeComponent();
        }
    }
}
