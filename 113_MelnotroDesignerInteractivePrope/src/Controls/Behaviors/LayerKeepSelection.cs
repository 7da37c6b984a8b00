/*
 * Keeps a ListBox of layer wrappers from ending with nothing selected. When a selection change
 * only removes an item, it selects the layer with the same LayerId as the removed one, or the
 * first layer if none matches, and marks the event handled.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts.Extensions;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.Behaviors
{
    internal class LayerKeepSelection : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A normal switch between items adds one and removes one; only a change that removes
            // without adding empties the selection.
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count == 0)
            {
                if (e.RemovedItems[0] is IPcbLayerWrapper previousSelection)
                {
                    if (AssociatedObject.ItemsSource is not null)
                    {
                        var layers = AssociatedObject.ItemsSource.OfType<IPcbLayerWrapper>().ToArray();

                        if (layers.Any())
                        {
                            // Matching by LayerId keeps the same layer selected when the list now
                            // holds different wrapper objects. Example: removed LayerId 3 found at
                            // index 5 gives SelectedIndex 5; no match gives 0.
                            var newSelection = layers.FirstOrDefault(it => it.LayerId == previousSelection.LayerId);

                            AssociatedObject.SelectedIndex = newSelection != null ? layers.FindIndex(it => Equals(it, newSelection)) : 0;

                            e.Handled = true;
                        }
                    }
                }
            }
        }
    }
}
