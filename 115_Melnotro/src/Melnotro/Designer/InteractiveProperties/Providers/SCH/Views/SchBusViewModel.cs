/*
 * Binds a selection of schematic bus objects. It reuses the editable properties of
 * SchPolygonViewModel and changes only the data object type, the display name and the attached
 * behavior list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchBusViewModel : SchPolygonViewModel
    {
        /// <summary>
        /// Builds a new one-element list on every call, so changing a returned list does not affect
        /// later results. SchLocationBehavior is the only behavior type it names.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
       {
         typeof(SchLocationBehavior),
       };
        }
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchBusDataObject);
        /// <summary>
        /// Null until assigned; elements that are not SchBusDataObject throw only when the lazy
        /// Cast is enumerated.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchBusDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchBusDataObject>(); }
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Bus";
    }
}
