// Stand-in for the host's Melnotro.Pcb.Common.Helpers.OptionsHelper: the host's PCB feature options.
namespace Melnotro.Pcb.Common.Helpers
{
    public static class OptionsHelper
    {
        /// <summary>The IPC-4761 via type option; a test may switch it on.</summary>
        public static bool IPC4761Support { get; set; }

        public static bool IsIPC4761Support() => IPC4761Support;
    }
}
