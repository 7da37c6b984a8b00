/*
 * Specializes the cached panel for property view models. Each presenter it creates is a
 * PropertyContentPresenter with an automation id bound from the item and a fixed automation name.
 * After every refresh, if a default property id is set, it queues a dispatcher job at Loaded
 * priority. That job finds the presenter whose DataContext is the IPropertyViewModelBase with that
 * PropertyId and passes it to FocusDefaultPropertyHelper.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    internal class CachedPropertiesPanelBehavior : CachedItemsPanelBehavior
    {
        /// <summary>
        /// Guid.Empty, the default, turns off default focusing.
        /// </summary>
        public static readonly DependencyProperty DefaultFocusedPropertyIdProperty = DependencyProperty.Register(
            nameof(DefaultFocusedPropertyId), typeof(Guid), typeof(CachedPropertiesPanelBehavior), new PropertyMetadata(Guid.Empty));

        public Guid DefaultFocusedPropertyId
        {
            get { return (Guid)GetValue(DefaultFocusedPropertyIdProperty); }
            set { SetValue(DefaultFocusedPropertyIdProperty, value); }
        }

        protected override ContentPresenter CreateContentPresenter()
        {
            var contentPresenter = new PropertyContentPresenter();
            if (ItemTemplate != null)
                contentPresenter.ContentTemplate = ItemTemplate;

            // OneTime reads PropAutomationId once from the presenter's DataContext. The
            // empty-string fallback covers a DataContext that lacks that path.
            var automationIdBinding = new Binding("PropAutomationId"){Mode = BindingMode.OneTime, FallbackValue = string.Empty};
            contentPresenter.SetBinding(AutomationProperties.AutomationIdProperty, automationIdBinding);
            contentPresenter.SetValue(AutomationProperties.NameProperty, "Property");

            return contentPresenter;
        }

        /// <summary>
        /// Runs after each refresh, so the default property is focused again whenever the item list
        /// changes.
        /// </summary>
        protected override void OnUpdatedPropertiesCollection()
        {
            if (DefaultFocusedPropertyId == Guid.Empty)
                return;

            // perform after all measure and arrange steps
            base.Dispatcher.InvokeAsync(() =>
            {
                // The search stops at the first presenter whose view model id matches. Presenters
                // whose DataContext is not an IPropertyViewModelBase are skipped.
                foreach (var presenter in AssociatedObject.Children.Cast<ContentPresenter>())
                {
                    var propertyViewModel = presenter.DataContext as IPropertyViewModelBase;
                    if (propertyViewModel == null || propertyViewModel.PropertyId != DefaultFocusedPropertyId)
                        continue;

                    FocusDefaultPropertyHelper.FocusDefaultProperty(presenter);
                    break;
                }
            }, DispatcherPriority.Loaded);
        }
    }
}
