/*
 * Exposes the rotation of a selection of linear dimensions on top of the shared dimension view
 * model. Reading Rotation returns null when there is no selection; otherwise it returns the value
 * the base class holds under the name Rotation. Setting it stores the new value by that name, then
 * raises a change notification for Rotation. While a write is running, supressRotation makes any
 * nested assignment to Rotation a no-op, and the flag is cleared again even if the write throws.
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
    public class PcbLinearDimensionViewModel : PcbDimensionViewModel
    {
        public PcbLinearDimensionViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
        }

        /// <summary>
        /// Each call builds a fresh list holding only the shared dimension behavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type> {typeof (PcbDimensionBehavior)};

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbLinearDimensionDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbLinearDimensionDataObject> DataObjects
        {
            // Elements are cast lazily, so a wrong element type surfaces as InvalidCastException
            // during enumeration. The result is null, not empty, with no selection.
            get { return DataObjectsInternal?.Cast<PcbLinearDimensionDataObject>(); }
            set
            {
                // An assignment of the collection already held raises nothing.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Linear Dimension";

#region Properties

        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> Rotation
        {
            get { return GetRotation(); }
            set
            {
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

            // The cast throws if the base returns something other than a
            // SmartNumericValue<double>; a null result stays null.
            return (SmartNumericValue<double>) GetDataObjectPropertyValue(nameof (Rotation));
        }

        private void SetRotation(SmartNumericValue<double> newValue)
        {
            // Storing first means a listener reading Rotation in response goes through the base
            // lookup after the write.
            SetDataObjectPropertyValue(nameof (Rotation), newValue);
            OnPropertyChanged(nameof (Rotation));
        }
    }
}
