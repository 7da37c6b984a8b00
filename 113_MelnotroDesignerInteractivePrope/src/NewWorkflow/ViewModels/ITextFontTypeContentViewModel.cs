namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using System.Collections.Generic;

    /// <summary>
    /// Provide a base view model for text font type content.
    /// </summary>
    internal interface ITextFontTypeContentViewModel
    {
        /// <summary>
        /// Gets the owner of the ViewModel.
        /// </summary>
        TextFontTypeViewModel Owner { get; }

        /// <summary>
        /// Release the data objects.
        /// </summary>
        void ReleaseDataObjects();

        /// <summary>
        /// Gets the searchable strings.
        /// </summary>
        IEnumerable<string> GetSearchableStrings();
    }
}
