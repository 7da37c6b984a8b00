/*
 * View model of the preparation step. It exposes rows of sources and probes for binding and
 * derives the step status from the model's sources. UpdateStatus writes the computed status both
 * to the shared PreparationModel and to the inherited StepStatus, so the model and the view agree.
 */
using System.Linq;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Preparation;
using BrivoMex.Common.DocumentViews.Repositories;

namespace BrivoMex.Common.DocumentViews.ViewModels.Preparation
{
    /// <summary>
    /// The preparation step: the sources and probes of the design.
    /// </summary>
    public class PreparationViewModel : BaseStepViewModel
    {
        private readonly PreparationModel model;
        private readonly IRepository repository;

        public PreparationViewModel(PreparationModel model, IRepository repository) : base(model.StepName)
        {
            this.model = model;
            this.repository = repository;
        }

        /// <summary>
        /// Nothing in this class fills this collection or Probes; both start empty.
        /// </summary>
        public ObservableCollectionEx<SimulationSourceViewModel> SimulationSources { get; } = new ObservableCollectionEx<SimulationSourceViewModel>();

        public ObservableCollectionEx<ProbeViewModel> Probes { get; } = new ObservableCollectionEx<ProbeViewModel>();

        /// <summary>
        /// Ready once the design has a source in use.
        /// </summary>
        public override void UpdateStatus()
        {
            // This reads the model's sources, not the SimulationSources rows. If the model has no
            // sources at all, Any is false and the step needs fixes.
            model.StepStatus = model.SimulationSources.Any(x => x.Used) ? StepStatus.Done : StepStatus.NeedFixes;
            StepStatus = model.StepStatus;
        }
    }
}
