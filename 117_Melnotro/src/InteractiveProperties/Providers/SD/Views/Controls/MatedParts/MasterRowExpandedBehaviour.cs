/*
 * Keeps the master-row expansion of a DevExpress TableView in step with each row's ShowDetail
 * flag. Setting the attached property on a TableView subscribes handlers to the grid. Expanding or
 * collapsing a row writes ShowDetail on that row. When the items source is replaced, each visible
 * row whose ShowDetail is set is expanded again. If a wrapper collection grew, the last row is
 * expanded as well.
 */
using System.Collections.Specialized;
using DevExpress.Xpf.Grid;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace InteractiveProperties.Providers.SD.Views.Controls.MatedParts
{
    public static class MasterRowExpandedBehaviour
    {
        /// <summary>
        /// Defaults to false. OnPropertyChanged reads neither the old nor the new value, so it
        /// wires the handlers on every value change.
        /// </summary>
        public static readonly DependencyProperty UseExpandedBehaviourProperty =
            DependencyProperty.RegisterAttached("UseExpandedBehaviour", typeof(bool), typeof(MasterRowExpandedBehaviour), new FrameworkPropertyMetadata((object) false, new PropertyChangedCallback(OnPropertyChanged)));

        public static void SetUseExpandedBehaviour(DependencyObject o, object value)
        {
            o.SetValue(UseExpandedBehaviourProperty, value);
        }

        public static string GetUseExpandedBehaviour(DependencyObject o)
        {
            // Returns the boxed value as text, or null if the stored value is null.
            return o.GetValue(UseExpandedBehaviourProperty)?.ToString();
        }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TableView view)
            {
                view.Grid.ItemsSourceChanged += (sender, args) =>
                {
                    // Re-expansion runs only when the new source raises collection-change
                    // notifications.
                    if (!(view.Grid.ItemsSource is INotifyCollectionChanged))
                    {
                        return;
                    }

                    bool collectionIncreased = false;
                    // Only this wrapper collection type is compared. For example, old count 3 and
                    // new count 4 marks the last visible row for expansion even if its ShowDetail
                    // is false.
                    if (args.NewItemsSource is ViewModelWrapperCollection<SdConnectionNetGroupWrapper> newItemsSource)
                    {
                        if (args.OldItemsSource is ViewModelWrapperCollection<SdConnectionNetGroupWrapper> oldItemsSource && newItemsSource.Count > oldItemsSource.Count)
                        {
                            // most likely there was a row added, the last row will be marked by .ShowDetail, so we take into account that case
                            collectionIncreased = true;
                        }
                    }

                    // The visible row count is read once before the loop and also serves as the
                    // index of the last row.
                    for (int index = 0, count = view.Grid.VisibleRowCount; index < count; index++)
                    {
                        // Each row object must implement IHierarchySource, or the cast throws.
                        if (((IHierarchySource)view.Grid.GetRow(index)).ShowDetail
                            || (collectionIncreased && index == count - 1 /*this cond should be the last in conjunction*/))
                        {
                            // Rows that are already expanded are left alone.
                            if (!view.Grid.IsMasterRowExpanded(index))
                            {
                                view.Grid.ExpandMasterRow(index);
                            }
                        }
                    }
                };
                // These two handlers store the user's expand and collapse actions on the row,
                // which is what lets the items-source handler restore them later.
                view.Grid.MasterRowExpanded += OnMasterRowExpanded;
                view.Grid.MasterRowCollapsed += OnMasterRowCollapsed;
            }
        }

        /// <summary>
        /// Each row object must implement IHierarchySource, or the cast throws.
        /// </summary>
        private static void OnMasterRowCollapsed(object sender, RowEventArgs e)
        {
            // we use .ShowDetail to know if component's parameters were extended
            ((IHierarchySource) e.Row).ShowDetail = false;
        }

        /// <summary>
        /// The true value written here is what the items-source handler checks when it re-expands
        /// rows.
        /// </summary>
        private static void OnMasterRowExpanded(object sender, RowEventArgs e)
        {
            // we use .ShowDetail to know if component's parameters were extended
            ((IHierarchySource) e.Row).ShowDetail = true;
        }
    }
}
