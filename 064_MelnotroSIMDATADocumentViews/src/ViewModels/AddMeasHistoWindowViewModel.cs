/*
 * Backs the dialog for adding a measurement plot or histogram and writes each edit straight into
 * an AddMeasHistoWindowModel. Plot and axis combo lists hold the existing indices, 1-based,
 * followed by a "new" entry; choosing that entry raises the model's total and inserts the new
 * index before it. Parameter rows exclude "temp", while the x-axis list holds every parameter
 * name. Changing the x-axis turns each row on or off and forces or restores its selection through
 * the row's stored value. Numeric properties are exposed as strings for binding and are parsed on
 * set.
 */
using Melnotro.Controls.Wpf;
using Melnotro.SimData.DocumentViews.Model;
using Melnotro.SimData.DocumentViews.Properties;
using System;
using System.Linq;
using Melnotro.SimData.DocumentViews.ViewModels;

namespace Melnotro.SimData.DocumentViews.ViewModels
{
    public class AddMeasHistoWindowViewModel: NotifyPropertyChangedBase
    {
        public AddMeasHistoWindowViewModel(AddMeasHistoWindowModel model)
        {
            this.model = model;

            AvailablePlotIndices = new ObservableCollectionEx<string>();
            using (AvailablePlotIndices.DeclareSuppressChangeEventsBlock())
            {
                // With TotalPlots = 2 the list becomes ["1", "2", new-plot entry]; the new entry
                // must stay last because the Plot setter checks LastOrDefault.
                for (var i = 1; i <= model.TotalPlots; ++i)
                    AvailablePlotIndices.Add(i.ToString());
                AvailablePlotIndices.Add(Resources.AddMeasHistoWindow_Item_NewPlot);
            }

            AvailableAxisIndices = new ObservableCollectionEx<string>();
            using (AvailableAxisIndices.DeclareSuppressChangeEventsBlock())
            {
                for (var i = 1; i <= model.TotalAxes; ++i)
                    AvailableAxisIndices.Add(i.ToString());
                AvailableAxisIndices.Add(Resources.AddMeasHistoWindow_Item_NewAxis);
            }

            // Rows whose name is "temp" in any case are left out of the parameter rows but remain
            // available as x-axes.
            AvailableParameters = new ObservableCollectionEx<AddMeasHistoWindowParameter>(
                model.AvailableParameters.Where(x => !IsTemperature(x.Name)));

            AvailableXAxes = new ObservableCollectionEx<string>(model.AvailableParameters.Select(x => x.Name));
            // Assigning through the property also runs the enable and select logic for every row,
            // so the rows start in a consistent state.
            SelectedXAxis = AvailableXAxes.FirstOrDefault();
        }

        private readonly AddMeasHistoWindowModel model;

        public bool IsPlotWindow => model.Mode == AddMeasHistoWindowModel.WindowMode.Plot;
        /// <summary>
        /// With one x-axis or none there is nothing to choose, so the combo is disabled.
        /// </summary>
        public bool IsAxisComboEnabled => AvailableXAxes.Count > 1;
        /// <summary>
        /// 5 rows of 25 gives a maximum of 125.
        /// </summary>
        public int MaxParamsHeight => Views.AddMeasHistoWindow.MaxVisibleParams * Views.AddMeasHistoWindow.ParamRowHeight;

        public string PlotName
        {
            get => model.PlotName;
            set
            {
                model.PlotName = value;
                OnPropertyChanged(nameof(PlotName));
            }
        }

        public string Units
        {
            get => model.Units;
            set
            {
                model.Units = value;
                OnPropertyChanged(nameof(Units));
            }
        }

        public string Plot
        {
            get => model.Plot.ToString();
            set
            {
                // Inserting into the bound list can make the combo box write a value back into
                // this setter; the flag makes that nested call return at once.
                if (suppressComboBox)
                    return;

                // Example: TotalPlots = 2 and the user picks the new-plot entry; TotalPlots
                // becomes 3, "3" is inserted before that entry and model.Plot is set to 3.
                if (value == AvailablePlotIndices.LastOrDefault())
                {
                    var newIndex = (++model.TotalPlots).ToString();

                    suppressComboBox = true;
                    AvailablePlotIndices.Insert(AvailablePlotIndices.Count - 1, newIndex);
                    suppressComboBox = false;

                    value = newIndex;
                }

                // A value that does not parse leaves model.Plot unchanged, but change notification
                // still fires so the combo shows the model value again.
                if (int.TryParse(value, out var plot))
                    model.Plot = plot;

                OnPropertyChanged(nameof(Plot));
            }
        }

        public string Axis
        {
            get => model.Axis.ToString();
            set
            {
                if (suppressComboBox)
                    return;

                // Same flow as Plot, using TotalAxes and the axis list.
                if (value == AvailableAxisIndices.LastOrDefault())
                {
                    var newIndex = (++model.TotalAxes).ToString();

                    suppressComboBox = true;
                    AvailableAxisIndices.Insert(AvailableAxisIndices.Count - 1, newIndex);
                    suppressComboBox = false;

                    value = newIndex;
                }

                if (int.TryParse(value, out var axis))
                    model.Axis = axis;

                OnPropertyChanged(nameof(Axis));
            }
        }

        public uint Color
        {
            get => model.Color;
            set { model.Color = value; OnPropertyChanged(nameof(Color)); }
        }

        public string BinsNumber
        {
            get => model.BinsNumber.ToString();
            // Non-numeric text keeps the previous bin count, and the notification resets the text
            // box to it.
            set { if (int.TryParse(value, out int n)) model.BinsNumber = n; OnPropertyChanged(nameof(BinsNumber)); }
        }

        public string SelectedXAxis
        {
            get => model.SelectedXAxis;
            set
            {
                model.SelectedXAxis = value;
                OnPropertyChanged(nameof(SelectedXAxis));

                // With a temperature x-axis every row returns to its stored value and is disabled.
                var isTemp = IsTemperature(value);

                foreach (var param in AvailableParameters)
                {
                    if (isTemp)
                    {
                        param.SelectStoredValue();
                        param.IsEnabled = false;
                    }
                    else if (param.Name == value)
                    {
                        param.SelectAllValues(store: false);
                        param.IsEnabled = false;
                    }
                    else if (!param.IsEnabled)
                    {
                        param.SelectStoredValue();
                        param.IsEnabled = true;
                    }
                }
            }
        }

        public ObservableCollectionEx<string> AvailablePlotIndices { get; }

        public ObservableCollectionEx<string> AvailableAxisIndices { get; }

        public ObservableCollectionEx<AddMeasHistoWindowParameter> AvailableParameters { get; }

        public ObservableCollectionEx<string> AvailableXAxes { get; }

        private bool suppressComboBox;

        private bool IsTemperature(string var)
        {
            // Case-insensitive, so "Temp" and "TEMP" also count.
            return string.Equals(var, "temp", StringComparison.OrdinalIgnoreCase);
        }
    }
}
