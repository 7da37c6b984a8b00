using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget
{
    /// <summary>
    /// Provide view-model for target mode.
    /// </summary>
    internal interface ITargetModeViewModel
    {
        /// <summary>
        /// Releases the underlying data objects.
        /// </summary>
        void ReleaseDataObjects();

        /// <summary>
        /// Gets the searchable strings.
        /// </summary>
        IEnumerable<string> GetSearchableStrings();

        /// <summary>Occurs when selection changed.</summary>
        event EventHandler SelectionChanged;
    }
}
