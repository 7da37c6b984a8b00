namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using System.Collections.Generic;
    using System.Windows.Input;

    /// <summary>
    /// Provide a base view model for TextTypeContentViewModel.
    /// </summary>
    internal interface ITextTypeContentViewModel
    {
        /// <summary>
        /// Gets the owner of the ViewModel.
        /// </summary>
        TextTypeViewModel Owner { get; }

        /// <summary>
        /// Gets the show spedial string form command.
        /// </summary>
        ICommand ShowSpecialStringFormCommand { get; }

        /// <summary>
        /// Release the data objects.
        /// </summary>
        void ReleaseDataObjects();

        /// <summary>
        /// Update the text.
        /// </summary>
        void UpdateText();

        /// <summary>
        /// Gets the searchable strings.
        /// </summary>
        IEnumerable<string> GetSearchableStrings();
    }
}
