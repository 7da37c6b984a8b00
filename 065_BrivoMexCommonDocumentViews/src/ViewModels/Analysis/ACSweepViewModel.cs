/*
 * Wraps an AC sweep model for the analysis step. The base class takes the output expressions from
 * the model and tags results as AC sweep, while the Sources and Nodes lists start empty.
 */
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Analysis.ACSweep;
using BrivoMex.Common.DocumentViews.Models.Results;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    public class ACSweepViewModel : ExpressionAnalysisViewModel
    {
        public ACSweepViewModel(AnalysisViewModel owner, ACSweep model) : base(owner, SimulationResultType.ACSweep, model.OutputExpressions)
        {
        }

        public ObservableCollectionEx<string> Sources { get; } = new ObservableCollectionEx<string>();

        public ObservableCollectionEx<string> Nodes { get; } = new ObservableCollectionEx<string>();
    }
}
