// Stand-in for the host's Melnotro.OptionsPages.Service.NewWorkflowHelper: the host's switch for the panel's new (faster) workflow, on unless a caller turns it off.
namespace Melnotro.OptionsPages.Service
{
    public static class NewWorkflowHelper
    {
        public static bool PerformanceImprovementsEnabled { get; set; } = true;

        public static bool IsIPPPerformanceImprovementsAvailable() => PerformanceImprovementsEnabled;
    }
}
