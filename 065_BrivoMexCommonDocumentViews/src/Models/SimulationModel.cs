/*
 * Groups a simulation's current data source with one model for each of its steps, from
 * verification through results; it holds no logic, so any property stays null until something
 * assigns it.
 */
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Preparation;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Models.Verification;

namespace BrivoMex.Common.DocumentViews.Models
{
    public class SimulationModel
    {
        public DataSource CurrentDataSource { get; set; }
        public VerificationModel VerificationStep { get; set; }
        public PreparationModel PreparationStep { get; set; }
        public AnalysisSetupModel AnalysisSetupStep { get; set; }
        public SimulationResultsModel ResultsStep { get; set; }
    }
}
