/*
 * Backs one output expression row and edits its OutputExpression model directly. Simple setters go
 * through Change, which updates the model, raises the property's change and reports to the owning
 * analysis. Edit builds the offered waves from the analysis setup's operating point and opens the
 * repository's expression dialog. If the dialog is accepted, it copies every field back, refreshes
 * all bindings and recomputes the owner's plot choices. The owner fills AvailablePlots through
 * SetTotalPlots.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Results;
using SDFInterfaces;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// An output expression row: what is plotted, on which plot and axis, and its measurements.
    /// </summary>
    public class OutputExpressionViewModel : NotifyPropertyChangedBase
    {
        private readonly ExpressionAnalysisViewModel owner;
        /// <summary>
        /// The plot as of the last drop-down close, starting from the model's plot.
        /// </summary>
        private int plotBeforeDropDown;

        public OutputExpressionViewModel(OutputExpression model, ExpressionAnalysisViewModel owner)
        {
            Model = model;
            this.owner = owner;
            plotBeforeDropDown = model.Plot;
            EditCommand = new SimpleCommand(Edit);
            RemoveCommand = new SimpleCommand(() => owner.RemoveOutputExpression(this));
        }

        public OutputExpression Model { get; }

        public ObservableCollectionEx<int> AvailablePlots { get; } = new ObservableCollectionEx<int>();

        public ICommand EditCommand { get; }
        public ICommand RemoveCommand { get; }

        public bool Enabled
        {
            get => Model.Enabled;
            set => Change(Model.Enabled != value, () => Model.Enabled = value);
        }

        public string ExpressionY
        {
            get => Model.ExpressionY;
            set => Change(Model.ExpressionY != value, () => Model.ExpressionY = value);
        }

        public string Name
        {
            get => Model.Name;
            set => Change(Model.Name != value, () => Model.Name = value);
        }

        public int Plot
        {
            get => Model.Plot;
            set => Change(Model.Plot != value, () => Model.Plot = value);
        }

        public void SetTotalPlots(int totalPlots)
        {
            using (AvailablePlots.DeclareSuppressChangeEventsBlock())
            {
                AvailablePlots.Clear();
                AvailablePlots.AddRange(Enumerable.Range(0, totalPlots));
            }
        }

        /// <summary>
        /// Whether the plot chosen in the drop-down differs from the one before it opened.
        /// </summary>
        public void OnPlotDropDownClosed(out bool selectionChanged)
        {
            // If the plot was 1 and the user picks 2, this reports true and 2 becomes the new
            // baseline. Closing again without a change then reports false.
            selectionChanged = Model.Plot != plotBeforeDropDown;
            plotBeforeDropDown = Model.Plot;
        }

        /// <summary>
        /// Edits the expression in the expression dialog, from the analysis' node voltages and
        /// source currents.
        /// </summary>
        private void Edit()
        {
            var analysis = owner.Analysis;
            var data = new TExpressionData
            {
                ExpressionX = Model.ExpressionX,
                ExpressionY = Model.ExpressionY,
                Name = Model.Name,
                Units = Model.Units,
                Plot = Model.Plot,
                Axis = Model.Axis,
                Color = Model.Color
            };

            bool isComplex = owner.ResultType == SimulationResultType.ACSweep;
            var waveGroups = ExternalDllsHelper.GetWaveGroups();
            // Categories are cleared first so only the waves added below are offered.
            waveGroups.ClearCategories();
            // The single constant is frequency for an AC sweep and time otherwise.
            waveGroups.Constants.Add(isComplex ? "frequency" : "time");
            // Each operating-point node becomes v(node) and each source i(source), so node out
            // gives v(out).
            waveGroups.Voltages.AddRange(analysis.SimulationModel.AnalysisSetupStep.OperationPoint.Nodes.Select(x => "v(" + x + ")"));
            waveGroups.Currents.AddRange(analysis.SimulationModel.AnalysisSetupStep.OperationPoint.Sources.Select(x => "i(" + x + ")"));
            // The All list holds the constants, then the voltages, then the currents.
            waveGroups.All.AddRange(waveGroups.Constants.Concat(waveGroups.Voltages).Concat(waveGroups.Currents));
            waveGroups.RemoveEmptyCategories();

            // Cancelling leaves the model untouched.
            if (!analysis.Repository.ShowOutputExpressionDialog(ref data, waveGroups.WavesByCategories, Model.Measurements, owner.ResultType, owner.TotalPlots, owner.TotalAxes, "Edit Expression", true, false, false))
            {
                return;
            }

            Model.ExpressionX = data.ExpressionX;
            Model.ExpressionY = data.ExpressionY;
            Model.Name = data.Name;
            Model.Units = data.Units;
            Model.Plot = data.Plot;
            Model.Axis = data.Axis;
            Model.Color = data.Color;
            // An empty property name signals that every property may have changed, since all
            // fields were copied.
            OnPropertyChanged(string.Empty);
            // The plot may have changed, so the owner recomputes the plot choices for every row.
            owner.UpdateTotalPlots();
            owner.OnExpressionChanged();
            analysis.OnOutputExpressionDialogClosed(this);
        }

        private void Change(bool changed, System.Action apply, [CallerMemberName] string propertyName = null)
        {
            if (!changed)
            {
                return;
            }
            apply();
            // propertyName comes from CallerMemberName, so each setter raises its own name, such
            // as Plot.
            OnPropertyChanged(propertyName);
            owner.OnExpressionChanged();
        }
    }
}
