/*
 * Finds the element inside a property view that should get keyboard focus. It does a depth-first,
 * preorder walk of the visual tree using an explicit stack. The first visible element with the
 * attached DefaultFocusControlFlag set wins. Otherwise the first visible Control that is both
 * Focusable and IsTabStop in tree order is used.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    public static class FocusDefaultPropertyHelper
    {
        public static readonly DependencyProperty DefaultFocusControlFlagProperty =
            DependencyProperty.RegisterAttached("DefaultFocusControlFlag", typeof(bool), typeof(FocusDefaultPropertyHelper),
                new PropertyMetadata(false));

        public static bool GetDefaultFocusControlFlag(DependencyObject target)
        {
            return (bool)target.GetValue(DefaultFocusControlFlagProperty);
        }

        public static void SetDefaultFocusControlFlag(DependencyObject target, bool value)
        {
            target.SetValue(DefaultFocusControlFlagProperty, value);
        }

        /// <summary>
        /// When no candidate is found, keyboard focus is left where it was.
        /// </summary>
        public static void FocusDefaultProperty(ContentPresenter propertyView)
        {
            var defaultFocusElement = SearchDefaultFocusElement(propertyView);
            if (defaultFocusElement != null)
                Keyboard.Focus(defaultFocusElement);
        }

        private static IInputElement SearchDefaultFocusElement(DependencyObject root)
        {
            IInputElement focusableControl = null;
            var stack = new Stack<DependencyObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var current = stack.Pop();

                // Nodes that are not UIElements, or are Hidden or Collapsed, are skipped together
                // with their whole subtree, because their children are never pushed.
                if (current is not UIElement currentElement || currentElement.Visibility != Visibility.Visible)
                    continue;

                if (GetDefaultFocusControlFlag(currentElement))
                    return currentElement;

                // Once a fallback control has been recorded, the walk continues only to look for a
                // flagged element deeper or later in the tree.
                if (focusableControl == null)
                {
                    if (currentElement is Control controlElement && controlElement.Focusable && controlElement.IsTabStop)
                        focusableControl = controlElement;
                }

                var childrenCount = VisualTreeHelper.GetChildrenCount(current);
                // Children are pushed in reverse order so that child 0 is popped first. For
                // children A, B and C, the pushes are C, B, A, and A is visited next, which keeps
                // the walk in preorder.
                for (var i = childrenCount - 1; i >= 0; i--)
                    stack.Push(VisualTreeHelper.GetChild(current, i));
            }

            return focusableControl;
        }
    }
}
