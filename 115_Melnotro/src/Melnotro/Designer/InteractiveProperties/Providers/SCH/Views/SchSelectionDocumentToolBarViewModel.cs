/*
 * Toolbar view model for selection within a schematic document. It adds a document selection mode
 * whose value lives in the shared property provider, not in this object. A change to the mode
 * updates the provider, notifies bindings and publishes a SelectionModeChangedMessageEvent.
 * Initialize first runs the base filter setup, then decides whether the mode control is shown.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using InteractiveProperties.Providers.SCH.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchSelectionDocumentToolBarViewModel : SchSelectionToolBarViewModel
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IHostingInteractionService hostingInteraction;
        private readonly ISchPropertyProvider propertyProvider;

        public SchSelectionDocumentToolBarViewModel(IEventAggregator eventAggregator, IHostingInteractionService hostingInteraction, ISchPropertyProvider propertyProvider)
            : base(eventAggregator, propertyProvider)
        {
            this.eventAggregator = eventAggregator;
            this.hostingInteraction = hostingInteraction;
            this.propertyProvider = propertyProvider;
            // The filter is created here uninitialized, so the base Initialize sees IsInitialized
            // false and sets it up on its first call.
            PostSelectionFilter = new PostSelectionFilterViewModel();
        }

        public override void Initialize(RT_ClientServerInterface.IServerDocument document)
        {
            base.Initialize(document);
            // Shown only when IsFreeDocument returns false. A null document hides it, and so does
            // a null hostingInteraction, because its null result is not equal to false.
            DocumentSelectionModeVisible = document != null && hostingInteraction?.IsFreeDocument(document) == false;
            OnPropertyChanged(nameof(DocumentSelectionModeVisible));
        }

        public DocumentSelectionMode DocumentSelectionMode
        {
            // The provider holds the mode, so every holder of the same provider reads and writes
            // one shared value.
            get => propertyProvider.GlobalSelectionMode;
            set
            {
                // Assigning the current value again is a no-op, with no notification and no
                // published event.
                if (propertyProvider.GlobalSelectionMode != value)
                {
                    propertyProvider.GlobalSelectionMode = value;
                    OnPropertyChanged(nameof(DocumentSelectionMode));

                    PublishEventSelectionModeChanged();
                }
            }
        }

        public bool DocumentSelectionModeVisible { get; private set; }

        /// <summary>
        /// Re-raises the notification without changing anything, so bindings re-read the provider
        /// after its mode was changed elsewhere.
        /// </summary>
        public void RaiseScopeChangedNotification() => OnPropertyChanged(nameof(DocumentSelectionMode));

        private void PublishEventSelectionModeChanged() => 
            eventAggregator.Publish(new SelectionModeChangedMessageEvent());
    }
}
