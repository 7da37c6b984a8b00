/*
 * Holds the view model for the PCB selection toolbar. Initialize gives its post-selection filter a
 * PcbSelectionFilter, built from the provider's inspector filter for the document's kind and
 * marked as post-selection.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The ViewModel for the PCB selection toolbar.
    /// </summary>
    public class PcbSelectionToolBarViewModel : BaseToolBarViewModel
    {
        public PcbSelectionToolBarViewModel(IEventAggregator eventAggregator, IPcbPropertyProvider propertyProvider)
        {
            this.eventAggregator = eventAggregator;
            this.propertyProvider = propertyProvider;

            PostSelectionFilter = new PostSelectionFilterViewModel();
        }

        public virtual void Initialize(IServerDocument document)
        {
            // Skips when the filter is already initialized, so repeated calls do not replace it.
            if (PostSelectionFilter != null && !PostSelectionFilter.IsInitialized)
            {
                // If propertyProvider is null, the whole call short-circuits, document.GetKind()
                // is not evaluated, and the filter is initialized with null.
                var selectionFilter = this.propertyProvider?.GetInspectorSelectionFilter(document.GetKind());
                var dataSelectionFilter = selectionFilter == null ? null : new PcbSelectionFilter(selectionFilter, isPostSelection: true);
                PostSelectionFilter.Initialize(dataSelectionFilter, this.eventAggregator);
            }
        }

        private readonly IEventAggregator eventAggregator;
        private readonly IPcbPropertyProvider propertyProvider;
    }
}
