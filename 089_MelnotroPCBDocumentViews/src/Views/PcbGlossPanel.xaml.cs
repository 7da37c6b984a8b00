/*
 * The gloss panel sets its view model as the DataContext and builds its XAML, leaving all behavior
 * to bindings.
 */
using System.Diagnostics.CodeAnalysis;
using Melnotro.PCB.DocumentViews.ViewModels;

namespace Melnotro.PCB.DocumentViews.Views
{
    /// <summary>
    /// Pcb Gloss panel.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class PcbGlossPanel : PcbPanelBase
    {
        public PcbGlossPanel(PcbGlossPanelViewModel viewModel)
        {
            DataContext = viewModel;

            InitializeComponent();
        }
    }
}
