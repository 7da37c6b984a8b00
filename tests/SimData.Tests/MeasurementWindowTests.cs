/*
 * Checks the add-measurement window in plot mode. Choosing the final "New Plot" entry must add a
 * plot number, and only non-temperature parameters are offered as filters. Picking the temperature
 * axis disables those filters.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.SimData.DocumentViews.Model;
using Melnotro.SimData.DocumentViews.ViewModels;
using Xunit;

namespace SimData.Tests
{
    public class MeasurementWindowTests
    {
        [Fact]
        public void NewPlotItemAddsPlotAndTemperatureAxisDisablesFilters()
        {
            var rload = new AddMeasHistoWindowParameter("Rload", new List<string> { "1k", "2k" });
            var model = new AddMeasHistoWindowModel
            {
                Mode = AddMeasHistoWindowModel.WindowMode.Plot,
                TotalPlots = 3,
                TotalAxes = 1,
                AvailableParameters = new List<AddMeasHistoWindowParameter> { rload, new AddMeasHistoWindowParameter("temp", new List<string> { "27" }) }
            };
            var viewModel = new AddMeasHistoWindowViewModel(model);

            // The last entry is "New Plot", so with three plots the model's plot becomes 4 and the
            // list grows to four numbers.
            viewModel.Plot = viewModel.AvailablePlotIndices.Last();

            Assert.Equal(4, model.Plot);
            Assert.Equal(new[] { "1", "2", "3", "4", "New Plot" }, viewModel.AvailablePlotIndices);
            // Only Rload is offered; the "temp" parameter is left out. Rload starts at "All".
            Assert.Single(viewModel.AvailableParameters);
            Assert.Equal("All", rload.SelectedValue);

            // "TEMP" in another case still counts as the temperature axis. Rload is disabled and
            // drops back to its first value.
            viewModel.SelectedXAxis = "TEMP";

            Assert.False(rload.IsEnabled);
            Assert.Equal("1k", rload.SelectedValue);
        }
    }
}
