/*
 * Exposes the angular step of a selection of radial dimensions on top of the shared dimension view
 * model. The AngleStep getter yields null when nothing is selected and otherwise returns what the
 * base class holds under the name AngleStep. The setter writes the value back by that name, then
 * raises a change notification for AngleStep. A flag set for the duration of each write makes a
 * re-entrant assignment to AngleStep a no-op, and it is cleared even when the write throws.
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
    public class PcbRadialDimensionViewModel : PcbDimensionViewModel
    {
        public PcbRadialDimensionViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
        }

        /// <summary>
        /// Each call returns a fresh list containing only the shared dimension behavior.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type> {typeof (PcbDimensionBehavior)};

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbRadialDimensionDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbRadialDimensionDataObject> DataObjects
        {
            // Elements are cast only as they are enumerated, so a wrong type fails late. The
            // result is null with no selection.
            get { return DataObjectsInternal?.Cast<PcbRadialDimensionDataObject>(); }
            set
            {
                // No notification is raised when the incoming collection equals the current one.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Radial Dimension";

#region Properties

        /// <summary>
        /// The displayed label and the lookup name differ; the lookup uses AngleStep.
        /// </summary>
        [System.ComponentModel.DisplayName("Angular Step")]
        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> AngleStep
        {
            get { return GetAngleStep(); }
            set
            {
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
            // With no selection the base lookup is skipped and null is returned.
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<double>) GetDataObjectPropertyValue(nameof (AngleStep));
        }

        private void SetAngleStep(SmartNumericValue<double> newValue)
        {
            // Storing before notifying means a listener that reads AngleStep in response goes
            // through the base lookup after the write.
            SetDataObjectPropertyValue(nameof (AngleStep), newValue);
            OnPropertyChanged(nameof (AngleStep));
        }
    }
}
