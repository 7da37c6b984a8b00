namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PolygonPourPreview
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides a base view model for polygon pour preview container.
    /// </summary>
    internal interface IPolygonPourPreviewContainerViewModel
    {
        /// <summary>
        /// Release the data objects.
        /// </summary>
        void ReleaseDataObjects();

        /// <summary>Raises the System.ComponentModel.INotifyPropertyChanged.PropertyChanged event for the specified property.</summary>
        /// <param name="propName">A System.String that contains the name of the property that changed.</param>
        void RaisePropertyChanged(string propName);

        /// <summary>
        /// Gets the searchable strings.
        /// </summary>
        IEnumerable<string> GetSearchableStrings();

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        string SearchText { get; set; }
    }
}
