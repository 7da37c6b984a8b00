using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Results;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// The operating point, whose values the probes show on the schematic.
    /// </summary>
    public class OperationPointViewModel : AnalysisTypeViewModel
    {
        public OperationPointViewModel(AnalysisViewModel owner) : base(owner, SimulationResultType.OperationPoint)
        {
        }

        public ObservableCollectionEx<string> Sources { get; } = new ObservableCollectionEx<string>();

        public ObservableCollectionEx<string> Nodes { get; } = new ObservableCollectionEx<string>();

        /// <summary>
        /// Brings the probes' displayed values up to date.
        /// </summary>
        public void UpdateDisplayOnSchematicData()
        {
            Owner.Repository.UpdateProbeDisplayValues();
        }
    }
}
