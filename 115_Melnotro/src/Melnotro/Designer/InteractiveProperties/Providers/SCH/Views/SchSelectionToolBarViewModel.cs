/*
 * Shared base for the schematic selection toolbars. It keeps the event aggregator and the property
 * provider, and on Initialize it sets up the PostSelectionFilter that a derived class assigns in
 * its constructor. The provider's inspector filter for the document's kind is wrapped before it is
 * handed to that filter.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.SCH.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
	public class SchSelectionToolBarViewModel : BaseToolBarViewModel
	{
		private readonly IEventAggregator eventAggregator;
		private readonly ISchPropertyProvider propertyProvider;

		public SchSelectionToolBarViewModel(IEventAggregator eventAggregator, ISchPropertyProvider propertyProvider)
		{
			this.eventAggregator = eventAggregator;
			this.propertyProvider = propertyProvider;
		}

		public virtual void Initialize(RT_ClientServerInterface.IServerDocument document)
		{
            // The property pattern skips the block when PostSelectionFilter is null or already
            // initialized. Only the first Initialize call configures the filter, and later calls
            // with other documents do not replace it.
            if (PostSelectionFilter is { IsInitialized: false })
            {
                // A null document yields no inspector filter.
                var inspectorSelectionFilter = document != null ? propertyProvider?.GetInspectorSelectionFilter(document.GetKind()) : null;
				
				// When the provider returns no filter, or is itself null, the filter is
				// initialized with null in place of a wrapper, but still with the aggregator.
				PostSelectionFilter.Initialize(inspectorSelectionFilter != null ? new SchSelectionFilterWrapper(inspectorSelectionFilter, true) : null, eventAggregator);
			}
		}
	}
}
