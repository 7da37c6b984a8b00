using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors
{
    /// <summary>
    /// Base of the parameter grid's name cell selectors: they look up the grid a cell sits in.
    /// </summary>
    public abstract class NameTemplateSelector : DataTemplateSelector
    {
        /// <summary>The nearest visual ancestor of the given type, or null when there is none.</summary>
        protected static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && parent is not T)
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }
    }
}
