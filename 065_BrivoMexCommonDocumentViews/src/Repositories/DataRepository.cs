/*
 * Holds the dashboard's SimulationModel and advanced settings and serves as the hub through which
 * most actions are passed on as events. Handlers report outcomes by setting Successfull on shared
 * event args. It tracks verification state in two flags, keeps the components waiting for
 * automatic model assignment and the digital nodes, and finds the source document in the
 * workspace. It also launches analyses by sending a command to the simulation process and fills
 * default ranges for sweep parameters. Model-dependent methods use the model made by
 * ConstructModel and return empty or default results before it exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.Measurements;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Preparation;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Models.Verification;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using BrivoMex.Common.DocumentViews.Views.Windows;
using DXP;
using RT_Workspace;
using SDFInterfaces;

namespace BrivoMex.Common.DocumentViews.Repositories
{
    public class DataRepository : IRepository
    {
        /// <summary>
        /// Process name of the command that the simulation module receives to run an analysis.
        /// </summary>
        private const string ProcessRunSimulation = "SIM:RunSimulation";

        private readonly ServerDocumentReference documentReference;
        private SimulationModel model;
        /// <summary>
        /// Set only by StartVerification; until then TryVerification refuses to verify.
        /// </summary>
        private bool verifiedOnce;
        private bool dataInValidState;
        /// <summary>
        /// SetNeedToAutoAssignModels replaces this list rather than adding to it.
        /// </summary>
        private List<IComponent> componentsToAutoAssign = new List<IComponent>();
        private List<DigitalNode> digitalNodes = new List<DigitalNode>();

        public DataRepository(ServerDocumentReference documentReference)
        {
            this.documentReference = documentReference;
        }

        public event EventHandler<LaunchAnalysisEventArgs> OnAnalysisLaunching;
        public event EventHandler<SimulationResultType> OnAnalysisLaunched;
        public event EventHandler<SimulationResult> OnShowResult;
        public event EventHandler<SimulationResult> OnLoadProfile;
        public event EventHandler<SimulationResult> OnRemoveResult;
        public event EventHandler<SimulationResult> OnResultLockChanged;
        public event EventHandler<VerificationEventArgs> OnStartVerification;
        public event EventHandler<VerificationEventArgs> OnTryVerification;
        public event EventHandler<VerificationEventArgs> OnGetVerificationSuccessful;
        public event EventHandler<VerificationEventArgs> OnRunAllAnalyzes;
        public event EventHandler<UpdateGlobalParametersEventArgs> OnUpdateParametricSweepList;
        public event EventHandler OnUpdateNodeList;
        public event EventHandler OnUpdateProbeDisplayValues;
        public event EventHandler OnClearSdf;
        public event EventHandler<IList<IComponent>> OnAutoAssignModels;

        #region Model

        public SimulationModel ConstructModel()
        {
            // A new model always starts with the Project data source and fresh, empty steps; any
            // earlier model is dropped.
            model = new SimulationModel
            {
                CurrentDataSource = DataSource.Project,
                VerificationStep = new VerificationModel(),
                PreparationStep = new PreparationModel(),
                AnalysisSetupStep = AnalysisModelsConstructor.CreateAnalysisSetupModel(),
                ResultsStep = new SimulationResultsModel()
            };
            return model;
        }

        /// <summary>
        /// The settings of this dashboard's own analysis setup are made once and kept; those for
        /// another setup are new each time.
        /// </summary>
        public AdvancedSettingsModel ConstructAnalysisSettingsModel(AnalysisSetupModel analysisSetup)
        {
            // The comparison is by reference, so only the exact setup object of the current model
            // shares the kept settings; a null setup gets a new object.
            if (analysisSetup != null && analysisSetup == model?.AnalysisSetupStep)
            {
                return AdvancedSettings ?? (AdvancedSettings = AnalysisModelsConstructor.CreateAdvancedSettingsModel());
            }
            return AnalysisModelsConstructor.CreateAdvancedSettingsModel();
        }

        public AdvancedSettingsModel AdvancedSettings { get; private set; }

        /// <summary>
        /// The panel's own document, or with the Project source the project's flattened document.
        /// </summary>
        public IDocument GetSourceDocument()
        {
            var path = documentReference.Document?.GetFileName();
            // Without a file name no workspace lookup is made and the result is null.
            var document = string.IsNullOrEmpty(path) ? null : (GlobalVars.DXPWorkSpace as IWorkspace)?.DM_GetDocumentFromPath(path);
            if (model?.CurrentDataSource == DataSource.Project)
            {
                // Falls back to the document itself when it has no project or no flattened
                // document. With a null model the document is returned as is.
                return document?.DM_Project()?.DM_DocumentFlattened() ?? document;
            }
            return document;
        }

        public static IEnumerable<IComponent> GetComponents(IDocument document)
        {
            // A null document counts as zero components, so the sequence is empty. The count is
            // read only when enumeration starts.
            int count = document?.DM_ComponentCount() ?? 0;
            for (int i = 0; i < count; i++)
            {
                yield return document.DM_Components(i);
            }
        }

        public static IEnumerable<INet> GetNets(IDocument document)
        {
            // As with components, a null document yields no nets.
            int count = document?.DM_NetCount() ?? 0;
            for (int i = 0; i < count; i++)
            {
                yield return document.DM_Nets(i);
            }
        }

        #endregion

        #region Verification

        public bool BeforeFirstVerification() => !verifiedOnce;

        /// <summary>
        /// False once the design changed after the last verification.
        /// </summary>
        public bool IsDataInValidState() => dataInValidState;

        public void SetNeedVerification()
        {
            dataInValidState = false;
        }

        public bool StartVerification()
        {
            // Both flags are set before the handlers run, whatever they report.
            verifiedOnce = true;
            dataInValidState = true;
            var e = new VerificationEventArgs();
            OnStartVerification?.Invoke(this, e);
            // Successfull starts false, so with no handler the verification counts as failed.
            return e.Successfull;
        }

        /// <summary>
        /// Verifies again after a change; a handler reports failure when it can't verify now.
        /// </summary>
        public bool TryVerification()
        {
            // Before any full verification, nothing is verified and false is returned.
            if (!verifiedOnce)
            {
                return false;
            }
            // The state is marked valid before the handlers run, even if they report failure.
            dataInValidState = true;
            var e = new VerificationEventArgs();
            OnTryVerification?.Invoke(this, e);
            return e.Successfull;
        }

        public bool NeedToAutoAssignModels() => componentsToAutoAssign.Count > 0;

        public void SetNeedToAutoAssignModels(List<IComponent> components)
        {
            // A null argument becomes an empty list, so NeedToAutoAssignModels can always read
            // Count.
            componentsToAutoAssign = components ?? new List<IComponent>();
        }

        public void AutoAssignModels()
        {
            // Handlers get a copy from ToList, so changes they make to it don't touch the stored
            // list.
            OnAutoAssignModels?.Invoke(this, componentsToAutoAssign.ToList());
        }

        public IReadOnlyList<DigitalNode> DigitalNodes => digitalNodes;

        public void SetDigitalNodes(List<DigitalNode> nodes)
        {
            // A null argument becomes an empty list, so DigitalNodes is never null.
            digitalNodes = nodes ?? new List<DigitalNode>();
        }

        #endregion

        #region Analyses and results

        /// <summary>
        /// The analysis runs on the active profile, whose config the dashboard keeps current.
        /// </summary>
        public void LaunchAnalysis(SimulationResultType resultType, bool hideAllCharts)
        {
            // Subscribers hear of the run before the command is sent, along with whether all
            // charts should be hidden.
            OnAnalysisLaunching?.Invoke(this, new LaunchAnalysisEventArgs(resultType, hideAllCharts));
            try
            {
                // The argument names the analysis, as in "AnalysisType=Transient".
                DXP.Utils.MessageRouterSendCommandToModule(ProcessRunSimulation, "AnalysisType=" + resultType, GlobalVars.Client?.GetCurrentView());
            }
            finally
            {
                // The finally block makes sure the launched event is raised even if sending the
                // command throws.
                OnAnalysisLaunched?.Invoke(this, resultType);
            }

            // Only an operating point run produces new probe values, so only then are they
            // refreshed.
            if (resultType == SimulationResultType.OperationPoint)
            {
                UpdateProbeDisplayValues();
            }
        }

        /// <summary>
        /// Runs the four analyses one after another, only when the verification has passed.
        /// </summary>
        public void RunAllAnalyzes()
        {
            // Both events share one args object, so the run handlers see, and can override, the
            // result the first handlers set. With no handler it stays false and nothing runs.
            var e = new VerificationEventArgs();
            OnGetVerificationSuccessful?.Invoke(this, e);
            OnRunAllAnalyzes?.Invoke(this, e);
            if (!e.Successfull)
            {
                return;
            }

            bool first = true;
            // The order is operating point, DC, transient, AC. Only the first launch hides all
            // charts, so the results of the later runs stay visible.
            foreach (var type in new[] { SimulationResultType.OperationPoint, SimulationResultType.DCSweep, SimulationResultType.Transient, SimulationResultType.ACSweep })
            {
                LaunchAnalysis(type, first);
                first = false;
            }
        }

        public void ShowResult(SimulationResult result) => OnShowResult?.Invoke(this, result);

        public void LoadProfile(SimulationResult result) => OnLoadProfile?.Invoke(this, result);

        public void RemoveResult(SimulationResult result) => OnRemoveResult?.Invoke(this, result);

        public void LockResult(SimulationResult result, bool isLocked)
        {
            // The flag is set before the event, so handlers already see the new lock state.
            result.IsLocked = isLocked;
            OnResultLockChanged?.Invoke(this, result);
        }

        public void ClearSdf() => OnClearSdf?.Invoke(this, EventArgs.Empty);

        #endregion

        #region Preparation and analysis settings

        /// <summary>
        /// The probe's value from the last operating point; empty until one ran.
        /// </summary>
        public string GetProbeDisplayValue(string probeName)
        {
            // Probes are matched by generated name, ignoring case; no match or no model gives an
            // empty string.
            var probe = model?.PreparationStep?.Probes.FirstOrDefault(x => string.Equals(x.GeneratedName, probeName, StringComparison.OrdinalIgnoreCase));
            return probe?.Value ?? string.Empty;
        }

        public void UpdateProbeDisplayValues() => OnUpdateProbeDisplayValues?.Invoke(this, EventArgs.Empty);

        public void UpdateNodeList() => OnUpdateNodeList?.Invoke(this, EventArgs.Empty);

        public void UpdateParametricSweepList(AdvancedSettingsModel settings)
        {
            OnUpdateParametricSweepList?.Invoke(this, new UpdateGlobalParametersEventArgs(settings));
        }

        /// <summary>
        /// A swept parameter runs by default from half to one and a half times its present value
        /// in ten steps; Temp from 0 to 100 degrees.
        /// </summary>
        public void UpdateSweepParameterDefaultValues(SweepParameter parameter)
        {
            // Temp is matched ignoring case and gets fixed defaults, since it has no present value
            // to scale.
            if (string.Equals(parameter.Name, "Temp", StringComparison.OrdinalIgnoreCase))
            {
                parameter.From.DefaultValue = "0";
                parameter.To.DefaultValue = "100";
                parameter.Step.DefaultValue = "10";
                return;
            }

            // A value that is empty or won't parse counts as 1, which gives defaults of 0.5, 1.5
            // and 0.1.
            if (!ComponentHelper.TryParseSpiceNumber(GetParameterValue(parameter.Name), out double value))
            {
                value = 1;
            }
            // The range is as wide as the value and the step is a tenth of it, so there are ten
            // steps. A value of 10000 gives 5000 to 15000 in steps of 1000.
            parameter.From.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(value / 2);
            parameter.To.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(value * 3 / 2);
            parameter.Step.DefaultValue = ExternalDllsHelper.DoubleToSpiceString(value / 10);
        }

        /// <summary>
        /// The value (comment) of the component so designated, or the value of the global parameter
        /// of that name.
        /// </summary>
        public string GetParameterValue(string name)
        {
            // Global parameters, the normal ones and then the Nsx ones, are searched before
            // components, with names compared ignoring case; without advanced settings this search
            // is skipped.
            var global = AdvancedSettings?.GlobalParameters.Concat(AdvancedSettings.NsxGlobalParameters).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (global != null)
            {
                return global.Value;
            }
            // Components that are null are skipped by the null-conditional designator lookup; with
            // no match the result is an empty string.
            var component = GetComponents(GetSourceDocument()).FirstOrDefault(x => string.Equals(x?.DM_FullPhysicalDesignator(), name, StringComparison.OrdinalIgnoreCase));
            return component?.DM_Comment() ?? string.Empty;
        }

        public void AddSweepParameter(AdvancedSettingsModel settings)
        {
            // The new parameter takes the first available name, or an empty name when none is
            // available, and its defaults are filled before it is added.
            var parameter = new SweepParameter { Name = settings.AvailableParameters.FirstOrDefault() ?? string.Empty };
            UpdateSweepParameterDefaultValues(parameter);
            settings.Parameters.Add(parameter);
        }

        public void AddSensitivityParameter(AdvancedSettingsModel settings)
        {
            // Unlike sweep parameters, sensitivity parameters get no default values.
            settings.SensitivityParameters.Add(new SensitivityParameter { Name = settings.AvailableParameters.FirstOrDefault() ?? string.Empty });
        }

        #endregion

        public bool ShowOutputExpressionDialog(ref TExpressionData data, Dictionary<string, List<string>> wavesByCategories, List<Measurement> measurements, SimulationResultType analysis, int totalPlots, int totalAxes, string caption, bool allowMeasurements, bool disableExpression, bool activateMeasurements)
        {
            var viewModel = new AddExpressionWindowViewModel(data, wavesByCategories, measurements, analysis, totalPlots, totalAxes, caption, allowMeasurements, disableExpression, activateMeasurements);
            var window = new EditExpressionWindow(viewModel);
            // ShowDialog returns a nullable bool, so both a cancel and a null result leave data
            // unchanged and return false.
            if (window.ShowDialog() != true)
            {
                return false;
            }
            data = viewModel.GetExpressionData();
            return true;
        }

        public class LaunchAnalysisEventArgs : EventArgs
        {
            public LaunchAnalysisEventArgs(SimulationResultType resultType, bool hideAllCharts)
            {
                ResultType = resultType;
                HideAllCharts = hideAllCharts;
            }

            public SimulationResultType ResultType { get; }
            public bool HideAllCharts { get; }
        }

        public class VerificationEventArgs : EventArgs
        {
            /// <summary>
            /// Starts false; handlers set it to report success.
            /// </summary>
            public bool Successfull { get; set; }
        }

        public class UpdateGlobalParametersEventArgs : EventArgs
        {
            public UpdateGlobalParametersEventArgs(AdvancedSettingsModel settings)
            {
                Settings = settings;
            }

            public AdvancedSettingsModel Settings { get; }
        }
    }
}
