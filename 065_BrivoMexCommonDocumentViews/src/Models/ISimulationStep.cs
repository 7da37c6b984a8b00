namespace BrivoMex.Common.DocumentViews.Models
{
    /// <summary>
    /// A step of the simulation dashboard: its title and its state.
    /// </summary>
    public interface ISimulationStep
    {
        string StepName { get; }

        StepStatus StepStatus { get; }
    }
}
