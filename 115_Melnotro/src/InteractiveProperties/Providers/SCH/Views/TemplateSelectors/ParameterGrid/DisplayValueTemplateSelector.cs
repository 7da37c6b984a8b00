/*
 * Chooses the display template for a parameter's value cell from a resource key made of a prefix
 * plus "ParameterValueDisplayTemplate". Harness-wire colour parameters get their own prefixes,
 * overridden values get "Overriden", and other values combine "Locked" and "Undefined".
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors.ParameterGrid
{
    public class DisplayValueTemplateSelector : DataTemplateSelector
    {
        const string DefaultTemplateName = "ParameterValueDisplayTemplate";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var param = item as ISchParameter; 
            var element = container as FrameworkElement; 
            if (param == null || element == null)
                return base.SelectTemplate(item, container);

            var templateNamePath = new StringBuilder();

            // The branches are checked in order, so a harness-wire colour name wins over the
            // override flag; names match case-insensitively, e.g. "border" on a harness wire gives
            // "BorderColorParameterValueDisplayTemplate".
            if (param.Container is ISch_HarnessWire wire && string.Equals(param.Name, "Color", StringComparison.OrdinalIgnoreCase))
                templateNamePath.Append("Color");
            else if (param.Container is ISch_HarnessWire && string.Equals(param.Name, "Secondary Color", StringComparison.OrdinalIgnoreCase))
                templateNamePath.Append("SecondaryColor");
            else if (param.Container is ISch_HarnessWire && string.Equals(param.Name, "Tertiary Color", StringComparison.OrdinalIgnoreCase))
                templateNamePath.Append("TertiaryColor");
            else if (param.Container is ISch_HarnessWire && string.Equals(param.Name, "Border", StringComparison.OrdinalIgnoreCase))
                templateNamePath.Append("BorderColor");
            else if (param.IsOverriden)
                templateNamePath.Append("Overriden");
            else
            {
                // Only reached for values that are not overridden; both flags can apply, e.g.
                // locked and undefined gives "LockedUndefinedParameterValueDisplayTemplate", and
                // neither gives the bare default key.
                if (param.Locked)
                    templateNamePath.Append("Locked");
                if (!param.IsDefinedValue)
                    templateNamePath.Append("Undefined");
            }

            templateNamePath.Append(DefaultTemplateName);
            return element.TryFindResource(templateNamePath.ToString()) as DataTemplate;
        }
    }

}
