/*
 * Toolbar view model that exposes the property provider's global selection mode for two-way
 * binding. It publishes a selection-mode-changed message through the event aggregator whenever the
 * user changes the mode. It also shows the mode selector only once it has been initialized with a
 * document.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public class HarnessSelectionDocumentToolBarViewModel : HarnessSelectionToolBarViewModel
    {
        #region Fields

        private readonly IEventAggregator eventAggregator;

        #endregion

        #region Properties

        public bool DocumentSelectionModeVisible { get; private set; }

        #endregion

        #region Construction

        public HarnessSelectionDocumentToolBarViewModel(IEventAggregator eventAggregator, IHarnessPropertyProvider propertyProvider) : base(propertyProvider)
        {
            this.eventAggregator = eventAggregator;
            // PostSelectionFilter is declared on the base class and is given a fresh filter view
            // model for each toolbar.
            this.PostSelectionFilter = new PostSelectionFilterViewModel();
        }

        #endregion

        #region Implemented interfaces

        #region IPropertyProviderMode

        public override void Initialize(RT_ClientServerInterface.IServerDocument document)
        {
            base.Initialize(document);
            // The visibility is recomputed on every Initialize call: a null document hides the
            // mode selector, and any other document shows it.
            DocumentSelectionModeVisible = document != null;
            OnPropertyChanged(nameof(DocumentSelectionModeVisible));
        }

        #endregion

        #endregion

        #region Properties

        public DocumentSelectionMode DocumentSelectionMode
        {
            // No value is stored here, so the getter always reflects the provider's current mode.
            get => PropertyProvider.GlobalSelectionMode;
            set
            {
                // Assigning the current value does nothing, so no message is published and no
                // change is raised for it.
                if (PropertyProvider.GlobalSelectionMode != value)
                {
                    PropertyProvider.GlobalSelectionMode = value;
                    OnPropertyChanged(nameof(DocumentSelectionMode));
                    // The provider is updated and bindings are notified before the message goes
                    // out, so subscribers that read the mode see the new value.
                    PublishEventSelectionModeChanged();
                }
            }
        }

        #endregion


        #region Public functions

        public void RaiseScopeChangedNotification()
        {
            // Re-raises the property so bindings re-read the provider's mode after it has been
            // changed elsewhere, without publishing a message.
            OnPropertyChanged(nameof(DocumentSelectionMode));
        }

        #endregion
        #region private functions

        private void PublishEventSelectionModeChanged()
        {
            eventAggregator.Publish(new SelectionModeChangedMessageEvent());         
        }
        #endregion

    }
}
