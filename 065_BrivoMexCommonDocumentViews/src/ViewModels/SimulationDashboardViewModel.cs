/*
 * Drives a simulation dashboard panel for one server document. It builds a simulation model
 * through a repository, wraps its parts in four step view models (verification, preparation,
 * analysis setup, results), and hands them to updater and config-manager helpers. Repository
 * events, host notifications and postprocessor calls flow in, change the model through those
 * helpers, then save config and copy the change to related dashboards. All instances share a
 * per-project dashboard list, one active dashboard and one running-analysis type through static
 * fields. Initialize must run before most members do useful work, because the model and step view
 * models exist only after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Dxp.Classes.Wpf;

using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.Measurements;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Models.Config;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Repositories;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using BrivoMex.Common.DocumentViews.ViewModels.Preparation;
using BrivoMex.Common.DocumentViews.ViewModels.Results;
using BrivoMex.Common.DocumentViews.ViewModels.Verification;
using SDFInterfaces;
using BasicTypes;
using RT_ClientServerInterface;
using RT_Workspace;
using SCHInterfaces;

using DXP;

namespace BrivoMex.Common.DocumentViews.ViewModels
{
    /// <summary>
    /// The host delivers document and view notifications through GetRegisteredViewNotificationCodes
    /// and ReceiveNotification. Bindable state is announced with OnPropertyChanged from the base
    /// class.
    /// </summary>
    public class SimulationDashboardViewModel : NotifyPropertyChangedBase, IServerViewNotificationHandler
    {
        #region Private fields

        /// <summary>
        /// Maps each project to the dashboards that have handled a CodeDocumentActivated
        /// notification while that project was current. GetCurrentDashboardList creates the empty
        /// list on first use, and the activation branch appends to it. This class only ever adds
        /// entries. Every cross-dashboard update in this class walks one of these lists.
        /// </summary>
        private static readonly Dictionary<IProject, List<SimulationDashboardViewModel>> dashboardsByProject = new Dictionary<IProject, List<SimulationDashboardViewModel>>();
        /// <summary>
        /// Shared by all instances and set only by SetActiveSimulationDashboard.
        /// NotifyAnalysisStarted and NotifyAnalysisFinished update this dashboard rather than the
        /// one that raised the repository event. The activation branch of ReceiveNotification skips
        /// its refresh when the notified dashboard is already the active one.
        /// </summary>
        private static SimulationDashboardViewModel activeSimulationDashboard = null;

        /// <summary>
        /// Analysis type currently running, shared by all instances. OnAnalysisLaunching sets it
        /// and OnAnalysisLaunched resets it to None. A dashboard that becomes active mid-run reads
        /// it, so it shows the same running analysis.
        /// </summary>
        private static SimulationResultType currentAnalysis = SimulationResultType.None;

        /// <summary>
        /// Passed to every helper built in the constructor. ReceiveNotification compares it with
        /// the server document of incoming notifications.
        /// </summary>
        private readonly ServerDocumentReference documentReference;

        /// <summary>
        /// Null until Initialize runs. For that reason the CurrentDataSource getter falls back to
        /// Project and its setter returns early.
        /// </summary>
        private SimulationModel simulationModel;
        /// <summary>
        /// Receives the step view models in Initialize. Verification, preparation and analysis
        /// refreshes, source-document and node lists, and probe values all go through it.
        /// </summary>
        private SimulationModelUpdater simulationModelUpdater;
        /// <summary>
        /// Holds the results view model and the chart handling: before and after a launch, showing,
        /// removing and locking results, and mapping charts into results.
        /// </summary>
        private SimulationResultsUpdater simulationResultsUpdater;
        /// <summary>
        /// Applies postprocessor expression, plot and measurement edits to the shared model and
        /// analysis view model.
        /// </summary>
        private PostprocessorExpressionsUpdater postprocessorExpressionsUpdater;
        /// <summary>
        /// Loads and saves this dashboard's config. UpdateConfig is what a related dashboard calls
        /// to pull in a change made elsewhere.
        /// </summary>
        private SimulationDashboardConfigManager simulationDashboardConfigManager;

        /// <summary>
        /// Both commands are created on first read of their property and reused afterwards.
        /// </summary>
        private ICommand startVerificationCommand;
        private ICommand autoAssignModelsCommand;

        /// <summary>
        /// Fixed at construction. When true, Initialize disables verification and preparation and
        /// opens analysis directly. OnGetVerificationSuccessful always reports success, and the
        /// data-source dropdown is disabled.
        /// </summary>
        private bool isSdfPanel;
        /// <summary>
        /// Recomputed by UpdateIsFreeDocument from the workspace's focused project each time that
        /// method runs.
        /// </summary>
        private bool isFreeDocument;
        /// <summary>
        /// Makes Initialize run only once; ReceiveNotification uses it to choose between
        /// initializing and refreshing.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// While true, OnDashboardDataChanged returns without saving or propagating. It is set for
        /// all of Initialize and, on a target dashboard, while another dashboard pushes a change
        /// into it. A pulled-in change therefore does not save and echo back to the sender.
        /// </summary>
        private bool suppressDataChangedEvents;
        /// <summary>
        /// Set on a target dashboard while another dashboard copies its data source in. The
        /// target's setter then does not propagate again, which would otherwise recurse between
        /// dashboards.
        /// </summary>
        private bool suppressDataSourceChanged;
        /// <summary>
        /// Passed to SaveDataSource and SaveConfig. It is true only inside
        /// UpdatePreparationAndAnalysisSteps, so any save triggered by that model refresh receives
        /// true.
        /// </summary>
        private bool suppressConfigFileCreation;

        #endregion

        #region Constructors

        /// <summary>
        /// Returns null until some dashboard has run Initialize or been activated.
        /// </summary>
        public static SimulationDashboardViewModel GetActiveSimulationDashboard() => activeSimulationDashboard;

        /// <summary>
        /// Only wires objects together: the repository, its event handlers and the helpers. No
        /// model is built until Initialize runs, so the helpers receive their SimulationModel
        /// later.
        /// </summary>
        public SimulationDashboardViewModel(ServerDocumentReference documentReference)
        {
            this.documentReference = documentReference;

            Repository = new DataRepository(documentReference);
            // Each repository event is routed to a handler in the repository-event region of this
            // class. Subscribing here, before Initialize, means events raised early reach handlers
            // that must cope with a model or step view models that are still null.
            Repository.OnAnalysisLaunching += OnAnalysisLaunching;
            Repository.OnAnalysisLaunched += OnAnalysisLaunched;
            Repository.OnShowResult += OnShowResult;
            Repository.OnLoadProfile += OnLoadProfile;
            Repository.OnRemoveResult += OnRemoveResult;
            Repository.OnResultLockChanged += OnResultLockChanged;
            Repository.OnStartVerification += OnStartVerification;
            Repository.OnTryVerification += OnTryVerification;
            Repository.OnGetVerificationSuccessful += OnGetVerificationSuccessful;
            Repository.OnRunAllAnalyzes += OnRunAllAnalyzes;
            Repository.OnUpdateParametricSweepList += UpdateParametricSweepList;
            Repository.OnUpdateNodeList += UpdateNodeList;
            Repository.OnUpdateProbeDisplayValues += UpdateProbeDisplayValues;
            Repository.OnClearSdf += ClearSdf;

            // The config manager gets a back reference to this dashboard through
            // DashboardViewModel.
            simulationModelUpdater = new SimulationModelUpdater(documentReference) { Repository = Repository };
            simulationDashboardConfigManager = new SimulationDashboardConfigManager(Repository, documentReference) { DashboardViewModel = this };
            SimulationSteps = new ObservableCollectionEx<BaseStepViewModel>();
            DataSourceTypes = new ObservableCollectionEx<KeyValuePair<string, DataSource>>();
            simulationResultsUpdater = new SimulationResultsUpdater(documentReference);

            postprocessorExpressionsUpdater = new PostprocessorExpressionsUpdater(Repository, documentReference);

            isSdfPanel = documentReference.Document is ISDFDocument;
            isFreeDocument = false;
            initialized = false;
            suppressDataChangedEvents = false;
            suppressDataSourceChanged = false;
            suppressConfigFileCreation = false;
        }

        /// <summary>
        /// Has the shape of a routed event handler. ReceiveNotification calls it with null
        /// arguments on the first activation. Repeat calls return at once.
        /// </summary>
        public void Initialize(object sender, RoutedEventArgs e)
        {
            if (initialized)
            {
                return;
            }

            // Building the steps and loading config can raise analysis collection changes. Those
            // reach OnDashboardDataChanged, which must not save or push a half-built state to
            // other dashboards.
            suppressDataChangedEvents = true;

            // The model has to exist before the helpers receive it and before any step view model,
            // since each step wraps one part of it.
            simulationModel = Repository.ConstructModel();
            simulationModelUpdater.SimulationModel = simulationModel;
            simulationResultsUpdater.SimulationModel = simulationModel;
            postprocessorExpressionsUpdater.SimulationModel = simulationModel;

            // A single settings instance built from the analysis setup step is shared by the model
            // updater and the config manager, so both see the same values.
            var advancedSettings = Repository.ConstructAnalysisSettingsModel(simulationModel.AnalysisSetupStep);
            simulationModelUpdater.AdvancedSettings = advancedSettings;
            simulationDashboardConfigManager.AdvancedSettings = advancedSettings;

            // Fills the dropdown before the steps exist; only the repository's source document is
            // needed for this.
            UpdateDataSourceTypes();

            // Steps are added in a fixed order: verification, preparation, analysis setup,
            // results. Each view model is also handed to the helpers that drive it.
            using (SimulationSteps.DeclareSuppressChangeEventsBlock())
            {
                SimulationSteps.Clear();

                // create VerificationStep relevant objects
                var verificationViewModel = new VerificationViewModel(simulationModel.VerificationStep, Repository);
                SimulationSteps.Add(verificationViewModel);
                simulationModelUpdater.VerificationViewModel = verificationViewModel;

                // create PreparationStep relevant objects
                var preparationViewModel = new PreparationViewModel(simulationModel.PreparationStep, Repository);
                SimulationSteps.Add(preparationViewModel);
                simulationModelUpdater.PreparationViewModel = preparationViewModel;


                // create AnalysisSetupStep relevant objects
                var analysisViewModel = new AnalysisViewModel(simulationModel.AnalysisSetupStep, simulationModel, Repository);
                SimulationSteps.Add(analysisViewModel);
                simulationModelUpdater.AnalysisViewModel = analysisViewModel;
                postprocessorExpressionsUpdater.AnalysisViewModel = analysisViewModel;
                simulationDashboardConfigManager.AnalysisViewModel = analysisViewModel;
                simulationResultsUpdater.AnalysisViewModel = analysisViewModel;
                analysisViewModel.CollectionChanged += OnAnalysisViewModelCollectionChanged;

                // create ResultsStep relevant objects
                var resultsViewModel = new SimulationResultsViewModel(simulationModel.ResultsStep, Repository);
                SimulationSteps.Add(resultsViewModel);
                simulationResultsUpdater.SimulationResultsViewModel = resultsViewModel;

                // An SDF panel starts on the analysis step with verification and preparation
                // disabled. Any other panel starts on verification.
                if (isSdfPanel)
                {
                    verificationViewModel.IsEnabled = false;
                    preparationViewModel.IsEnabled = false;
                    analysisViewModel.IsActive = true;
                }
                else
                {
                    verificationViewModel.IsActive = true;
                }
            }

            // Handlers attach after the initial IsActive values are set, so OnStepActivated only
            // sees later activations.
            foreach (var step in SimulationSteps)
            {
                step.StepActivated += OnStepActivated;
            }

            // UpdateIsFreeDocument also enables or disables the steps, now that they exist. For a
            // free document the config load and refresh are skipped, and the panel stays disabled
            // with its warning.
            if (!UpdateIsFreeDocument())
            {
                // Order matters. The config is loaded first, then verification and the step
                // refresh run on it, then results, then the analysis enabled state, and last the
                // dropdown selection is announced.
                simulationDashboardConfigManager.LoadConfig();
                SimulationModelNeedsUpdate();
                simulationResultsUpdater.Update();
                simulationModelUpdater.AnalysisViewModel?.UpdateEnabled();
                OnPropertyChanged(nameof(CurrentDataSourceUI));
            }

            // Any dashboard that finishes Initialize becomes the active one, including one for a
            // free document.
            SetActiveSimulationDashboard();

            // Cleared only after every step above, so nothing during initialization saved or
            // propagated.
            suppressDataChangedEvents = false;
            initialized = true;
        }

        /// <summary>
        /// Keeps steps mutually exclusive. When one raises StepActivated, every other step is set
        /// inactive and the sender is left as it is.
        /// </summary>
        private void OnStepActivated(object sender, BaseStepViewModel viewModel)
        {
            // it is a quick fix because we don't want to change expanding way around all steps
            foreach (var step in SimulationSteps)
            {
                if (step != viewModel)
                {
                    step.IsActive = false;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A schematic document yields its own data. Any other document, for example an SDF one,
        /// falls back to GlobalConfig's last-used simulation schematic, which OnAnalysisLaunching
        /// sets for non-SDF panels. The value is evaluated on every read, so it can change after
        /// another dashboard launches an analysis.
        /// </summary>
        public ISchDocument SchDocument =>
            (documentReference.Document as ISCH_DocumentInterface)?.GetIData()
            ?? GlobalConfig.GetLastUsedInSimulationSchDocument(documentReference.Document);

        #endregion 

        #region Main dashboard panel

        #region DropDown

        public IRepository Repository { get; }

        /// <summary>
        /// Items for the data-source dropdown: display text paired with the DataSource value it
        /// selects.
        /// </summary>
        public ObservableCollectionEx<KeyValuePair<string, DataSource>> DataSourceTypes { get; }

        /// <summary>
        /// Rebuilds the dropdown. With a source document and project, each label gets the project
        /// file name without extension in parentheses, and the Document entry adds "/" plus the
        /// document file name. Example: project Amp.PrjPcb and document Amp.SchDoc give "(Amp)" and
        /// "(Amp/Amp.SchDoc)". Without a document or project, the labels stay plain.
        /// </summary>
        private void UpdateDataSourceTypes()
        {
            using (DataSourceTypes.DeclareSuppressChangeEventsBlock())
            {
                DataSourceTypes.Clear();

                IList<DataSource> dataSourceTypes = EnumHelper<DataSource>.GetValues(DataSource.Document);

                // append document name and project to the current text
                // because document can be displayed as "Document (undefined).Schdoc (undefined.Prjpcb)"
                var document = Repository.GetSourceDocument();
                var project = document?.DM_Project();
                foreach (var dataSource in dataSourceTypes)
                {
                    string displayText = EnumHelper.GetDisplayValue(dataSource);
                    if (document != null && project != null)
                    {
                        string documentName = Path.GetFileNameWithoutExtension(project.DM_ProjectFileName());
                        if (dataSource == DataSource.Document)
                        {
                            documentName += "/" + document.DM_FileName();
                        }

                        displayText += $" ({documentName})";
                    }

                    var item = new KeyValuePair<string, DataSource>(displayText, dataSource);
                    DataSourceTypes.Add(item);
                }
            }

            // The items were replaced, so the bound selection is announced again for the UI to
            // re-select the current value.
            OnPropertyChanged(nameof(CurrentDataSourceUI));
        }

        /// <summary>
        /// The setter writes to the model and saves only the data source. It then reloads config
        /// for the new source, refreshes verification, steps and results, and refreshes the
        /// operating-point schematic display. Last it propagates the value to related dashboards
        /// and announces the UI property.
        /// </summary>
        public DataSource CurrentDataSource
        {
            get { return simulationModel?.CurrentDataSource ?? DataSource.Project; }
            set
            {
                if (simulationModel == null)
                {
                    return;
                }

                simulationModel.CurrentDataSource = value;

                simulationDashboardConfigManager.SaveDataSource(suppressConfigFileCreation);
                simulationDashboardConfigManager.UpdateConfig();

                SimulationModelNeedsUpdate();
                simulationResultsUpdater.Update();
                simulationModelUpdater.AnalysisViewModel?.OperationPointSimulation?.UpdateDisplayOnSchematicData();

                // This sets CurrentDataSource on every other dashboard in the project, re-entering
                // this setter there. Their suppressDataSourceChanged flag stops them propagating
                // in turn.
                OnDashboardDataSourceChanged();

                OnPropertyChanged(nameof(CurrentDataSourceUI));
            }
        }

        /// <summary>
        /// Bound by the UI. User choices are tracked for analytics, for example "Affect.Document".
        /// Changes made through CurrentDataSource, such as those copied from other dashboards, are
        /// not tracked.
        /// </summary>
        public DataSource CurrentDataSourceUI
        {
            get => CurrentDataSource;
            set
            {
                BrivoMex.Common.DocumentViews.Helpers.Utils.TrackUserInterfaceFeature(@"Affect." + GetDataSourceNameForAnalytics(value));
                CurrentDataSource = value;
            }
        }

        /// <summary>
        /// Any value other than Document or Project maps to an empty string, giving the event name
        /// "Affect.".
        /// </summary>
        private string GetDataSourceNameForAnalytics(DataSource dataSource)
        {
            switch (dataSource)
            {
                case DataSource.Document:
                    return "Document";
                case DataSource.Project:
                    return "Project";
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region Warnings

        /// <remarks>
        /// This is a hack to enable panel working correctly with free documents,
        /// because panel is initialized twice on different documents and don't
        /// know which document is actually being opened and focused
        /// </remarks>
        public bool ShowFreeDocumentsWarning => isFreeDocument;

        /// <summary>
        /// The dropdown is usable only on a non-SDF panel for a document outside the free-documents
        /// project.
        /// </summary>
        public bool EnableAffectTo => !isSdfPanel && !isFreeDocument;

        /// <summary>
        /// The two verification warnings are mutually exclusive. Both need data in an invalid
        /// state: this one after the first verification has run, the next one before it has.
        /// </summary>
        public bool ShowVerificationWarning => !Repository.IsDataInValidState() && !Repository.BeforeFirstVerification();

        public bool ShowVerificationWarningFirstLauch => !Repository.IsDataInValidState() && Repository.BeforeFirstVerification();

        public ICommand StartVerificationCommand => startVerificationCommand ?? (startVerificationCommand = new SimpleCommand(StartVerification));

        /// <summary>
        /// Checks only the non-first-launch warning, so it can show alongside the first-launch
        /// warning. It also needs models to auto-assign while the auto-assign option is off.
        /// </summary>
        public bool ShowNotAssignedModelsWarning => !ShowVerificationWarning && Repository.NeedToAutoAssignModels() && !BrivoMex.Common.DocumentViews.Helpers.Utils.ModelAutoAssignEnabledOption;

        public ICommand AutoAssignModelsCommand => autoAssignModelsCommand ?? (autoAssignModelsCommand = new SimpleCommand(AutoAssignModels));

        #endregion

        #region Steps

        /// <summary>
        /// Once any verification has run, a verification is attempted before the steps refresh.
        /// Before the first one, only the steps refresh and verification waits for the user.
        /// </summary>
        private void SimulationModelNeedsUpdate()
        {
            if (!Repository.BeforeFirstVerification())
            {
                TryVerification();
            }

            UpdatePreparationAndAnalysisSteps();
        }

        /// <summary>
        /// The flag is true only for this call, so config saves triggered by the refresh receive
        /// true and later saves receive false.
        /// </summary>
        private void UpdatePreparationAndAnalysisSteps()
        {
            // -------- Two-side transaction for app logic and views logic
            suppressConfigFileCreation = true;

            simulationModelUpdater.UpdatePreparationAndAnalysisSteps();

            suppressConfigFileCreation = false;
            // --------
        }

        /// <summary>
        /// The three warnings are re-announced because each reads repository state that just
        /// changed. The verification status and analysis enabled state then refresh to match.
        /// </summary>
        private void SetNeedVerification()
        {
            Repository.SetNeedVerification();

            OnPropertyChanged(nameof(ShowVerificationWarning));
            OnPropertyChanged(nameof(ShowVerificationWarningFirstLauch));
            OnPropertyChanged(nameof(ShowNotAssignedModelsWarning));

            simulationModelUpdater.VerificationViewModel?.UpdateStatus(); 
            simulationModelUpdater.AnalysisViewModel?.UpdateEnabled();
        }

        /// <summary>
        /// The analytics name is chosen from the state before verification starts, so a first run
        /// is tracked as StartFirstVerification.
        /// </summary>
        private void StartVerification()
        {
            BrivoMex.Common.DocumentViews.Helpers.Utils.TrackUserInterfaceFeature(Repository.BeforeFirstVerification() ? @"StartFirstVerification" : @"UpdateVerification");

            Repository.StartVerification();
        }

        private void TryVerification()
        {
            Repository.TryVerification();
        }

        private void AutoAssignModels()
        {
            BrivoMex.Common.DocumentViews.Helpers.Utils.TrackUserInterfaceFeature(@"AutoassignModels");

            Repository.AutoAssignModels();
        }


        public ObservableCollectionEx<BaseStepViewModel> SimulationSteps { get; }

        #endregion

        #endregion 

        #region Notifications

        /// <summary>
        /// Codes matched against document notifications. The two public codes are the view codes
        /// this handler registers.
        /// </summary>
        private const int CodeDocumentActivated = 3;
        private const int CodeDocumentChanged = 51;

        public const int CodeEditGlobalParameters = 32768;
        public const int CodeRunAllAnalyzes = 32769;

        /// <summary>
        /// Lists only the view codes; the document codes are compared directly in
        /// ReceiveNotification.
        /// </summary>
        public int[] GetRegisteredViewNotificationCodes()
        {
            return new[] { CodeEditGlobalParameters, CodeRunAllAnalyzes };
        }

        /// <summary>
        /// Nothing happens unless the focused document kind is SCH or SIMDATA, compared
        /// case-insensitively. Document notifications must concern this dashboard's document,
        /// except CodeDocumentChanged, which is matched by project path below. Both kinds of
        /// notification require the panel to be open.
        /// </summary>
        public void ReceiveNotification(INotification notification)
        {
            var doc = DXP.GlobalVars.DXPWorkSpace?.DM_FocusedDocument();
            var documentKind = doc?.DM_DocumentKind();
            if (!string.Equals(documentKind, @"SCH", StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(documentKind, @"SIMDATA", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            if (notification is IDocumentNotification docNotification)
            {
                var code = docNotification.GetCode();
                var sdoc = docNotification.GetServerDocument();
                // CodeDocumentChanged passes here for any document; every other code needs the
                // notification's server document to be this dashboard's document.
                if (code != CodeDocumentChanged && sdoc != documentReference.Document)
                {
                    return;
                }

                if (!IsPanelOpen())
                {
                    return;
                }

                switch (code)
                {
                    // The first activation initializes; later ones only refresh the dropdown
                    // labels. The dashboard then joins its project list. The full refresh below
                    // runs only when this dashboard is not already active and the focus is not a
                    // free document.
                    case CodeDocumentActivated:
                        if (!initialized)
                        {
                            Initialize(this, null);
                        }
                        else
                        {
                            UpdateDataSourceTypes();
                        }

                        // Hack, to emulate document activation if
                        // the current focued document is free document
                        var dashboardList = GetCurrentDashboardList();
                        // Comparing with false separates a null list, when there is no project and
                        // nothing is added, from a list that lacks this dashboard.
                        if (dashboardList?.Contains(this) == false)
                        {
                            dashboardList.Add(this);
                        }

                        if (GetActiveSimulationDashboard() == this)
                        {
                            return;
                        }

                        if (UpdateIsFreeDocument())
                        {
                            return;
                        }

                        // A quiet verification runs only on a non-SDF panel, after a first
                        // verification, and with the Project source.
                        if (!isSdfPanel && !Repository.BeforeFirstVerification() &&
                            CurrentDataSource == DataSource.Project)
                        {
                            TryVerification();
                        }

                        simulationDashboardConfigManager.UpdateDocumentList();
                        UpdatePreparationAndAnalysisSteps();
                        simulationResultsUpdater.Update();
                    // Uses the shared running analysis, so an analysis launched from another
                    // dashboard also shows here as running.
                    simulationModelUpdater.AnalysisViewModel?.UpdateCurrentAnalysis(currentAnalysis);
                        if (!isSdfPanel)
                        {
                            simulationModelUpdater.AnalysisViewModel?.UpdateEnabled();
                            simulationModelUpdater.AnalysisViewModel?.OperationPointSimulation?.UpdateDisplayOnSchematicData();
                        }

                        SetActiveSimulationDashboard();
                        break;

                    // Handled only by the active, non-free dashboard, and only when the
                    // notification's file name equals the source project's full path, compared
                    // case-insensitively. A change to another project's file is ignored.
                    case CodeDocumentChanged:
                        if (GetActiveSimulationDashboard() != this)
                        {
                            return;
                        }

                        if (UpdateIsFreeDocument())
                        {
                            return;
                        }

                        var sourcePath = Repository.GetSourceDocument()?.DM_Project()?.DM_ProjectFullPath();
                        if (!string.Equals(docNotification.GetFileName(), sourcePath, StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }

                        SimulationModelNeedsUpdate();
                        break;
                }

                return;
            }

            if (notification is IViewNotification viewNotification)
            {
                if (!IsPanelOpen())
                {
                    return;
                }

                int code = viewNotification.GetCode();
                switch (code)
                {
                    case CodeEditGlobalParameters:
                        // Opens the analysis settings in global-parameters mode. Before Initialize
                        // the analysis view model is null and nothing happens.
                        var mode = AdvancedSettingsOpenMode.GlobalParameters;
                        simulationModelUpdater.AnalysisViewModel?.RunAnalysisSettingsCommand?.Execute(mode);
                        break;
                    case CodeRunAllAnalyzes:
                        Repository.RunAllAnalyzes();
                        break;
                }
            }
        }

        #endregion

        #region Postprocessor API

        /// <summary>
        /// Each simple postprocessor call below forwards to the expressions updater, then calls
        /// OnDashboardDataChanged to save config and update related dashboards.
        /// </summary>
        public void PostprocessorAddExpression(string chartId, TExpressionData expressionData, IMeasurementInfo measurementData)
        {
            postprocessorExpressionsUpdater.AddExpression(chartId, expressionData, measurementData);
            OnDashboardDataChanged();
        }

        public void PostprocessorSetExpression(string chartId, TExpressionData oldExpressionData, TExpressionData newExpressionData, IMeasurementInfo oldMeasurementData, IMeasurementInfo newMeasurementData)
        {
            postprocessorExpressionsUpdater.SetExpression(chartId, oldExpressionData, newExpressionData, oldMeasurementData, newMeasurementData);
            OnDashboardDataChanged();
        }

        public void PostprocessorRemoveExpression(string chartId, TExpressionData expressionData, IMeasurementInfo measurementData)
        {
            postprocessorExpressionsUpdater.RemoveExpression(chartId, expressionData, measurementData);
            OnDashboardDataChanged();
        }

        public void PostprocessorMovePlot(string chartId, int from, int to)
        {
            postprocessorExpressionsUpdater.MovePlot(chartId, from, to);
            OnDashboardDataChanged();
        }

        public void PostprocessorRemovePlot(string chartId, int index)
        {
            postprocessorExpressionsUpdater.RemovePlot(chartId, index);
            OnDashboardDataChanged();
        }

        /// <summary>
        /// AddChartToResult reports whether the new chart replaced a chart that belongs to a
        /// result. The updater edits this model and returns the affected output-expression index
        /// and result type; -1 means no output expression. Related dashboards then get the same
        /// histogram directly in their models rather than through config.
        /// </summary>
        public void PostprocessorAddMeasurementHistogram(string chartId, string newChartId, TExpressionData argExpressionData, IMeasurementInfo argMeasurements, MeasurementHistoInfo histoInfo)
        {
            bool isNewChart = simulationResultsUpdater.AddChartToResult(chartId, newChartId);    // new chart replacing old one if part of results                       
            postprocessorExpressionsUpdater.AddMeasurementHistogram(newChartId, isNewChart, argExpressionData, argMeasurements, histoInfo, out var exprNum, out var resultType);
            if (exprNum != -1)
            {
                UpdateRelatedDashboardsBasedOnDataSource(dashboard =>
                {
                    var outputExpressions =
                        (resultType == SimulationResultType.Transient) ? dashboard.simulationModel.AnalysisSetupStep.Transient.OutputExpressions
                        : (resultType == SimulationResultType.DCSweep) ? dashboard.simulationModel.AnalysisSetupStep.DcSweep.OutputExpressions
                        : (resultType == SimulationResultType.ACSweep) ? dashboard.simulationModel.AnalysisSetupStep.AcSweep.OutputExpressions
                        : new List<OutputExpression>(); // Should never happen (only other simulations types are temperature and bias point where exprNum == -1).
                    // A new chart starts from scratch, so every expression's histogram list is
                    // emptied before the new entry goes in.
                    if (isNewChart)
                    {
                        foreach (var exp in outputExpressions)
                        {
                            exp.MeasHistoInfoList.Clear();
                        }
                    }
                    // An index past the end adds nothing. Example: exprNum 2 with three
                    // expressions adds to the third; with two expressions nothing is added.
                    if (exprNum < outputExpressions.Count)
                    {
                        outputExpressions[exprNum].MeasHistoInfoList.Add(histoInfo);
                    }
                });
            }
        }

        /// <summary>
        /// Same flow as the histogram method, but it updates the measurement plot lists.
        /// </summary>
        public void PostprocessorAddMeasurementPlot(string chartId, string newChartId, TExpressionData argExpressionData, IMeasurementInfo argMeasurements, MeasurementPlotInfo plotInfo)
        {
            bool isNewChart = simulationResultsUpdater.AddChartToResult(chartId, newChartId);    // new chart replacing old one if part of results
            postprocessorExpressionsUpdater.AddMeasurementPlot(newChartId, isNewChart, argExpressionData, argMeasurements, plotInfo, out var exprNum, out var resultType);
            if (exprNum != -1)
            {
                UpdateRelatedDashboardsBasedOnDataSource(dashboard =>
                {
                    var outputExpressions =
                        (resultType == SimulationResultType.Transient) ? dashboard.simulationModel.AnalysisSetupStep.Transient.OutputExpressions
                        : (resultType == SimulationResultType.DCSweep) ? dashboard.simulationModel.AnalysisSetupStep.DcSweep.OutputExpressions
                        : (resultType == SimulationResultType.ACSweep) ? dashboard.simulationModel.AnalysisSetupStep.AcSweep.OutputExpressions
                        : new List<OutputExpression>(); // Should never happen (only other simulations types are temperature and bias point where exprNum == -1).
                    if (isNewChart)
                    {
                        foreach (var exp in outputExpressions)
                        {
                            exp.MeasPlotInfoList.Clear();
                        }
                    }
                    if (exprNum < outputExpressions.Count)
                    {
                        outputExpressions[exprNum].MeasPlotInfoList.Add(plotInfo);
                    }
                });
            }
        }

        /// <summary>
        /// A measurement table only toggles a flag on the analysis. The type comes from the name of
        /// the chart being replaced, looked up by the old id; a name that maps to no sweep or
        /// transient type changes nothing.
        /// </summary>
        public void PostprocessorAddMeasurementTable(string chartId, string newChartId)
        {
            simulationResultsUpdater.AddChartToResult(chartId, newChartId);    // new chart replacing old one if part of results

            var chartToReplace = (SimulationResultsUpdater.GetSdfDocument(SchDocument)?.GetProperty_ChartCollection() as IChartCollection)?.GetProperty_ChartById(chartId);
            // compute the associated displayed results type
            var resultType = BrivoMex.Common.DocumentViews.Models.Config.Utils.GetResultTypeByName(chartToReplace?.GetProperty_Name());

            SetShowMeasTableChart(resultType, true);
        }

        /// <summary>
        /// The result of AddChartToResult is not used here; the sensitivity edit is always followed
        /// by a save and propagation.
        /// </summary>
        public void PostprocessorAddMeasurementSensitivity(string chartId, string newChartId, TExpressionData argExpressionData, IMeasurementInfo argMeasurements, MeasurementSensInfo sensInfo)
        {
            simulationResultsUpdater.AddChartToResult(chartId, newChartId);    // new chart replacing old one if part of results

            postprocessorExpressionsUpdater.AddMeasurementSensitivity(newChartId, argExpressionData, argMeasurements, sensInfo);
            OnDashboardDataChanged();
        }

        /// <summary>
        /// Returns when no chart collection exists or the id is null or empty. A measurement table
        /// chart clears the flag for the type of the chart it relates to; sensitivity charts and
        /// all other charts go to their own remover and then save.
        /// </summary>
        public void PostprocessorRemoveChart(string chartId)
        {
            var chartCollection = SimulationResultsUpdater.GetSdfDocument(SchDocument)?.GetProperty_ChartCollection() as IChartCollection;
            if (chartCollection == null || string.IsNullOrEmpty(chartId))
            {
                return;
            }
            var chartToRemove = chartCollection.GetProperty_ChartById(chartId);
            if (chartToRemove.GetProperty_IsMeasurementTableChart())
            {
                // compute the associated displayed results type
                var resultType = BrivoMex.Common.DocumentViews.Models.Config.Utils.GetResultTypeByName(chartCollection.GetProperty_ChartById(chartToRemove.GetProperty_RelatedChartId())?.GetProperty_Name());
                SetShowMeasTableChart(resultType, false);
            }
            else if (chartToRemove.GetProperty_IsSensitivityChart())
            {
                postprocessorExpressionsUpdater.RemoveSensitivityChart(chartId);
                OnDashboardDataChanged();
            }
            else
            {
                postprocessorExpressionsUpdater.RemoveChart(chartId);
                OnDashboardDataChanged();
            }
        }

        /// <summary>
        /// Only DC sweep, AC sweep and transient have the flag; any other type returns before
        /// saving.
        /// </summary>
        private void SetShowMeasTableChart(SimulationResultType resultType, bool value)
        {
            switch (resultType)
            {
                case SimulationResultType.DCSweep:
                    simulationModel.AnalysisSetupStep.DcSweep.ShowMeasTableChart = value;
                    break;
                case SimulationResultType.ACSweep:
                    simulationModel.AnalysisSetupStep.AcSweep.ShowMeasTableChart = value;
                    break;
                case SimulationResultType.Transient:
                    simulationModel.AnalysisSetupStep.Transient.ShowMeasTableChart = value;
                    break;
                default:
                    return;
            }

            OnDashboardDataChanged();
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Saves this dashboard's config, then has others reload it with their suppression flag set
        /// so they do not save back. With the Project source, every other dashboard in the project
        /// reloads. Otherwise only one dashboard sharing this schematic reloads. Example: A, B and
        /// C in one project; a change in A reloads B and C under Project, but under Document only B
        /// if B shares A's schematic.
        /// </summary>
        public void OnDashboardDataChanged()
        {
            if (suppressDataChangedEvents)
            {
                return;
            }

            simulationDashboardConfigManager.SaveConfig(suppressConfigFileCreation);
            if (CurrentDataSource == DataSource.Project)
            {
                DoForAllRelatedDashboards(dashboard =>
                {
                    dashboard.suppressDataChangedEvents = true;
                    dashboard.simulationDashboardConfigManager.UpdateConfig();
                    dashboard.suppressDataChangedEvents = false;
                });
            }
            else
            {
                UpdateRelatedDashboard();
            }
        }

        private void UpdateRelatedDashboard()
        {
            // Find returns only the first other dashboard on the same schematic; no project means
            // nothing to update.
            var relatedSimulationDashboard = GetCurrentDashboardList()?.Find(x => x.SchDocument == SchDocument && x != this);
            if (relatedSimulationDashboard == null)
            {
                return;
            }

            relatedSimulationDashboard.suppressDataChangedEvents = true;
            relatedSimulationDashboard.simulationDashboardConfigManager.UpdateConfig();
            relatedSimulationDashboard.suppressDataChangedEvents = false;
        }

        private void OnDashboardDataSourceChanged()
        {
            if (suppressDataSourceChanged)
            {
                return;
            }

            // Targets every other dashboard in the project, whatever its own data source is.
            DoForAllRelatedDashboards(dashboard =>
            {
                dashboard.suppressDataSourceChanged = true;
                dashboard.CurrentDataSource = CurrentDataSource;
                dashboard.suppressDataSourceChanged = false;
            });
        }

        private void SetActiveSimulationDashboard()
        {
            activeSimulationDashboard = this;
        }

        #endregion

        #region Repository event handlers

        /// <summary>
        /// Acts on the active dashboard, which may differ from the one whose repository raised the
        /// launch event.
        /// </summary>
        private void NotifyAnalysisStarted()
        {
            activeSimulationDashboard?.simulationModelUpdater.AnalysisViewModel?.UpdateCurrentAnalysis(currentAnalysis); 
            activeSimulationDashboard?.simulationResultsUpdater.Update();
        }

        private void NotifyAnalysisFinished()
        {
            activeSimulationDashboard?.simulationModelUpdater.AnalysisViewModel?.UpdateCurrentAnalysis(SimulationResultType.None); 
        }

        /// <summary>
        /// Uses the shared running analysis, so outside a run it passes None.
        /// </summary>
        public SDFInterfaces.IChart GetActiveChart(string chartname)
        {
            return simulationResultsUpdater.GetActiveChart(currentAnalysis, chartname);
        }

        /// <summary>
        /// Non-SDF panels record their schematic as last used, which SDF panels then fall back to,
        /// and sync the related dashboard. The shared type is set before NotifyAnalysisStarted
        /// reads it.
        /// </summary>
        private void OnAnalysisLaunching(object sender, DataRepository.LaunchAnalysisEventArgs e)
        {
            if (!isSdfPanel)
            {
                GlobalConfig.SetLastUsedInSimulationSchDocument(SchDocument);
                UpdateRelatedDashboard();
            }

            simulationResultsUpdater.BeforeLaunchAnalysis(e.ResultType, e.HideAllCharts);
            currentAnalysis = e.ResultType;
            NotifyAnalysisStarted();
        }

        /// <summary>
        /// The shared type returns to None after the results updater has finished with the result
        /// type from the event.
        /// </summary>
        private void OnAnalysisLaunched(object sender, SimulationResultType resultType)
        {
            simulationResultsUpdater.AfterLaunchAnalysis(resultType);
            currentAnalysis = SimulationResultType.None;
            NotifyAnalysisFinished();
        }

        private void OnShowResult(object sender, SimulationResult result)
        {
            simulationResultsUpdater.ShowResult(result);
        }

        /// <summary>
        /// Loads the config stored under the result's name, then opens the analysis that produced
        /// it.
        /// </summary>
        private void OnLoadProfile(object sender, SimulationResult result)
        {
            simulationDashboardConfigManager.LoadResult(result.Name);
            OpenAnalysisByType(result.Type);
        }

        /// <summary>
        /// Opens the analysis step and the sub-analysis for the type. Any other type leaves only
        /// the analysis step open.
        /// </summary>
        private void OpenAnalysisByType(SimulationResultType resultType)
        {
            var analysis = simulationModelUpdater.AnalysisViewModel;
            analysis.IsActive = true;
            switch (resultType)
            {
                case SimulationResultType.OperationPoint:
                    analysis.OperationPointSimulation.IsActive = true;
                    break;
                case SimulationResultType.DCSweep:
                    analysis.DcSweepSimulation.IsActive = true;
                    break;
                case SimulationResultType.ACSweep:
                    analysis.AcSweepSimulation.IsActive = true;
                    break;
                case SimulationResultType.Transient:
                    analysis.TransientSimulation.IsActive = true;
                    break;
            }
        }

        private void OnRemoveResult(object sender, SimulationResult result)
        {
            simulationResultsUpdater.RemoveResult(result);
        }

        private void OnResultLockChanged(object sender, SimulationResult result)
        {
            simulationResultsUpdater.LockResult(result);
        }

        /// <summary>
        /// The step is updated with false here and with true in OnTryVerification. Success is
        /// always decided by OnGetVerificationSuccessful.
        /// </summary>
        private void OnStartVerification(object sender, DataRepository.VerificationEventArgs e)
        {
            OnPropertyChanged(nameof(ShowVerificationWarning));
            OnPropertyChanged(nameof(ShowVerificationWarningFirstLauch));

            simulationModelUpdater.UpdateVerificationStep(false);

            OnPropertyChanged(nameof(ShowNotAssignedModelsWarning));

            simulationModelUpdater.AnalysisViewModel?.UpdateEnabled(); 

            OnGetVerificationSuccessful(sender, e);
        }

        /// <summary>
        /// While auto-assignment runs, this reports failure without touching the verification step.
        /// Otherwise a failed update marks the data as needing verification and reports failure.
        /// </summary>
        private void OnTryVerification(object sender, DataRepository.VerificationEventArgs e)
        {
            if (simulationModelUpdater.VerificationViewModel.IsAutoAssignInProgress)
            {
                // Because it is called from the repository, with no option to reject it. 
                // Will try to update the verification once it is over.
                e.Successfull = false;
                return;
            }

            OnPropertyChanged(nameof(ShowVerificationWarning));
            OnPropertyChanged(nameof(ShowVerificationWarningFirstLauch));

            var success = simulationModelUpdater.UpdateVerificationStep(true);

            OnPropertyChanged(nameof(ShowNotAssignedModelsWarning));

            simulationModelUpdater.AnalysisViewModel?.UpdateEnabled(); 

            if (success)
            {
                OnGetVerificationSuccessful(sender, e);
            }
            else
            {
                SetNeedVerification();
                e.Successfull = false;
            }
        }

        /// <summary>
        /// Success needs both warnings hidden and both electrical and component checks Done. A null
        /// verification view model makes the comparisons false, so the result is failure unless the
        /// panel is SDF.
        /// </summary>
        private void OnGetVerificationSuccessful(object sender, DataRepository.VerificationEventArgs e)
        {
            var verStep = simulationModelUpdater.VerificationViewModel;
            e.Successfull = !ShowVerificationWarningFirstLauch && !ShowVerificationWarning &&
                            verStep?.ElectricalCheckStepStatus == StepStatus.Done &&
                            verStep?.ComponentCheckStepStatus == StepStatus.Done;

            // Hack, because ShowVerificationWarningFirstLauch = true will
            // stuck the UI because of Repository.BeforeFirstVerification()
            //
            // Repository.BeforeFirstVerification() == false only if we
            // run verification at least once
            //
            // For sdf documents we need to emulate flow as if we ran verification
            e.Successfull = e.Successfull || isSdfPanel;
        }

        /// <summary>
        /// A failed run-all opens the verification step so its warning is visible.
        /// </summary>
        private void OnRunAllAnalyzes(object sender, DataRepository.VerificationEventArgs e)
        {
            // Have to show Verification warning
            if (!e.Successfull && simulationModelUpdater.VerificationViewModel != null)
            {
                simulationModelUpdater.VerificationViewModel.IsActive = true;
            }
        }

        /// <summary>
        /// Refreshes this dashboard's lists with the event's settings. Each other dashboard in the
        /// project gets its own settings model with the values copied in by CopyTo, so no instance
        /// is shared between dashboards.
        /// </summary>
        private void UpdateParametricSweepList(object sender, DataRepository.UpdateGlobalParametersEventArgs e)
        {
            simulationModelUpdater.UpdateSourceDocumentList();
            simulationModelUpdater.UpdateParametricSweepList(e.Settings);

            DoForAllRelatedDashboards(dashboard =>
            {
                var settings = dashboard.Repository.ConstructAnalysisSettingsModel(simulationModel.AnalysisSetupStep);
                e.Settings.CopyTo(settings);

                dashboard.simulationModelUpdater.UpdateSourceDocumentList();
                dashboard.simulationModelUpdater.UpdateParametricSweepList(settings);
            });
        }

        /// <summary>
        /// The source-document list is refreshed first so the node list is built from current
        /// documents; the probe handler below follows the same order.
        /// </summary>
        private void UpdateNodeList(object sender, EventArgs e)
        {
            simulationModelUpdater.UpdateSourceDocumentList();
            simulationModelUpdater.UpdateAnalyzesNodeList();
        }

        private void UpdateProbeDisplayValues(object sender, EventArgs e)
        {
            simulationModelUpdater.UpdateSourceDocumentList();
            simulationModelUpdater.UpdateProbeDisplayValues();
        }

        private void ClearSdf(object sender, EventArgs e)
        {
            simulationResultsUpdater.ClearSdf();
        }

        /// <summary>
        /// Any change to the analysis collections is saved and propagated unless suppressed.
        /// </summary>
        private void OnAnalysisViewModelCollectionChanged(object sender, EventArgs e)
        {
            OnDashboardDataChanged();
        }

        #endregion 

        #region Edit Expression Window

        /// <summary>
        /// Open Eidt Expression Dialog.
        /// </summary>
        /// <param name="data">The expression data to edit.</param>
        /// <param name="measurements">Currently defined measurement list.</param>
        /// waves is the list of all displayable waveforms
        /// waveTypes is the list of type of these waveforms
        /// <returns>true if expression was edited.</returns>
        public bool ShowEditExpressionWindow(ref TExpressionData data, List<Measurement> measurements, List<string> waves, List<TVariableType> waveTypes, bool isComplex, int totalPlots, int totalAxes, string caption, bool tableExpr, bool disableExpr, bool activateMeasurements)
        {
            // Complex data opens the dialog as an AC sweep, anything else as a transient. Table
            // expressions disallow measurements. Returns the dialog's result.
            var analysis = isComplex ? SimulationResultType.ACSweep : SimulationResultType.Transient;
            var allowMeasurements = !tableExpr;

            var wavesByCategories = GetSimulationWaves(waves, waveTypes, isComplex);
            return Repository.ShowOutputExpressionDialog(ref data, wavesByCategories, measurements, analysis, totalPlots, totalAxes, caption, allowMeasurements, disableExpr, activateMeasurements);
        }

        /// <summary>
        /// Sorts wave names into categories. The checks run in order: digital type, then the
        /// independent variable ("frequency" if complex, "time" otherwise) as a constant, then
        /// names starting with v or lacking "(" as voltages, then i, p, g and f or q prefixes.
        /// Every wave goes into All. waveTypes must be at least as long as waves.
        /// </summary>
        private Dictionary<string, List<string>> GetSimulationWaves(List<string> waves, List<TVariableType> waveTypes, bool isComplex)
        {
            var waveGroups = ExternalDllsHelper.GetWaveGroups();

            waveGroups.ClearCategories();

            var independentVariableName = isComplex ? "frequency" : "time";
            // Examples: "v(out)" and "net5" become voltages, "i(R1)" a current, "time" in a
            // transient a constant. "x(a)" lands only in All.
            for (int i = 0; i < waves.Count; i++)
            {
                var waveName = waves[i];
                var waveType = waveTypes[i];
                if (waveType == TVariableType.ftDigital)
                {
                    waveGroups.Digital.Add(waveName);               // so digital wave
                }
                else if (string.Equals(waveName, independentVariableName, StringComparison.OrdinalIgnoreCase))
                {
                    waveGroups.Constants.Add(waveName);
                }
                else if (waveName.StartsWith("v", StringComparison.OrdinalIgnoreCase) || !waveName.Contains("("))
                    // all analog voltage waves have formats v(name) or contain v(name) (eg "v(D[15])")
                {
                    waveGroups.Voltages.Add(waveName);
                }
                else if (waveName.StartsWith("i", StringComparison.OrdinalIgnoreCase))
                {
                    waveGroups.Currents.Add(waveName);
                }
                else if (waveName.StartsWith("p", StringComparison.OrdinalIgnoreCase))
                {
                    waveGroups.Powers.Add(waveName);
                }
                else if (waveName.StartsWith("g", StringComparison.OrdinalIgnoreCase))
                {
                    waveGroups.Conductivities.Add(waveName);
                }
                else if (waveName.StartsWith("f", StringComparison.OrdinalIgnoreCase) || waveName.StartsWith("q", StringComparison.OrdinalIgnoreCase))
                {
                    waveGroups.ChargesAndFluxes.Add(waveName);

                }

                waveGroups.All.Add(waveName);
            }

            // Constants matching the complex or real mode are appended to both All and Constants.
            var constantsList = isComplex ? ExternalDllsHelper.GetComplexConstantsList() : ExternalDllsHelper.GetDoubleConstantsList();
            foreach (var constant in constantsList)
            {
                waveGroups.All.Add(constant);
                waveGroups.Constants.Add(constant);
            }

            // Empty categories are dropped, so the dialog only receives groups that have members.
            waveGroups.RemoveEmptyCategories();

            return waveGroups.WavesByCategories;
        }

        #endregion

        private bool IsPanelOpen()
        {
            return DXP.GlobalVars.GUIManager.GetPanelIsOpen("SchSimulationDashboard");
        }

        #region Multiple dashboards: updating related dashboards

        /// <summary>
        /// With the Project source every dashboard in the project is updated; otherwise only those
        /// on this schematic. This dashboard is skipped, and each update runs with the target's
        /// data-changed suppression set. No project means nothing happens.
        /// </summary>
        private void UpdateRelatedDashboardsBasedOnDataSource(Action<SimulationDashboardViewModel> update)
        {
            IEnumerable<SimulationDashboardViewModel> relatedDashboards = GetCurrentDashboardList();
            if (CurrentDataSource != DataSource.Project)
            {
                relatedDashboards = relatedDashboards?.Where(x => x.SchDocument == SchDocument);
            }

            if (relatedDashboards != null)
            {
                foreach (var dashboard in relatedDashboards.Where(x => x != this))
                {
                    dashboard.suppressDataChangedEvents = true;
                    update(dashboard);
                    dashboard.suppressDataChangedEvents = false;
                }
            }
        }

        /// <summary>
        /// Applies the action to every other dashboard in the project without setting any flag;
        /// callers set flags themselves.
        /// </summary>
        private void DoForAllRelatedDashboards(Action<SimulationDashboardViewModel> action)
        {
            var dashboardList = GetCurrentDashboardList();
            if (dashboardList == null)
            {
                return;
            }

            foreach (var dashboard in dashboardList.Where(x => x != this))
            {
                action(dashboard);
            }
        }

        /// <summary>
        /// Keyed by the project of the repository's source document, with an empty list created on
        /// first request. Returns null when there is no source document or project.
        /// </summary>
        private List<SimulationDashboardViewModel> GetCurrentDashboardList()
        {
            var project = Repository.GetSourceDocument()?.DM_Project();
            if (project == null)
            {
                return null;
            }

            if (!dashboardsByProject.ContainsKey(project))
            {
                dashboardsByProject.Add(project, new List<SimulationDashboardViewModel>());
            }

            return dashboardsByProject[project];
        }

        #endregion 

        #region Multiple dashboards: locking by free documents

        /// <remarks>
        /// This is for handling when opening panel and editing free
        /// documents at the same time
        /// </remarks>
        private bool UpdateIsFreeDocument()
        {
            // A document counts as free when the focused project is the workspace's free-documents
            // project.
            isFreeDocument = DXP.GlobalVars.DXPWorkSpace.DM_FocusedProject() == DXP.GlobalVars.DXPWorkSpace.DM_FreeDocumentsProject();
            
            // Before Initialize creates the steps, only the flag is computed and returned.
            if (simulationModelUpdater.VerificationViewModel == null ||
                simulationModelUpdater.PreparationViewModel == null ||
                simulationModelUpdater.AnalysisViewModel == null ||
                simulationResultsUpdater.SimulationResultsViewModel == null)
            {
                return isFreeDocument;
            }

            // Verification and preparation stay disabled on free documents and on SDF panels;
            // analysis and results only on free documents.
            simulationModelUpdater.VerificationViewModel.IsEnabled = !isFreeDocument && !isSdfPanel;
            simulationModelUpdater.PreparationViewModel.IsEnabled = !isFreeDocument && !isSdfPanel;
            simulationModelUpdater.AnalysisViewModel.IsEnabled = !isFreeDocument;
            simulationResultsUpdater.SimulationResultsViewModel.IsEnabled = !isFreeDocument;

            OnPropertyChanged(nameof(ShowFreeDocumentsWarning));
            OnPropertyChanged(nameof(EnableAffectTo));

            return isFreeDocument;
        }

        #endregion 
    }
}
