/*
 * Base for one analysis of the analysis step. It holds the result type, the active, running and
 * can-run flags, and a run command that asks the owner's repository to launch that result type.
 */
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Results;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// One analysis of the analysis step, which runs on its own.
    /// </summary>
    public abstract class AnalysisTypeViewModel : NotifyPropertyChangedBase
    {
        private bool isActive;
        private bool isRunning;
        private bool canRun;

        protected AnalysisTypeViewModel(AnalysisViewModel owner, SimulationResultType resultType)
        {
            Owner = owner;
            ResultType = resultType;
            // The command can execute only while CanRun is true.
            RunCommand = new SimpleCommand(() => Owner.Repository.LaunchAnalysis(ResultType, false), () => CanRun);
        }

        protected AnalysisViewModel Owner { get; }

        public SimulationResultType ResultType { get; }

        public ICommand RunCommand { get; }

        public bool IsActive
        {
            get => isActive;
            set
            {
                // Only a change to true notifies the owner; deactivating, or setting the same
                // value again, does not.
                if (Set(ref isActive, value) && value)
                {
                    Owner.OnAnalysisActivated(this);
                }
            }
        }

        public bool IsRunning
        {
            get => isRunning;
            set => Set(ref isRunning, value);
        }

        public bool CanRun
        {
            get => canRun;
            set => Set(ref canRun, value);
        }

        /// <summary>
        /// Rebuilds what the view shows from the model.
        /// </summary>
        public virtual void Refresh()
        {
        }
    }
}
