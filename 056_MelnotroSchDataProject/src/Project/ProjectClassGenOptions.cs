/*
 * Immutable set of seven switches that control component and net class generation; every value is
 * fixed at construction, either from the defaults or from one argument per switch.
 */
namespace Melnotro.Sch.Data.Project.Project
{
    public class ProjectClassGenOptions
    {
        public bool CompClassManualEnabled { get; }
        public bool CompClassManualRoomEnabled { get; }
        public bool NetClassAutoBusEnabled { get; }
        public bool NetClassAutoCompEnabled { get; }
        public bool NetClassAutoNamedHarnessEnabled { get; }
        public bool NetClassManualEnabled { get; }
        public bool NetClassSeparateForBusSections { get; }

        public ProjectClassGenOptions()
        {
            // ProjectOptions uses these defaults in all of its constructors and factories: only
            // automatic bus net classes and manual net classes start enabled.
            CompClassManualEnabled = false;
            CompClassManualRoomEnabled = false;
            NetClassAutoBusEnabled = true;
            NetClassAutoCompEnabled = false;
            NetClassAutoNamedHarnessEnabled = false;
            NetClassManualEnabled = true;
            NetClassSeparateForBusSections = false;
        }

        /// <summary>
        /// Arguments are assigned in declaration order; because all seven are bools, passing them
        /// in the wrong order still compiles and silently swaps settings.
        /// </summary>
        public ProjectClassGenOptions(bool compClassManualEnabled, bool compClassManualRoomEnabled,
            bool netClassAutoBusEnabled, bool netClassAutoCompEnabled, bool netClassAutoNamedHarnessEnabled,
            bool netClassManualEnabled, bool netClassSeparateForBusSections)
        {
            CompClassManualEnabled = compClassManualEnabled;
            CompClassManualRoomEnabled = compClassManualRoomEnabled;
            NetClassAutoBusEnabled = netClassAutoBusEnabled;
            NetClassAutoCompEnabled = netClassAutoCompEnabled;
            NetClassAutoNamedHarnessEnabled = netClassAutoNamedHarnessEnabled;
            NetClassManualEnabled = netClassManualEnabled;
            NetClassSeparateForBusSections = netClassSeparateForBusSections;
        }
    }
}
