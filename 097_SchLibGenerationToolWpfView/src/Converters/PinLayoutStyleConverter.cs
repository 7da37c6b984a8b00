/*
 * One-way converter for PinLayoutStyles values. It yields a localized name, or an icon resource
 * from the assembly's Generic.xaml theme dictionary when the converter parameter is the string
 * "Icon". The two lookup tables share the same keys, and the resource dictionary is loaded once
 * and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using SchLibGenerationTool.Model;
using SchLibGenerationTool.Properties;

namespace SchLibGenerationTool.WpfView.Converters
{
    class PinLayoutStyleConverter : IValueConverter
    {
        static Dictionary<PinLayoutStyles, string> displayNames = new Dictionary<PinLayoutStyles, string>
        {
            {PinLayoutStyles.Connector, Resources.PinLayoutStyles_Connector},
            {PinLayoutStyles.ConnectorZigZag, Resources.PinLayoutStyles_ConnectorZigZag},
            {PinLayoutStyles.DualInLine, Resources.PinLayoutStyles_DualInLine},
            {PinLayoutStyles.Manual, Resources.PinLayoutStyles_Manual},
            {PinLayoutStyles.QuadSide, Resources.PinLayoutStyles_QuadSide},
            {PinLayoutStyles.SingleInLine, Resources.PinLayoutStyles_SingleInLine},
        };

        /// <summary>
        /// These are keys into the icons dictionary, so each name is expected to exist as a
        /// resource key in Generic.xaml.
        /// </summary>
        static Dictionary<PinLayoutStyles, string> iconNames = new Dictionary<PinLayoutStyles, string>
        {
            {PinLayoutStyles.Connector, "ConnectorIcon"},
            {PinLayoutStyles.ConnectorZigZag, "ConnectorZigZagIcon"},
            {PinLayoutStyles.DualInLine, "DualInLineIcon"},
            {PinLayoutStyles.Manual, "ManualIcon"},
            {PinLayoutStyles.QuadSide, "QuadSideIcon"},
            {PinLayoutStyles.SingleInLine, "SingleInLineIcon"},
        };

        /// <summary>
        /// A relative component URI into this assembly's resources. The dictionary is static state,
        /// created once together with the type.
        /// </summary>
        static ResourceDictionary icons = new ResourceDictionary { Source = new Uri("/SchLibGenerationTool;component/WpfView/Themes/Generic.xaml", UriKind.Relative) };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var layoutStyle = (PinLayoutStyles) value;
            // The as-cast makes any non-string parameter, including null, fall through to the
            // display name.
            if (parameter as string == "Icon")
            {
                return icons[iconNames[layoutStyle]];
            }
            return displayNames[layoutStyle];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
