/*
 * Maps an integer shape code to a symbol resource from PcbPropertyResourceProvider's resource
 * dictionary, for display only. Each listed code selects one resource key, and several codes share
 * a key.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

using System;
using System.Globalization;
using System.Windows.Data;

public class LayerShapeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The value must be a boxed int; null or a value of another type makes the unboxing throw.
        var result = (int)value;
        switch (result)
        {
            case 1:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRound"];

            case 2:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRectangel"];

            case 3:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolOctagonal"];

            case 9:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRoundedRectangel"];

            case 10:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolCustomShape"];

            case 104:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolChamferedRectangle"];

            // Codes 300, 301 and 302 reuse the resources of codes 1, 2 and 9.
            case 300:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRound"];

            case 301:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRectangel"];

            case 302:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRoundedRectangel"];

            case 105:
                return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolDonut"];

            // Codes not listed give null instead of an exception.
            default:
                return null;
        }
    }

    /// <summary>
    /// Display only: any attempt to write back throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
