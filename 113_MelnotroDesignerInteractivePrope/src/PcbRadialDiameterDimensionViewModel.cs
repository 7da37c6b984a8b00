/*
 * Exposes the angular step of a selection of radial diameter dimensions on top of the shared
 * dimension view model. AngleStep reads through GetAngleStep, which returns null with no selection
 * and otherwise asks the base class for the value held under the name AngleStep. Writes go through
 * SetAngleStep, which stores the value by that name and then raises a change notification.
 * supressAngleStep stays true for the length of a write, so any nested assignment to AngleStep in
 * that window is ignored.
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
    public class PcbRadialDiameterDimensionViewModel : PcbDimensionViewModel
    {
        public PcbRadialDiameterDimensionViewModel(INavigationPcbService navigationPcbService) : base(
            navigationPcbService)
        {
        }

        /// <summary>
        /// Only the shared dimension behavior is attached, and the list is rebuilt on each call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type> {typeof (PcbDimensionBehavior)};

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbRadialDiameterDimensionDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbRadialDiameterDimensionDataObject> DataObjects
        {
            // The cast is deferred to enumeration, so a wrong element type fails there. The result
            // is null with no selection.
            get { return DataObjectsInternal?.Cast<PcbRadialDiameterDimensionDataObject>(); }
            set
            {
                // Assigning the collection already held returns without storing anything or
                // raising a notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Radial Diameter Dimension";

#region Properties

        /// <summary>
        /// The label says Angular Step, but the base lookup uses the property name AngleStep.
        /// </summary>
        [System.ComponentModel.DisplayName("Angular Step")]
        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> AngleStep
        {
            get { return GetAngleStep(); }
            set
            {
                // The finally block resets the guard even if the write throws, so later edits
                // still go through.
                if (!supressAngleStep)
                {
                    try
                    {
                        supressAngleStep = true;
                        SetAngleStep(value);
                    }
                    finally
                    {
                        supressAngleStep = false;
                    }
                }
            }
        }

        private bool supressAngleStep;

#endregion


        private SmartNumericValue<double> GetAngleStep()
        {
            if (DataObjectsInternal == null)
                return null;

            // A null stored value stays null; any type other than SmartNumericValue<double> throws
            // on this cast.
            return (SmartNumericValue<double>) GetDataObjectPropertyValue(nameof (AngleStep));
        }

        private void SetAngleStep(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof (AngleStep), newValue);
            OnPropertyChanged(nameof (AngleStep));
        }
    }
}
