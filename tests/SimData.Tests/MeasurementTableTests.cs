/*
 * Checks how the measurement table view model fills rows from a chart's expressions and their
 * measurements. It also checks tab-separated copying and clearing when there is no chart.
 */
using System;
using System.Linq;
using Interop;
using Melnotro.SimData.DocumentViews.ViewModels;
using SDFInterfaces;
using Xunit;

namespace SimData.Tests
{
    public class MeasurementTableTests
    {
        /// <summary>
        /// Stubs a measurement set from name and value pairs, indexed as the table asks for them.
        /// </summary>
        private static IMeasurementInfo Measurements(params (string Name, string Value)[] measurements)
        {
            var info = HostObject.Create<IMeasurementInfo>();
            HostObject.Answer(info, "GetMeasurementCount", measurements.Length);
            HostObject.Answer(info, "GetMeasurementName", args => measurements[(int)args[0]].Name);
            HostObject.Answer(info, "GetMeasurementValue", args => measurements[(int)args[0]].Value);
            return info;
        }

        [Fact]
        public void AChartsMeasuredExpressionsFillTheTableAndCopyAsRows()
        {
            var expressions = new[] { new TExpressionData { ExpressionY = "v(out)" }, new TExpressionData { ExpressionY = "i(r1)", Name = "Load" } };
            // The second expression has no measurements, and the test expects it to give no row.
            var measurements = new[] { Measurements(("Max", "3.3V"), ("Min", "0V")), Measurements() };
            var chart = HostObject.Create<IChart>();
            HostObject.Answer(chart, "GetProperty_ExpressionCount", expressions.Length);
            HostObject.Answer(chart, "GetProperty_Expression", args => expressions[(int)args[0]]);
            // Measurement sets are fetched by expression index, in step with
            // GetProperty_Expression.
            HostObject.Answer(chart, "GetProperty_Measurements", args => measurements[(int)args[0]]);
            var table = new ExpressionMeasurementTableViewModel { InChartMode = true };

            table.UpdateMeasurementsList(chart, isQueryFromCallback: true);

            var row = Assert.Single(table.Measurements);
            Assert.Equal("v(out)", row.Name);
            Assert.Equal(new[] { "Max", "Min" }, row.Values.Select(v => v.Name));
            table.SelectAll();
            // A copied row is the expression, then each value, separated by tabs and ending in a
            // newline.
            Assert.Equal("v(out)\t3.3V\t0V" + Environment.NewLine, table.SelectedText());

            // A null chart must empty the table.
            table.UpdateMeasurementsList(null, isQueryFromCallback: true);
            Assert.Empty(table.Measurements);
        }
    }
}
