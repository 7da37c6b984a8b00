/*
 * Filters the sections of a property grid items control by the search text of the enclosing
 * PanelProperties panel. On Loaded it finds that panel up the visual tree and listens to
 * SearchChanged. Each change first makes every section visible and clears its highlights, then,
 * for non-empty text, highlights matches inside each section and collapses sections that have
 * none. OnDetaching removes both handlers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    public class PropertyGridCollabsableBehavior : Behavior<ItemsControl>
    {
        /// <summary>
        /// Set on Loaded; it stays null when the control is not inside a PanelProperties, and then
        /// no search handler is attached.
        /// </summary>
        private PanelProperties panelProperties;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            panelProperties = AssociatedObject.FindVisualParent<PanelProperties>();
            if (panelProperties != null)
            {
                panelProperties.SearchChanged += OnSearchChanged;
            }
        }

        private void OnSearchChanged(object sender, TextChangedEventArgs e)
        {
            SearchInControls(panelProperties.SearchText);
        }

        private void SearchInControls(string searchText)
        {
            // Reset pass: a null or empty search ends after this loop with every section shown and
            // unhighlighted.
            foreach (var item in AssociatedObject.Items)
            {
                var frameworkElements = new List<FrameworkElement>();
                // Each item is cast to HeaderedContentControl and to UIElement, so the items are
                // the section controls themselves rather than data objects.
                frameworkElements.AddRange((item as HeaderedContentControl)
                                          .FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable,
                                              PanelProperties.AcceptElementChildrenWhileTraversingVisualTree)
                                          .ToList());

                PanelProperties.ClearHighlighting(frameworkElements);

                ((UIElement)item).Visibility = Visibility.Visible;
            }

            if (!string.IsNullOrEmpty(searchText))
            {
                foreach (var item in AssociatedObject.Items)
                {
                    var frameworkElements = new List<FrameworkElement>();
                    frameworkElements.AddRange((item as HeaderedContentControl)
                                              .FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable,
                                                  PanelProperties.AcceptElementChildrenWhileTraversingVisualTree)
                                              .ToList());

                    // Highlighting is cleared again right before filtering, so a section is
                    // filtered from a clean state.
                    PanelProperties.ClearHighlighting(frameworkElements);

                    var result = PanelProperties.FilterWithHighlight(frameworkElements, searchText);
                    // A section with at least one match keeps the Visible state set in the reset
                    // pass.
                    if (result.Count == 0)
                        ((UIElement)item).Visibility = Visibility.Collapsed;
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Null when Loaded found no panel, in which case there is no search handler to remove.
            if (panelProperties != null)
            {
                panelProperties.SearchChanged -= OnSearchChanged;
            }
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
        }
    }
}
