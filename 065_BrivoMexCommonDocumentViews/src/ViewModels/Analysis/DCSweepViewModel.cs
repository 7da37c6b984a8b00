/*
 * Backs a DC sweep, keeping one row view model for each DCSweepParameter in the model's list and
 * adding or removing both together. Refresh rebuilds the rows from the model. AddParameter picks a
 * source, computes its defaults and can report the change to the owning analysis.
 */
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis.DCSweep;
using BrivoMex.Common.DocumentViews.Models.Results;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// The DC sweep: the swept sources, first the primary, then the nested ones.
    /// </summary>
    public class DCSweepViewModel : ExpressionAnalysisViewModel
    {
        private readonly DCSweep model;

        public DCSweepViewModel(AnalysisViewModel owner, DCSweep model) : base(owner, SimulationResultType.DCSweep, model.OutputExpressions)
        {
            this.model = model;
            AddParameterCommand = new SimpleCommand(() => AddParameter(true));
        }

        public ObservableCollectionEx<DCSweepParameterViewModel> Parameters { get; } = new ObservableCollectionEx<DCSweepParameterViewModel>();

        public ICommand AddParameterCommand { get; }

        public override void Refresh()
        {
            base.Refresh();
            using (Parameters.DeclareSuppressChangeEventsBlock())
            {
                Parameters.Clear();
                // Each row gets its own copy of the model's available sources as they are at
                // creation time.
                Parameters.AddRange(model.Parameters.Select(CreateParameter));
            }
        }

        /// <summary>
        /// A new parameter sweeps the first available source not yet swept.
        /// </summary>
        public void AddParameter(bool notify)
        {
            // With sources V1 and V2 and V1 already swept, V2 is chosen. If both are swept, V1 is
            // used again; with no sources the name is empty.
            var name = model.AvailableParameters.FirstOrDefault(x => model.Parameters.All(p => p.Name != x)) ?? model.AvailableParameters.FirstOrDefault() ?? string.Empty;
            var parameter = new DCSweepParameter(name, new DefValueString(), new DefValueString(), new DefValueString());
            model.Parameters.Add(parameter);
            var viewModel = CreateParameter(parameter);
            Parameters.Add(viewModel);
            // Defaults are computed only after the row exists, since the row holds the repository
            // used to look up the source's value.
            viewModel.UpdateDefaultValues();
            // Passing false skips Owner.OnChanged.
            if (notify)
            {
                Owner.OnChanged();
            }
        }

        public void RemoveParameter(DCSweepParameterViewModel viewModel, bool notify)
        {
            model.Parameters.Remove(viewModel.Model);
            Parameters.Remove(viewModel);
            if (notify)
            {
                Owner.OnChanged();
            }
        }

        private DCSweepParameterViewModel CreateParameter(DCSweepParameter parameter)
        {
            var viewModel = new DCSweepParameterViewModel(parameter, Owner.Repository, this);
            viewModel.AvailableParameters.AddRange(model.AvailableParameters);
            return viewModel;
        }
    }
}
