/*
 * Gathers the settings of the operating point, DC sweep, transient and AC sweep analyses, each
 * created with its defaults so none starts null.
 */
namespace BrivoMex.Common.DocumentViews.Models.Analysis
{
    /// <summary>
    /// The settings of each analysis.
    /// </summary>
    public class AnalysisSetupModel
    {
        public OperationPoint.OperationPoint OperationPoint { get; set; } = new OperationPoint.OperationPoint();
        public DCSweep.DCSweep DcSweep { get; set; } = new DCSweep.DCSweep();
        public Transient.Transient Transient { get; set; } = new Transient.Transient();
        public ACSweep.ACSweep AcSweep { get; set; } = new ACSweep.ACSweep();
    }
}
