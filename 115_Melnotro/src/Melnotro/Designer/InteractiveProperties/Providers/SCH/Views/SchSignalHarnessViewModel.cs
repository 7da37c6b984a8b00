using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// ViewModel for Sch's Signal Harness object.
    /// </summary>
    public class SchSignalHarnessViewModel : SchBusViewModel
    {
        /// <inheritdoc/>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchSignalHarnessDataObject);

        /// <summary>
        /// Gets or sets the data objects that are processed by the view model.
        /// </summary>
        [ViewGeneratorIgnore]
        public new IEnumerable<SchSignalHarnessDataObject> DataObjects
        {
            // Hides the base DataObjects with a typed view; the cast is lazy, so an element of
            // another type only throws when enumerated.
            get => DataObjectsInternal?.Cast<SchSignalHarnessDataObject>();
            set
            {
                // Reference comparison only: assigning an equal but different sequence still
                // raises a change notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// Gets the name of the data object type that is processed by the view model
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Signal Harness";
    }
}
