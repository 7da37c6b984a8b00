namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides a base view model for pad via stack content.
    /// </summary>
    internal interface IPadViaStackContentViewModel
    {
        /// <summary>
        /// Gets the Owner of the ViewModel.
        /// </summary>
        public PadViaStackViewModel Owner { get; }

        /// <summary>
        /// Release the data objects.
        /// </summary>
        void ReleaseDataObjects();

        /// <summary>
        /// Update the views.
        /// </summary>
        void Update();

        /// <summary>
        /// Gets the searchable strings.
        /// </summary>
        IEnumerable<string> GetSearchableStrings();
    }
}
