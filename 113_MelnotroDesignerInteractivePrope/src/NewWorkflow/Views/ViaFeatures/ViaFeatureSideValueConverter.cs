/*
 * Converts via feature sides to and from localized resource strings for binding, with null or
 * empty input passing through as null in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.ViaFeatures;

internal class ViaFeatureSideValueConverter : IValueConverter
{
    /// <summary>
    /// Maps each defined side to its localized label; empty text becomes null, so an unset binding
    /// shows nothing.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null || string.IsNullOrEmpty(value.ToString()))
        {
            return null;
        }

        switch ((TViaStructureFeatureSide)value)
        {
            case TViaStructureFeatureSide.TopSide:
                return Resources.ViaFeature_Top;
            case TViaStructureFeatureSide.BottomSide:
                return Resources.ViaFeature_Bottom;
            case TViaStructureFeatureSide.BothSides:
                return Resources.ViaFeature_Both;
            default:
                // Any enum value outside the three known sides fails loudly here.
                throw new ArgumentOutOfRangeException(nameof(value));
        }
    }

    /// <summary>
    /// Matches the text against the top and bottom labels using ordinal comparison.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null || string.IsNullOrEmpty(value.ToString()))
        {
            return null;
        }

        string side = value.ToString();

        if (string.Equals(side, Resources.ViaFeature_Top))
        {
            return TViaStructureFeatureSide.TopSide;
        }
        if (string.Equals(side, Resources.ViaFeature_Bottom))
        {
            return TViaStructureFeatureSide.BottomSide;
        }
        // Any other non-empty text, including the both-sides label, becomes BothSides.
        return TViaStructureFeatureSide.BothSides;
    }
}
