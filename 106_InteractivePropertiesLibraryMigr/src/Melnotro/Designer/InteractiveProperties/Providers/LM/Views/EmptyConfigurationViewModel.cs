/*
 * A typed view model for a configuration with no objects; it exposes the shared data object store
 * as EmptyConfigurationDataObject items and shows a fixed display name.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using global::InteractiveProperties.LibraryMigrator.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.LM.Views
{
    public class EmptyConfigurationViewModel : StrictlyTypedViewModel
    {
        public EmptyConfigurationViewModel()
        {

        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(EmptyConfigurationDataObject);

        [ViewGeneratorIgnore]
        public new IEnumerable<EmptyConfigurationDataObject>? DataObjects
        {
            // Cast is lazy, so a stored item of another type fails only when enumerated; a null
            // store yields null.
            get { return DataObjectsInternal?.Cast<EmptyConfigurationDataObject>(); }
            set
            {
                // An unchanged value returns early, so no change notification fires.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "No objects to configure";
    }
}
