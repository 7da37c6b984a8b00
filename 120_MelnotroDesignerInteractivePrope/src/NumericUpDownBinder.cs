/*
 * Binds a NumericUpDown's decimal Value to the property, adding an int-to-decimal converter when
 * the property currently holds an int.
 */
using Melnotro.Controls.Wpf;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class NumericUpDownBinder : EditorBinder
    {
        private readonly NumericUpDown numericUpDown;

        public NumericUpDownBinder(NumericUpDown numericUpDown)
            : base(numericUpDown)
        {
            this.numericUpDown = numericUpDown;
        }

        public override void Reload(object propertyValue)
        {
            // Convert.ToDecimal turns null into 0 and throws for values that do not convert, such
            // as non-numeric strings.
            numericUpDown.Value = Convert.ToDecimal(propertyValue);
            base.Reload(propertyValue);
        }

        protected override DependencyProperty GetPropertyForBinding()
        {
            return NumericUpDown.ValueProperty;
        }

        protected override IValueConverter GetValueConverter()
        {
            // The converter is chosen from the value's runtime type once, when the binding is
            // created, not for each later value.
            if (ContentBinder.Value is int)
            {
                return new IntToDecimalConverter();
            }

            return base.GetValueConverter();
        }

        private class IntToDecimalConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return System.Convert.ToDecimal(value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Convert.ToInt32 rounds to the nearest even integer, so 2.5 becomes 2 and 3.5
                // becomes 4; decimals beyond the int range throw OverflowException.
                return System.Convert.ToInt32(value);
            }
        }
    }
}
