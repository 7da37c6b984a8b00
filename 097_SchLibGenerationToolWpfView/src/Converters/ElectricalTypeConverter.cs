/*
 * One-way WPF value converter that turns a TPinElectrical value into its localized display name
 * from the project resources. Conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using DXP;
using EDP;
using SchLibGenerationTool.Properties;

namespace SchLibGenerationTool.WpfView.Converters
{
    class ElectricalTypeConverter : IValueConverter
    {
        /// <summary>
        /// Maps each listed pin electrical type to a resource string. A value missing from this
        /// table makes the indexer in Convert throw KeyNotFoundException.
        /// </summary>
        static Dictionary<TPinElectrical, string> displayNames = new Dictionary<TPinElectrical, string>
        {
            {TPinElectrical.eElectricHiZ, Resources.TPinElectrical_eElectricHiZ},
            {TPinElectrical.eElectricInput, Resources.TPinElectrical_eElectricInput},
            {TPinElectrical.eElectricIO, Resources.TPinElectrical_eElectricIO},
            {TPinElectrical.eElectricOpenCollector, Resources.TPinElectrical_eElectricOpenCollector},
            {TPinElectrical.eElectricOpenEmitter, Resources.TPinElectrical_eElectricOpenEmitter},
            {TPinElectrical.eElectricOutput, Resources.TPinElectrical_eElectricOutput},
            {TPinElectrical.eElectricPassive, Resources.TPinElectrical_eElectricPassive},
            {TPinElectrical.eElectricPower, Resources.TPinElectrical_eElectricPower},
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws when value is null or is not a TPinElectrical.
            var layoutStyle = (TPinElectrical) value;
            return displayNames[layoutStyle];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
