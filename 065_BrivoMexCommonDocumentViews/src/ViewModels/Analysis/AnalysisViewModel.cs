using System;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Repositories;
using BrivoMex.Common.DocumentViews.Views.Analysis;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// The analysis step: the operating point, DC sweep, AC sweep and transient analyses, and the
    /// advanced settings they share. Any edit raises CollectionChanged, on which the dashboard
    /// saves its config.
    /// </summary>
    public class AnalysisViewModel : BaseStepViewModel
    {
        private readonly AnalysisSetupModel model;

        public AnalysisViewModel(AnalysisSetupModel model, SimulationModel simulationModel, IRepository repository) : base("Analysis")
        {
            this.model = model;
            SimulationModel = simulationModel;
            Repository = repository;
            OperationPointSimulation = new OperationPointViewModel(this);
            DcSweepSimulation = new DCSweepViewModel(this, model.DcSweep);
            AcSweepSimulation = new ACSweepViewModel(this, model.AcSweep);
            TransientSimulation = new TransientViewModel(this, model.Transient);
            RunAnalysisSettingsCommand = new RelayCommand<object>(x => ShowAnalysisSettings(x is AdvancedSettingsOpenMode mode ? mode : AdvancedSettingsOpenMode.General));
            Refresh();
        }

        public event EventHandler CollectionChanged;

        /// <summary>
        /// Raised with the expression as sender once its edit dialog closed.
        /// </summary>
        public event EventHandler OutputExpressionDialogClosed;

        public SimulationModel SimulationModel { get; }
        public IRepository Repository { get; }

        public OperationPointViewModel OperationPointSimulation { get; }
        public DCSweepViewModel DcSweepSimulation { get; }
        public ACSweepViewModel AcSweepSimulation { get; }
        public TransientViewModel TransientSimulation { get; }

        private AnalysisTypeViewModel[] Analyses => new AnalysisTypeViewModel[] { OperationPointSimulation, DcSweepSimulation, AcSweepSimulation, TransientSimulation };

        public ICommand RunAnalysisSettingsCommand { get; }

        /// <summary>
        /// The expression whose field had focus when an expression was added.
        /// </summary>
        public OutputExpressionViewModel ActiveOutputExpression { get; private set; }

        /// <summary>
        /// The expression added last, whose text box takes focus once it is shown.
        /// </summary>
        public OutputExpressionViewModel LastAddedOutputExpression { get; set; }

        public void SetActiveOutputExpression(OutputExpressionViewModel viewModel)
        {
            ActiveOutputExpression = viewModel;
        }

        public void UpdateOutputExpressionsTotalPlots(OutputExpressionViewModel viewModel)
        {
            foreach (var analysis in Analyses.OfType<ExpressionAnalysisViewModel>().Where(x => x.OutputExpressions.Contains(viewModel)))
            {
                analysis.UpdateTotalPlots();
                OnChanged();
            }
        }

        /// <summary>
        /// Analyses run only on a design whose verification is up to date.
        /// </summary>
        public void UpdateEnabled()
        {
            bool canRun = Repository.IsDataInValidState();
            foreach (var analysis in Analyses)
            {
                analysis.CanRun = canRun;
            }
        }

        /// <summary>
        /// Marks the running analysis; None when no analysis runs.
        /// </summary>
        public void UpdateCurrentAnalysis(SimulationResultType resultType)
        {
            foreach (var analysis in Analyses)
            {
                analysis.IsRunning = analysis.ResultType == resultType;
            }
        }

        /// <summary>
        /// Rebuilds the analyses' rows from the model, after it was loaded or changed elsewhere.
        /// </summary>
        public void Refresh()
        {
            foreach (var analysis in Analyses)
            {
                analysis.Refresh();
            }
        }

        /// <summary>
        /// One analysis is open at a time, and opening one opens the step.
        /// </summary>
        internal void OnAnalysisActivated(AnalysisTypeViewModel activated)
        {
            foreach (var analysis in Analyses.Where(x => x != activated))
            {
                analysis.IsActive = false;
            }
            IsActive = true;
        }

        internal void OnChanged()
        {
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void OnOutputExpressionDialogClosed(OutputExpressionViewModel viewModel)
        {
            OutputExpressionDialogClosed?.Invoke(viewModel, EventArgs.Empty);
        }

        /// <summary>
        /// Edits the shared advanced settings; on OK the sweep lists are rebuilt and the config
        /// saved.
        /// </summary>
        private void ShowAnalysisSettings(AdvancedSettingsOpenMode mode)
        {
            var settings = Repository.ConstructAnalysisSettingsModel(model);
            var viewModel = new AnalysisAdvancedSettingsViewModel(settings, Repository, mode);
            var window = new AnalysisSettings(viewModel);
            if (window.ShowDialog() == true)
            {
                viewModel.UpdateParametricSweepList();
                Repository.UpdateNodeList();
                OnChanged();
            }
        }
    }
}
