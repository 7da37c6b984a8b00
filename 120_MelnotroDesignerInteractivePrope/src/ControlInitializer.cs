/*
 * Applies named property settings to a WPF element. Each name is looked up as a dependency
 * property on the element's runtime type and given its plain value. It is then bound when a
 * binding is supplied, and the binding replaces that value as the effective source. Names with no
 * matching dependency property are skipped silently, and a null list does nothing.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class ControlInitializer
    {
        public static void Initialize(FrameworkElement control, IList<ControlProperty> properties)
        {
            if (properties != null)
            foreach (var propery in properties)
            {
                var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromName(propery.Name, control.GetType(), control.GetType());
                if (dependencyPropertyDescriptor != null)
                {
                    var dependencyProperty = dependencyPropertyDescriptor.DependencyProperty;
                    control.SetValue(dependencyProperty, propery.Value);
                    if (propery.Binding != null)
                    {
                        control.SetBinding(dependencyProperty, propery.Binding.GetBinding());
                    }            
                }
            }
        }
    }
}
