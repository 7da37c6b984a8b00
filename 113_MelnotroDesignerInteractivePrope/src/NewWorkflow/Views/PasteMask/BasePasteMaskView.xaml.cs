/*
 * Code-behind for the base paste mask view; the constructor just loads its XAML.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PasteMask
{
    public partial class BasePasteMaskView
    {
        #region Initialisation
        public BasePasteMaskView()
        {
            InitializeComponent();
        }
        #endregion // Initialisation
    }    
}
