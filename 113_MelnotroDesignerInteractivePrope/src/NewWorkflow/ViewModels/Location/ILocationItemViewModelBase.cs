using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Location
{
    /// <summary>
    /// Describes underlying location item.
    /// </summary>
    internal interface ILocationItemViewModelBase
    {
        /// <summary>
        /// Gets owner of corresponding <see cref="LocationItemViewModel"/> object.
        /// </summary>
        LocationViewModel Owner { get; }

        /// <summary>
        /// Gets a value indicating whether locked flag is active.
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// Gets the searchable strings.
        /// </summary>
        /// <returns>A sequence of searchable strings.</returns>
        IEnumerable<string> GetSearchableStrings();

        /// <summary>
        /// Updates the location item.
        /// </summary>
        void Update();

        /// <summary>Occurs when ValueString or ValueIsDefined property is changed.</summary>
        event EventHandler LocationChanged;
    }
}
