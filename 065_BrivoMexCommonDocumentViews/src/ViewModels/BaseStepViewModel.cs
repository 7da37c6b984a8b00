/*
 * Base class for the dashboard's step view models. It holds the step's name, whether the step is
 * expanded and enabled, and its status, and each property raises change notifications through Set.
 * Setting IsActive to true raises StepActivated with the step itself as the argument. Subclasses
 * compute StepStatus by overriding UpdateStatus.
 */
using System;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models;

namespace BrivoMex.Common.DocumentViews.ViewModels
{
    /// <summary>
    /// One expandable step of the dashboard. Activating a step raises StepActivated, so the
    /// dashboard can collapse the others.
    /// </summary>
    public abstract class BaseStepViewModel : NotifyPropertyChangedBase
    {
        private bool isActive;
        private bool isEnabled = true;
        private StepStatus stepStatus;

        protected BaseStepViewModel(string stepName)
        {
            StepName = stepName;
        }

        public event EventHandler<BaseStepViewModel> StepActivated;

        public string StepName { get; }

        public bool IsActive
        {
            get => isActive;
            set
            {
                // The event is raised only when Set reports a change and the new value is true, so
                // setting IsActive to false never raises it.
                if (Set(ref isActive, value) && value)
                {
                    StepActivated?.Invoke(this, this);
                }
            }
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }

        public StepStatus StepStatus
        {
            get => stepStatus;
            protected set => Set(ref stepStatus, value);
        }

        /// <summary>
        /// The base implementation does nothing, so StepStatus keeps its default value unless a
        /// subclass overrides this method.
        /// </summary>
        public virtual void UpdateStatus()
        {
        }
    }
}
