/*
 * Shows health state for a list of component issues. Whenever the ComponentIssues list is
 * replaced, or a list that raises collection-change notifications changes its contents, the
 * control passes the current list to its own ComponentHealthIndicatorData through Update. The
 * change callback moves the collection subscription from the old list to the new one, so only the
 * list now assigned drives updates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Edp.UI.Controls.ComponentHealth;

namespace Melnotro.Edp.UI.Controls
{
    public class ComponentHealthIndicator : Control
    {
        public static readonly DependencyProperty ComponentIssuesProperty
            = DependencyProperty.Register("ComponentIssues", typeof(IList<ComponentIssuesInfo>),
                typeof(ComponentHealthIndicator),
                new PropertyMetadata(default(IList<ComponentIssuesInfo>), ComponentIssuesChanged));


        /// <summary>
        /// The default data object in the property metadata would be shared by every indicator, so
        /// each indicator sets its own in its constructor.
        /// </summary>
        internal static readonly DependencyProperty ComponentHealthDataProperty
            = DependencyProperty.Register("ComponentHealthData",
            typeof(ComponentHealthIndicatorData),
            typeof(ComponentHealthIndicator),
            new PropertyMetadata(new ComponentHealthIndicatorData()));

        public ComponentHealthIndicator()
        {
            ComponentHealthData = new ComponentHealthIndicatorData();
        }

        public IList<ComponentIssuesInfo> ComponentIssues
        {
            get => (IList<ComponentIssuesInfo>)GetValue(ComponentIssuesProperty);
            set => SetValue(ComponentIssuesProperty, value);
        }

        internal ComponentHealthIndicatorData ComponentHealthData
        {
            get => (ComponentHealthIndicatorData)GetValue(ComponentHealthDataProperty);
            set => SetValue(ComponentHealthDataProperty, value);
        }

        private static void ComponentIssuesChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is ComponentHealthIndicator indicator)
            {
                // Built from the method group. Removing it from the old list works because
                // delegates compare equal when both target and method match, so this indicator's
                // earlier subscription is found.
                NotifyCollectionChangedEventHandler onCollectionChanged = indicator.OnCollectionChanged;

                if (e.OldValue != null)
                {
                    if (e.OldValue is INotifyCollectionChanged)
                    {
                        ((INotifyCollectionChanged)e.OldValue).CollectionChanged -= onCollectionChanged;
                    }
                }

                if (e.NewValue != null)
                {
                    if (e.NewValue is INotifyCollectionChanged value)
                    {
                        value.CollectionChanged += onCollectionChanged;
                    }
                }

                // Runs on every replacement, even for a null list or one without change
                // notifications, so the data is refreshed although no subscription is made.
                indicator.UpdateState();
            }
        }

        private void OnCollectionChanged(object o, NotifyCollectionChangedEventArgs args) => UpdateState();

        /// <summary>
        /// The null-conditional skips the update when the data object has been cleared.
        /// ComponentIssues may be null here and is passed on as it is.
        /// </summary>
        private void UpdateState() => ComponentHealthData?.Update(ComponentIssues);
    }
}
