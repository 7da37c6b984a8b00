/*
 * Shows each property with the template that DataStorage registers for the item's type, and tracks
 * loading. Every change to the items or the items source queues one dispatcher operation at Loaded
 * priority, which runs after layout. While it waits, IsLoading is true. When it runs, it clears
 * loading and raises NotifyTotalTime. IsLoadingChanged fires only when loading starts or ends.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using RT_LoggerInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    /// <summary>
    /// Shows each property with the view registered for its view model; loading ends once the new
    /// properties are laid out.
    /// </summary>
    public class PropertiesCanvasView : ItemsControl
    {
        /// <summary>
        /// Non-null exactly while a completion is queued; IsLoading is derived from it.
        /// </summary>
        private DispatcherOperation loading;

        public event EventHandler NotifyTotalTime;

        public event EventHandler IsLoadingChanged;

        public ILogger Logger { get; set; }

        public bool IsLoading => loading != null;

        public void SetDefaultFocus()
        {
            MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        public void CancelCurrentPropertiesLoading()
        {
            loading?.Abort();
            // Afterwards IsLoadingChanged fires if loading was under way, but NotifyTotalTime is
            // not raised.
            SetLoading(null);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is ContentPresenter presenter)
                presenter.ContentTemplate = DataStorage.Instance.GetViewTemplate(item?.GetType());
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            OnPropertiesChanged();
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            OnPropertiesChanged();
        }

        private void OnPropertiesChanged()
        {
            // Any pending operation is aborted before a new one is queued. Ten quick item changes
            // therefore run only the last completion, NotifyTotalTime fires once, and IsLoading
            // stays true throughout with no extra events.
            loading?.Abort();
            SetLoading(Dispatcher.InvokeAsync(() =>
            {
                // Loading is cleared before NotifyTotalTime, so its handlers already see IsLoading
                // as false.
                SetLoading(null);
                NotifyTotalTime?.Invoke(this, EventArgs.Empty);
            }, DispatcherPriority.Loaded));
        }

        private void SetLoading(DispatcherOperation operation)
        {
            var wasLoading = IsLoading;
            loading = operation;
            // Fires only between null and non-null; replacing one pending operation with another
            // raises nothing.
            if (wasLoading != IsLoading)
                IsLoadingChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
