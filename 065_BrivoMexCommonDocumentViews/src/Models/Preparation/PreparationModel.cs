/*
 * Describes the preparation step of a simulation: a named step with a settable status and two
 * lists, created empty, holding the probes and the simulation sources the step works with.
 */
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Preparation
{
    public class PreparationModel : ISimulationStep
    {
        public PreparationModel()
        {
            Probes = new List<ProbeSource>();
            SimulationSources = new List<SimulationSource>();
        }

        public string              StepName        => Properties.Resources.PreparationStep_Name;
        public StepStatus          StepStatus      { get; set; }
        public List<ProbeSource>   Probes          { get; }
        public List<SimulationSource> SimulationSources { get; }
    }
}
