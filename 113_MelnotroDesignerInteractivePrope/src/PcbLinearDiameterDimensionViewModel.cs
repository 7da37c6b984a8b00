/*
 * Exposes the rotation of a selection of linear diameter dimensions on top of the shared dimension
 * view model. Rotation reads through GetRotation, which returns null when nothing is selected and
 * otherwise fetches the value stored under the name Rotation from the base class. Writes go
 * through SetRotation, which stores the value by that name and then raises a change notification.
 * supressRotation is true only while a write runs, so a nested write to Rotation in that window is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbLinearDiameterDimensionViewModel : PcbDimensionViewModel
    {
        public PcbLinearDiameterDimensionViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
        }

        /// <summary>
        /// Only the shared dimension behavior is attached, in a new list built per call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type> {typeof (PcbDimensionBehavior)};

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbLinearDiameterDimensionDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbLinearDiameterDimensionDataObject> DataObjects
        {
            // Cast is deferred, so an element of another type throws only when the sequence is
            // enumerated. The result is null when there is no selection.
            get { return DataObjectsInternal?.Cast<PcbLinearDiameterDimensionDataObject>(); }
            set
            {
                // Re-assigning the collection already held returns early without a notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Linear Diameter Dimension";

#region Properties

        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> Rotation
        {
            get { return GetRotation(); }
            set
            {
                // The finally block clears the guard even if the write throws.
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }

        private bool supressRotation;

#endregion


        private SmartNumericValue<double> GetRotation()
        {
            if (DataObjectsInternal == null)
                return null;

            // A stored null passes through this cast as null; any type other than
            // SmartNumericValue<double> throws.
            return (SmartNumericValue<double>) GetDataObjectPropertyValue(nameof (Rotation));
        }

        private void SetRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof (Rotation), newValue);
            OnPropertyChanged(nameof (Rotation));
        }
    }
}
