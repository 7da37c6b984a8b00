/*
 * View model of the results step. It keeps a list of result rows that is rebuilt from
 * SimulationResultsModel on each Update call, and it exposes a command that calls the repository's
 * ClearSdf. Each rebuild creates fresh SimulationResultViewModel instances that share this view
 * model's repository.
 */
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Repositories;

namespace BrivoMex.Common.DocumentViews.ViewModels.Results
{
    /// <summary>
    /// The results step: the stored results, newest first.
    /// </summary>
    public class SimulationResultsViewModel : BaseStepViewModel
    {
        private readonly SimulationResultsModel model;
        private readonly IRepository repository;

        public SimulationResultsViewModel(SimulationResultsModel model, IRepository repository) : base(model.StepName)
        {
            this.model = model;
            this.repository = repository;
            ClearCommand = new SimpleCommand(repository.ClearSdf);
        }

        public ObservableCollectionEx<SimulationResultViewModel> Results { get; } = new ObservableCollectionEx<SimulationResultViewModel>();

        public ICommand ClearCommand { get; }

        /// <summary>
        /// Rebuilds the rows from the model.
        /// </summary>
        public void Update()
        {
            // Clearing and refilling happen inside the collection's suppress-change-events block.
            // The using statement closes the block even if building a row throws.
            using (Results.DeclareSuppressChangeEventsBlock())
            {
                Results.Clear();
                // OrderByDescending is a stable sort, so results with equal Date values keep their
                // order from the model.
                Results.AddRange(model.Results.OrderByDescending(x => x.Date).Select(x => new SimulationResultViewModel(x, repository)));
            }
        }
    }
}
