/*
 * View model for center dimension data objects that adds editable Size and Rotation to
 * PcbDimensionViewModel. Both properties follow the same path. The getter reads the named property
 * through GetDataObjectPropertyValue and returns null when there are no data objects. The setter
 * writes through SetDataObjectPropertyValue and then raises the matching change notification. Each
 * property has its own suppression flag, so a write to one never blocks the other, but a nested
 * write to the same property during its own update is dropped.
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
    public class PcbCenterDimensionViewModel: PcbDimensionViewModel
    {
        #region States

        /// <summary>
        /// Set only for the duration of SetSize and cleared in finally, even if the write throws.
        /// </summary>
        private bool supressSize;

        /// <summary>
        /// Independent of supressSize, so setting Rotation from within a Size update still takes
        /// effect.
        /// </summary>
        private bool supressRotation;

        #endregion

        #region Constructors

        public PcbCenterDimensionViewModel(INavigationPcbService navigationPcbService )
            : base(navigationPcbService)
        {
        }

        #endregion

        #region Overrides of StrictlyTypedViewModel

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbDataModel.PcbCenterDimensionDataObject); }
        }
        #endregion

        #region View Hooks
        [ViewGeneratorIgnore]
        public IEnumerable<PcbDataModel.PcbCenterDimensionDataObject> DataObjects
        {
            get
            {
                // Lazy typed view of the shared collection; null when unset.
                return DataObjectsInternal?.Cast<PcbCenterDimensionDataObject>();
            }
            set
            {
                // Assigning the same reference raises no notification.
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
                return "Center Dimension";
            }
        }

        /// <summary>
        /// Size is an integer value shown through the length converter and hidden while placing.
        /// </summary>
        [ ConverterType( "LengthConverter" ) ]
        [ HiddenWhenPlacing() ]
        public SmartNumericValue<int> Size
        {
            get
            {
                return GetSize();
            }
            set
            {
                // Re-entrant writes made during SetSize are skipped instead of recursing.
                if ( !supressSize )
                {
                    try
                    {
                        supressSize = true;
                        SetSize( value );

                    }
                    finally
                    {
                        supressSize = false;
                    }
                }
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

        private SmartNumericValue<int> GetSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                // Unboxed as int, so the data object's Size must be stored as an int.
                return (int)GetDataObjectPropertyValue("Size");
            }
        }

        private void SetSize( SmartNumericValue<int> newValue )
        {
            // The write comes before the notification, so listeners that read Size again see the
            // new value.
            SetDataObjectPropertyValue( "Size", newValue );
            OnPropertyChanged( "Size" );
        }

        private SmartNumericValue<double> GetRotation()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            else
            {
                // Unboxed as double, so the data object's Rotation must be stored as a double.
                return (double)GetDataObjectPropertyValue("Rotation");
            }
        }

        private void SetRotation( SmartNumericValue<double> newValue )
        {
            SetDataObjectPropertyValue( "Rotation", newValue );
            OnPropertyChanged( "Rotation" );
        }
        #endregion
    }
}
