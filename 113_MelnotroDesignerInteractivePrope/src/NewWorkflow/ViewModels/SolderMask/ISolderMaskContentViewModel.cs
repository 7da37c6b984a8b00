namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.SolderMask
{
    using System.Collections.Generic;
    using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

    /// <summary>
    /// Provides a base view model for solder mask content.
    /// </summary>
    internal interface ISolderMaskContentViewModel
    {
        /// <summary>
        /// Gets the Owner of the ViewModel.
        /// </summary>
        public IPropertyViewModelBase Owner { get; }

        /// <summary>
        /// Release the data objects.
        /// </summary>
        void ReleaseDataObjects();

        /// <summary>
        /// Update the text.
        /// </summary>
        void Update();

        /// <summary>
        /// Gets the searchable strings.
        /// </summary>
        IEnumerable<string> GetSearchableStrings();
    }
}
