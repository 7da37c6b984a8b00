/*
 * Code-behind for the percent paste mask view; the constructor only loads the XAML markup.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PasteMask
{
    public partial class PercentPasteMaskView
    {
        #region Initialisation
        public PercentPasteMaskView()
        {
            InitializeComponent();
        }
        #endregion // Initialisation
    }    
}
