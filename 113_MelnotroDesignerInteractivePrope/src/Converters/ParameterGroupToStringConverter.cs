/*
 * Turns a ParameterGroup value into its display label for one-way binding. The labels are fixed
 * English text that differs from the enum names in places, such as "Version Control", "PCB" and
 * "FAB".
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.BoardParameters;
using System;
using System.Globalization;
using System.Windows.Data;

public class ParameterGroupToStringConverter : IValueConverter
{
    /// <summary>
    /// Returned for group values not listed below and for input that is not a ParameterGroup,
    /// including null.
    /// </summary>
    private const string defaultString = "ParameterGroup";

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is ParameterGroup)
        {
            var type = (ParameterGroup)value;
            // The labels are written into the code, so a new group value shows the fallback text
            // until a case is added for it.
            switch (type)
            {
                case ParameterGroup.System:
                    return "System";
                case ParameterGroup.VersionControl:
                    return "Version Control";
                case ParameterGroup.Board:
                    return "Board";
                case ParameterGroup.Components:
                    return "Components";
                case ParameterGroup.Pcb:
                    return "PCB";
                case ParameterGroup.Primitives:
                    return "Primitives";
                case ParameterGroup.Fab:
                    return "FAB";
                case ParameterGroup.Project:
                    return "Project";
                default:
                    return defaultString;
            }
        }

        return defaultString;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
