/*
 * WPF converters for the pad and via stack views. One puts the binding parameter in front of a
 * value. One maps a ShapeId, which pairs an enum type with a value of that type, to a symbol
 * resource from the PCB property resource dictionary. The last works out a cell width from the
 * expansion mode. All three work one way only, and ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PadViaStack
{
    internal class PrefixConverter : IValueConverter
    {
        /// <summary>
        /// Interpolation puts the parameter first, so parameter "L" and value 3 give "L3". A null
        /// parameter or value becomes an empty string, so a null value with parameter "L" gives
        /// "L".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return $"{parameter}{value}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal class PadLayerShapeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // A non-null value that is not a ShapeId throws InvalidCastException here. A null
            // value has already returned null above.
            var shapeId = (ShapeId) value;

            // IdType decides which enum Id is cast to, because the same numeric Id means different
            // shapes in each enum. Hole modes reuse pad symbols: a round hole shows the round
            // symbol, a square hole the rectangle, and a slot the rounded rectangle.
            if (shapeId.IdType == typeof(RT_PCB.TShape))
            {
                var id = (RT_PCB.TShape) shapeId.Id;
                switch (id)
                {
                    case RT_PCB.TShape.eRound:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRound"];
                    case RT_PCB.TShape.eRectangular:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRectangel"];
                    case RT_PCB.TShape.eOctagonal:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolOctagonal"];
                    case RT_PCB.TShape.eRound_RectRounded:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRoundedRectangel"];
                    case RT_PCB.TShape.eRound_Polygon:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolCustomShape"];
                }
            }
            else if (shapeId.IdType == typeof(RT_PCB.TShapeSubKind))
            {
                var id = (RT_PCB.TShapeSubKind) shapeId.Id;
                switch (id)
                {
                    case RT_PCB.TShapeSubKind.eRound_RectangularChamfered:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolChamferedRectangle"];
                    case RT_PCB.TShapeSubKind.eRoundDonut:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolDonut"];
                }
            }
            else if (shapeId.IdType == typeof(RT_PCB.TExtendedHoleType))
            {
                var id = (RT_PCB.TExtendedHoleType) shapeId.Id;
                switch (id)
                {
                    case RT_PCB.TExtendedHoleType.eRoundedHoleMode:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRound"];
                    case RT_PCB.TExtendedHoleType.eSquareHoleMode:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRectangel"];
                    case RT_PCB.TExtendedHoleType.eSlotHoleMode:
                        return PcbPropertyResourceProvider.ResourceDictionary["ShapeLayerSymbolRoundedRectangel"];
                }
            }
            // An unknown IdType, or an enum value with no case above, falls through to null, so no
            // symbol is shown.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    internal class IsExpansionModeCellWidthMultiBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The values must come in this order: a bool, then two doubles. With true, 40 and 25
            // the result is 65. With false it is 40. Fewer than three values throws
            // IndexOutOfRangeException. A value of the wrong type returns UnsetValue, so the
            // binding uses its fallback value.
            if (values[0] is bool isExpansionMode &&
                values[1] is double maximumWidth &&
                values[2] is double originalWidth)
                return isExpansionMode ? maximumWidth + originalWidth : maximumWidth;

            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
