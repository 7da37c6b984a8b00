/*
 * Toolbar view model for selection in a library editor. It exposes a component part selection mode
 * stored in the shared property provider. Setting a different value updates the provider, raises a
 * property change and publishes a SelectionModeChangedMessageEvent. Setting the current value
 * again does nothing.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using InteractiveProperties.Providers.SCH.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchSelectionLibraryTooBarViewModel : SchSelectionToolBarViewModel
    {
        private readonly IEventAggregator eventAggregator;
        private readonly ISchPropertyProvider propertyProvider;

        public SchSelectionLibraryTooBarViewModel(IEventAggregator eventAggregator, ISchPropertyProvider propertyProvider)
            : base(eventAggregator, propertyProvider)
        {
            this.eventAggregator = eventAggregator;
            this.propertyProvider = propertyProvider;
            // Created uninitialized so that the base Initialize can set it up on its first call.
            PostSelectionFilter = new PostSelectionFilterViewModel();
        }

        public ComponentPartSelectionMode ComponentPartSelectionMode
        {
            // No backing field: the value always comes from the provider, which other view models
            // sharing it may change.
            get => propertyProvider.GlobalComponentPartSelectionMode;
            set
            {
                if (value != propertyProvider.GlobalComponentPartSelectionMode)
                {
                    propertyProvider.GlobalComponentPartSelectionMode = value;
                    OnPropertyChanged(nameof(ComponentPartSelectionMode));

                    PublishEventSelectionModeChanged();
                }
            }
        }

        /// <summary>
        /// Raises the notification without setting a value. It lets bindings pick up a provider
        /// value that was changed elsewhere, since that path skips the setter and its notification.
        /// </summary>
        public void RaiseScopeChangedNotification() => OnPropertyChanged(nameof(ComponentPartSelectionMode));

        private void PublishEventSelectionModeChanged() => 
            eventAggregator.Publish(new SelectionModeChangedMessageEvent());
    }
}
