/*
 * Applies the bound SearchString to the attached Grid through Grid.Search and remembers the last
 * string for which Search returned true. When a new non-empty string returns false, that
 * remembered string is applied again, so the grid keeps its previous search result. Clearing the
 * text resets both the memory and the grid search to empty.
 */
using System.Windows;
using Melnotro.Controls.Wpf;
using DevExpress.Xpf.Grid;
using Interactivity = System.Windows.Interactivity;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.Behaviors
{
    internal class GridControlSearchBehavior : Interactivity.Behavior<Grid>
    {
        public static readonly DependencyProperty SearchStringProperty =
            DependencyProperty.Register(
                nameof(SearchString),
                typeof(string),
                typeof(GridControlSearchBehavior),
                new PropertyMetadata(string.Empty, OnSearchStringChanged));

        /// <summary>
        /// Last string for which Grid.Search returned true; starts as null and is set to empty when
        /// the search text is cleared.
        /// </summary>
        protected string searchString;

        public Grid Grid => AssociatedObject;

        public string SearchString
        {
            get => (string)GetValue(SearchStringProperty);
            set => SetValue(SearchStringProperty, value);
        }

        private static void OnSearchStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Going from null to empty or back counts as no change, so the grid is not searched
            // again.
            if (string.IsNullOrEmpty(e.NewValue as string) && string.IsNullOrEmpty(e.OldValue as string))
            {
                return;
            }

            // A change that arrives before the behavior is attached is dropped, not applied later.
            if (d is not GridControlSearchBehavior behavior || behavior.Grid == null)
            {
                return;
            }

            var searchString = e.NewValue as string;
            if (string.IsNullOrEmpty(searchString))
            {
                behavior.searchString = string.Empty;
                behavior.Grid.Search(string.Empty);
            }
            else
            {
                // EndSelection sits in finally so it still runs if Search throws.
                behavior.Grid.BeginSelection();
                try
                {
                    if (behavior.Grid.Search(searchString))
                    {
                        behavior.searchString = searchString;
                    }
                    else
                    {
                        // Example: after "R1" returned true, a search for "R1x" that returns false
                        // applies "R1" again, while SearchString itself keeps "R1x".
                        behavior.Grid.Search(behavior.searchString);
                    }
                }
                finally
                {
                    behavior.Grid.EndSelection();
                }
            }
        }
    }
}
