/*
 * Templated control that shows its ItemsSource through an ItemsControl template part and takes
 * part in panel search through ISearchable. OnApplyTemplate stores the PART_ItemsControl instance,
 * which GetGridItems then uses to map each source item to its generated container. Search first
 * resets every container to visible with highlights cleared. Then, for non-empty text, it
 * collapses each container whose searchable descendants have no match, and finally collapses the
 * whole grid when no container is left visible.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    [TemplatePart(Name = PartItemsControl, Type = typeof(ItemsControl))]
    public class LayerPropertyGrid : UserControl, ISearchable
    {
        #region Constants

        public const string PartItemsControl = "PART_ItemsControl";

        #endregion

        #region Static Fields and Constants

        public static readonly DependencyProperty ItemsSourceProperty;

        #endregion

        #region Constructors

        static LayerPropertyGrid()
        {
            ItemsSourceProperty = DependencyProperty.Register(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(LayerPropertyGrid),
                new PropertyMetadata((PropertyChangedCallback)null));

            // Points the default style key at this type, so the control takes its look from a
            // style keyed by LayerPropertyGrid in the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayerPropertyGrid), new FrameworkPropertyMetadata(typeof(LayerPropertyGrid)));
        }

        #endregion

        #region Fields

        private ItemsControl itemsControl;

        #endregion

        #region Properties

        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            itemsControl = GetTemplateChild(PartItemsControl) as ItemsControl;
        }

        /// <summary>
        /// Needs the template applied with a PART_ItemsControl that is an ItemsControl, and a
        /// non-null ItemsSource, because GetGridItems reads both without checks. Returns true on
        /// every call.
        /// </summary>
        public bool Search(string searchText)
        {
            var items = GetGridItems();
            Visibility = Visibility.Visible;

            // Control visibility of displayed entities
            foreach (var gridItem in items)
            {
                var children = new List<FrameworkElement>();
                children.AddRange(gridItem.FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable, PanelProperties.AcceptElementChildrenWhileTraversingVisualTree).ToList());
                PanelProperties.ClearHighlighting(children);
                gridItem.Visibility = Visibility.Visible;
                UpdateLayout();
            }

            // Empty or null text stops after the reset, which leaves every container visible.
            if (!string.IsNullOrEmpty(searchText))
            {
                // Control visibility of properties inside each entity
                foreach (var gridItem in items)
                {
                    var children = new List<FrameworkElement>();
                    children.AddRange(gridItem.FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable, PanelProperties.AcceptElementChildrenWhileTraversingVisualTree).ToList());
                    PanelProperties.ClearHighlighting(children);
                    var searchResults = PanelProperties.FilterWithHighlight(children, searchText);

                    if (searchResults.Count == 0)
                    {
                        gridItem.Visibility = Visibility.Collapsed;
                    }
                }
            }

            // If no item will be displayed, hide this sub-grid.
            if (items.All(x => x.Visibility == Visibility.Collapsed))
            {
                // With no generated containers at all, All is true for the empty list, so an empty
                // grid is collapsed too.
                Visibility = Visibility.Collapsed;
                UpdateLayout();
            }

            return true;
        }

        private IEnumerable<FrameworkElement> GetGridItems()
        {
            var items = new List<FrameworkElement>();
            foreach (object item in ItemsSource)
            {
                // ContainerFromItem returns null for an item that has no generated container, so
                // such items are left out and are never searched or hidden.
                if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is FrameworkElement container)
                {
                    items.Add(container);
                }
            }

            return items;
        }

        public bool CanHighlightSearchResults => true;

        #endregion
    }
}
