/*
 * View model for baseline dimension data objects that adds an editable Rotation to
 * PcbDimensionViewModel. Rotation is read and written by property name through the base helpers
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue, and each write raises a change
 * notification for Rotation. A flag keeps the setter from being re-entered while a write is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

using PcbDataModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbBaselineDimensionViewModel: PcbDimensionViewModel
    {
        #region States

        /// <summary>
        /// True only while SetRotation runs; the finally block clears it even if the write throws.
        /// </summary>
        private bool supressRotation;

        #endregion

        #region Constructors

        public PcbBaselineDimensionViewModel(INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
        }

        #endregion

        #region Overrides of StrictlyTypedViewModel

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbDataModel.PcbBaselineDimensionDataObject); }
        }
        #endregion

        #region View Hooks
        [ViewGeneratorIgnore]
        public IEnumerable<PcbDataModel.PcbBaselineDimensionDataObject> DataObjects
        {
            get
            {
                // Lazy typed view of the shared collection; null when nothing is set.
                return DataObjectsInternal?.Cast<PcbBaselineDimensionDataObject>();
            }
            set
            {
                // A notification fires only when a different collection reference is assigned.
                if (DataObjectsInternal != value)
                {
                    DataObjectsInternal = value;
                    OnPropertyChanged("DataObjects");
                }
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                return "Baseline Dimension";
            }
        }

        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> Rotation
        {
            get
            {
                return GetRotation();
            }
            set
            {
                // A nested assignment made during a write, for example by a handler of the
                // Rotation notification, is ignored rather than recursing.
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation( value );

                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }

        private SmartNumericValue<double> GetRotation()
        {
            if (DataObjectsInternal == null)
            {
                // Null tells the view there is nothing to show.
                return null;
            }
            else
            {
                // The stored value is unboxed as double, so the data object's Rotation must hold a
                // double; it is then converted to the returned type.
                return (double)GetDataObjectPropertyValue("Rotation");
            }
        }

        private void SetRotation( SmartNumericValue<double> newValue )
        {
            // The write comes before the notification, so listeners that read Rotation again get
            // the new value through GetRotation.
            SetDataObjectPropertyValue( "Rotation", newValue );
            OnPropertyChanged( "Rotation" );
        }
        #endregion
    }
}
