/*
 * Binds the HighlightTextProperty of every Melnotro.Controls.Wpf.TextBlock in an element's visual
 * tree to the BindingPath on that element's DataContext. The bindings are applied when the element
 * loads or its DataContext changes, and cleared when it unloads. Applying and clearing both walk
 * the tree through the same enumerator. That enumerator yields nothing when BindingPath is null or
 * empty, so without a path no binding is set or cleared.
 */
using System.Collections.Generic;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Behaviors
{
    /// <summary>
    /// The behavior extends the functionality of a framework element, by allowing to set the binding to all internal textblocks
    /// presented by the type Melnotro.Controls.Wpf.TextBlock.
    /// This can be helpful when search or compare functionality is needed to display highlighted values
    /// </summary>
    internal class HighlightContentTextBlocksBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Defaults to null and has no change callback, so setting BindingPath later only takes
        /// effect at the next Loaded or DataContextChanged.
        /// </summary>
        public static readonly DependencyProperty BindingPathProperty =
            DependencyProperty.Register(nameof(BindingPath), typeof(string), typeof(HighlightContentTextBlocksBehavior),
                new PropertyMetadata(null));

        public string BindingPath
        {
            get => (string)GetValue(BindingPathProperty);
            set => SetValue(BindingPathProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Every DataContext change rebinds, because the binding Source captures the
            // DataContext value at bind time.
            AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            ApplyBindings();
        }

        private void AssociatedObject_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ApplyBindings();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            ClearBindings();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Removes exactly the three handlers added in OnAttached, so the element stops calling
            // into the detached behavior.
            AssociatedObject.DataContextChanged -= AssociatedObject_DataContextChanged;
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        private void ApplyBindings()
        {
            foreach (var textblock in EnumerateConTextBlocks())
            {
                // Drops the binding to the previous DataContext before a binding to the current
                // one is made.
                BindingOperations.ClearBinding(textblock, HighlightTextBlock.HighlightTextProperty);
                // An explicit Source makes the path resolve against this element's DataContext
                // rather than each text block's own; OneWay never writes highlight text back to
                // the source.
                var binding = new Binding(BindingPath) { Source = AssociatedObject.DataContext, Mode = BindingMode.OneWay };
                BindingOperations.SetBinding(textblock, HighlightTextBlock.HighlightTextProperty, binding);

            }
        }

        private void ClearBindings()
        {
            foreach (var textblock in EnumerateConTextBlocks())
            {
                BindingOperations.ClearBinding(textblock, HighlightTextBlock.HighlightTextProperty);
            }

        }


        /// <summary>
        /// Helper method that looks through the visual tree for TextBlock of type Melnotro.Controls.Wpf.TextBlock
        /// </summary>
        private IEnumerable<Melnotro.Controls.Wpf.TextBlock> EnumerateConTextBlocks()
        {
            // An empty path ends the walk at once, so ApplyBindings and ClearBindings then do
            // nothing.
            var bindingPath = BindingPath;

            if (string.IsNullOrEmpty(bindingPath))
            {
                yield break;
            }

            // The root itself is checked too, so the associated element is bound if it is such a
            // TextBlock.
            DependencyObject root = AssociatedObject;
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(root);

            // Breadth-first and lazy: children are queued only as the caller's foreach pulls
            // further items.
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                {
                    if (current is Melnotro.Controls.Wpf.TextBlock textBlock)
                    {
                        if (textBlock is not null)
                        {
                            yield return textBlock;
                        }
                    }
                    var childCount = VisualTreeHelper.GetChildrenCount(current);
                    for (int i = 0; i < childCount; i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(current, i));
                    }
                }

            }
        }
    }
}
