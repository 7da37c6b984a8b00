/*
 * Holds the results step: a named step whose status always reports Unknown, with a list of
 * simulation results created empty.
 */
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Results
{
    public class SimulationResultsModel : ISimulationStep
    {
        public SimulationResultsModel()
        {
            Results = new List<SimulationResult>();
        }

        public StepStatus StepStatus => StepStatus.Unknown;
        public string StepName => Properties.Resources.ResultsStep_Name;
        public List<SimulationResult> Results { get; }
    }
}
