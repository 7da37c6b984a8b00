/*
 * A plain settings container holding the analysis setup and advanced settings models, one flag per
 * analysis kind, and flags for a time limit and for showing messages; it has no logic.
 */
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;

namespace NetlistGenerator
{
    public class OutputSettings
    {
        public AnalysisSetupModel AnalysisSetup { get; set; }
        public AdvancedSettingsModel AdvancedSettings { get; set; }

        public bool OperatingPoint { get; set; }
        public bool DcSweep { get; set; }
        public bool Transient { get; set; }
        public bool AcSweep { get; set; }
        public bool TransferFunction { get; set; }
        public bool PoleZero { get; set; }
        public bool Noise { get; set; }
        public bool TimeLimit { get; set; }
        public bool ShowMessages { get; set; }
    }
}
