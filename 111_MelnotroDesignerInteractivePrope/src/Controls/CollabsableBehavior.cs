/*
 * Shows or hides the element this behavior is attached to whenever the search text of an enclosing
 * PanelProperties panel changes. On attach it looks up the PanelProperties ancestor once and
 * subscribes to its SearchChanged event; on detach it unsubscribes from that same instance. Each
 * search gathers the element's searchable descendants, clears their old highlighting, filters and
 * highlights them against the text, and collapses the element when nothing matches.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    public class CollabsableBehavior : Behavior<FrameworkElement>
    {
        private PanelProperties panelProperties;

        protected override void OnAttached()
        {
            base.OnAttached();
            // The ancestor is looked up only here. If the element is not yet in a PanelProperties
            // visual tree when attached, the field stays null and searches are never handled.
            panelProperties = AssociatedObject.FindVisualParent<PanelProperties>();
            if (panelProperties != null)
            {
                panelProperties.SearchChanged += OnSearchChanged;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (panelProperties != null)
            {
                panelProperties.SearchChanged -= OnSearchChanged;
            }
        }

        private void OnSearchChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            var children = AssociatedObject.FindVisualChildren<FrameworkElement>(PanelProperties.ElementSearchable, PanelProperties.AcceptElementChildrenWhileTraversingVisualTree).ToList();
            var searchText = panelProperties.SearchText;
            AssociatedObject.Visibility = Visibility.Visible;

            PanelProperties.ClearHighlighting(children);

            var searchResults = PanelProperties.FilterWithHighlight(children, searchText);
            AssociatedObject.Visibility = searchResults.Any()
                ? Visibility.Visible
                : Visibility.Collapsed;

            // A match also makes any LogicalGroup and Expander ancestors visible; this behavior
            // never collapses them.
            if (AssociatedObject.Visibility == Visibility.Visible)
            {
                LogicalGroup group = AssociatedObject.FindVisualParent<LogicalGroup>();
                if (group != null)
                {
                    group.Visibility = Visibility.Visible;
                }

                Melnotro.Controls.Wpf.Expander expander = AssociatedObject.FindVisualParent<Melnotro.Controls.Wpf.Expander>();
                if (expander != null)
                {
                    expander.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
