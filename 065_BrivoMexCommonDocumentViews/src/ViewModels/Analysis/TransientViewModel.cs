/*
 * Backs the transient analysis by exposing the model's own DefValueString objects for start time,
 * stop time, step, fundamental frequency and harmonic count. Edits through them change the model
 * directly.
 */
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis.Transient;
using BrivoMex.Common.DocumentViews.Models.Results;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// The transient analysis; its times default from the frequencies of the design's sources.
    /// </summary>
    public class TransientViewModel : ExpressionAnalysisViewModel
    {
        private readonly Transient model;

        /// <summary>
        /// The base class takes the output expressions from the model and tags results as
        /// transient.
        /// </summary>
        public TransientViewModel(AnalysisViewModel owner, Transient model) : base(owner, SimulationResultType.Transient, model.OutputExpressions)
        {
            this.model = model;
        }

        public DefValueString StartTime => model.StartTime;
        public DefValueString StopTime => model.StopTime;
        public DefValueString Step => model.Step;
        public DefValueString FundamentalFrequency => model.FundamentalFrequency;
        public DefValueString NumberOfHarmonics => model.NumberOfHarmonics;
    }
}
