// Stand-in for VaultExplorer.Common.Wpf.Converters.VaultConverterBase: the base of the vault explorer's value converters.
using System;
using System.Globalization;
using System.Windows.Data;

namespace VaultExplorer.Common.Wpf.Converters
{
    public abstract class VaultConverterBase : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
