/*
 * Presents deprecated data objects, marks the panel title with a deprecated suffix and exposes the
 * selection typed as DeprecatedDataObject.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class DeprecatedViewModel : StrictlyTypedViewModel
    {
        /// <summary>
        /// With two or more objects the title reads "Multiple objects [Deprecated]"; with one it is
        /// that object's DisplayName plus the suffix.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => $"{(DataObjects.Count() > 1 ? "Multiple objects" : DataObjects.FirstOrDefault().DisplayName)} [Deprecated]";

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(DeprecatedDataObject);
        
        [ViewGeneratorIgnore]
        public IEnumerable<DeprecatedDataObject> DataObjects {
            get => DataObjectsInternal?.Cast<DeprecatedDataObject>();
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                // Writes the shared backing store directly and raises only this property's change
                // notification.
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
    }
}
