using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardObjectsForSnapping
{
    /// <summary>
    /// Provides view-model of snap range data.
    /// </summary>
    internal interface ISnapRangeViewModel
    {
        /// <summary>
        /// Gets name value.
        /// </summary>
        string Name { get; }

    }
}
