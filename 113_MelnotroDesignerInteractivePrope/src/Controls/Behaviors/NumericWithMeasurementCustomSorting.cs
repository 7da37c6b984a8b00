/*
 * Gives a grid column that holds numbers with measurement units a numeric sort order. For every
 * column two nulls compare equal and a null sorts before a value. For the column whose header
 * caption equals HeaderCaption, both values are parsed through Converter.ParseValueFromString and
 * compared as doubles. If either value fails to parse, or the column is a different one, the event
 * is left unhandled and the grid keeps its default ordering.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Interactivity;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using DevExpress.Xpf.Grid;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.Behaviors
{
    public class NumericWithMeasurementCustomSorting : Behavior<GridControl>
    {
        public static readonly DependencyProperty HeaderCaptionProperty =
            DependencyProperty.Register(nameof(HeaderCaption), typeof(string), typeof(NumericWithMeasurementCustomSorting));

        public string HeaderCaption
        {
            get => (string)GetValue(HeaderCaptionProperty);
            set => SetValue(HeaderCaptionProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.CustomColumnSort += OnCustomColumnSort;
        }

        private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {

            // These null rules run before the caption check, so they apply to every column of the
            // grid.
            if (e.Value1 == null && e.Value2 == null)
            {
                e.Result = 0;
                e.Handled = true;
                return;
            }
            if (e.Value1 == null && e.Value2 != null)
            {
                e.Result = -1;
                e.Handled = true;
                return;
            }
            if (e.Value1 != null && e.Value2 == null)
            {
                e.Result = 1;
                e.Handled = true;
                return;
            }
            // The second value is parsed only when the first succeeded; a failure returns without
            // setting Handled.
            if (!TryParseValue(e.Value1?.ToString(), out var value1) || !TryParseValue(e.Value2?.ToString(), out var value2))
            {
                return;
            }

            // Plain string equality on the caption, so case or spacing differences select no
            // column.
            if (e.Column.HeaderCaption?.ToString() == HeaderCaption)
            {
                if (value1 > value2)
                {
                    e.Result = 1;
                }
                else if (value1 < value2)
                {
                    e.Result = -1;

                }
                else
                {
                    e.Result = 0;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns true with 0 for null; otherwise commas become dots before parsing, so "1,5" is
        /// read as 1.5. The number text Converter returns in parsedValue is parsed with the
        /// invariant culture.
        /// </summary>
        public bool TryParseValue(string strValue, out double value)
        {
            value = 0;
            if (strValue == null)
            {
                return true;
            }
            string parsedValue = string.Empty;
            // Passed by ref to Converter starting as Metric.
            MeasurementSystem targetSystem = MeasurementSystem.Metric;
            if (!Converter.ParseValueFromString(strValue.Replace(",", "."), ref targetSystem, ref parsedValue))
            {
                return false;
            }

            if (!double.TryParse(parsedValue, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            return true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.CustomColumnSort -= OnCustomColumnSort;
        }
    }
}
