/*
 * Defines the one contract through which the analysis view models reach the host and the
 * dashboard's shared data, and it holds no logic of its own. In the code shown, analysis rows
 * start runs through LaunchAnalysis, and the DC sweep asks GetParameterValue for a source's value.
 * The advanced settings dialog hands edited global parameters to UpdateParametricSweepList, and
 * output expression rows open ShowOutputExpressionDialog. Several event argument types are nested
 * in DataRepository, so listeners depend on that class as well as on this interface.
 */
using System;
using System.Collections.Generic;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.Measurements;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Models.Verification;
using RT_Workspace;
using SDFInterfaces;

namespace BrivoMex.Common.DocumentViews.Repositories
{
    /// <summary>
    /// The dashboard's data and its link to the host: the source document, the verification state,
    /// analysis launches and the events the steps raise for the dashboard.
    /// </summary>
    public interface IRepository
    {
        event EventHandler<DataRepository.LaunchAnalysisEventArgs> OnAnalysisLaunching;
        event EventHandler<SimulationResultType> OnAnalysisLaunched;
        event EventHandler<SimulationResult> OnShowResult;
        event EventHandler<SimulationResult> OnLoadProfile;
        event EventHandler<SimulationResult> OnRemoveResult;
        event EventHandler<SimulationResult> OnResultLockChanged;
        event EventHandler<DataRepository.VerificationEventArgs> OnStartVerification;
        event EventHandler<DataRepository.VerificationEventArgs> OnTryVerification;
        event EventHandler<DataRepository.VerificationEventArgs> OnGetVerificationSuccessful;
        event EventHandler<DataRepository.VerificationEventArgs> OnRunAllAnalyzes;
        event EventHandler<DataRepository.UpdateGlobalParametersEventArgs> OnUpdateParametricSweepList;
        event EventHandler OnUpdateNodeList;
        event EventHandler OnUpdateProbeDisplayValues;
        event EventHandler OnClearSdf;
        event EventHandler<IList<IComponent>> OnAutoAssignModels;

        SimulationModel ConstructModel();
        AdvancedSettingsModel ConstructAnalysisSettingsModel(AnalysisSetupModel analysisSetup);
        IDocument GetSourceDocument();

        bool BeforeFirstVerification();
        bool IsDataInValidState();
        void SetNeedVerification();
        bool StartVerification();
        bool TryVerification();
        bool NeedToAutoAssignModels();
        void SetNeedToAutoAssignModels(List<IComponent> components);
        void AutoAssignModels();
        IReadOnlyList<DigitalNode> DigitalNodes { get; }
        void SetDigitalNodes(List<DigitalNode> digitalNodes);

        /// <summary>
        /// The run button of each analysis passes false for hideAllCharts.
        /// </summary>
        void LaunchAnalysis(SimulationResultType resultType, bool hideAllCharts);
        void RunAllAnalyzes();
        void ShowResult(SimulationResult result);
        void LoadProfile(SimulationResult result);
        void RemoveResult(SimulationResult result);
        void LockResult(SimulationResult result, bool isLocked);
        void ClearSdf();

        string GetProbeDisplayValue(string probeName);
        void UpdateProbeDisplayValues();
        /// <summary>
        /// The DC sweep parses the returned text as a SPICE number. It falls back to 1 when the
        /// parse fails or gives zero, so any text is tolerated by that caller.
        /// </summary>
        string GetParameterValue(string name);
        AdvancedSettingsModel AdvancedSettings { get; }
        void UpdateNodeList();
        /// <summary>
        /// Called after the advanced settings dialog has replaced settings.GlobalParameters with
        /// its editable, named rows.
        /// </summary>
        void UpdateParametricSweepList(AdvancedSettingsModel settings);
        void UpdateSweepParameterDefaultValues(SweepParameter parameter);
        void AddSweepParameter(AdvancedSettingsModel settings);
        void AddSensitivityParameter(AdvancedSettingsModel settings);

        /// <summary>
        /// data is passed by ref so the dialog can hand back the edit. The output expression row
        /// copies it into its model only when this returns true.
        /// </summary>
        bool ShowOutputExpressionDialog(ref TExpressionData data, Dictionary<string, List<string>> wavesByCategories, List<Measurement> measurements, SimulationResultType analysis, int totalPlots, int totalAxes, string caption, bool allowMeasurements, bool disableExpression, bool activateMeasurements);
    }
}
