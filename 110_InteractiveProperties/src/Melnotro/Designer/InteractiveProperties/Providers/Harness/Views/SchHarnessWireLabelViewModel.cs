using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
/// <summary>
/// This special view model displays info about Harness Wire Label in interactive Properties
/// </summary>
    public class SchHarnessWireLabelViewModel : SchNetLabelViewModel
    {
        /// <summary>
        /// Data object type
        /// For the UI to update when the binding changes for the data object type
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            // Overridden so the panel binds harness wire label data objects instead of the base
            // net label type.
            get { return typeof(SchHarnessWireLabelDataObject); }
        }

        /// <summary>
        /// Data object instances
        /// For the UI to update when the binding changes for the data object
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchHarnessWireLabelDataObject> DataObjects
        {
            // The cast is lazy: a wrongly typed element throws only when enumerated, not here. A
            // null backing collection yields null rather than an empty sequence.
            get { return DataObjectsInternal?.Cast<SchHarnessWireLabelDataObject>(); }
            set
            {
                // Reference comparison: assigning the same collection instance raises no change
                // notice, so in-place edits to it go unnoticed by bindings.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// DataObject Type Displayname is displayed as header in interactive UI
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            // Header text comes from the resource file, so it follows the UI culture.
            get { return global::InteractiveProperties.Providers.Harness.Views.Properties.Resources.HarnessWireLabelText; }
        }
    }
}
