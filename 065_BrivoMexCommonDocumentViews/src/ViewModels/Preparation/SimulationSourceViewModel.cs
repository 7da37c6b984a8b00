/*
 * Wraps one SimulationSource for a table row. Name, kind and value pass straight through from the
 * model, and the Used flag is written back to the model. Every real change of Used marks the
 * repository as needing verification before the view is notified.
 */
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Preparation;
using BrivoMex.Common.DocumentViews.Repositories;

namespace BrivoMex.Common.DocumentViews.ViewModels.Preparation
{
    /// <summary>
    /// A signal source row; unticking it excludes the source from simulation, which calls for a
    /// new verification.
    /// </summary>
    public class SimulationSourceViewModel : NotifyPropertyChangedBase
    {
        private readonly SimulationSource model;
        private readonly IRepository repository;

        public SimulationSourceViewModel(SimulationSource model, IRepository repository)
        {
            this.model = model;
            this.repository = repository;
        }

        public string Name => model.Name;
        public string Kind => model.Kind;
        public string Value => model.Value;

        public bool Used
        {
            get => model.Used;
            set
            {
                // Returning early when the value is unchanged means a repeated binding write does
                // not flag a new verification.
                if (model.Used == value)
                {
                    return;
                }
                model.Used = value;
                repository.SetNeedVerification();
                OnPropertyChanged();
            }
        }
    }
}
