/*
 * Exposes the two line widths and the X/Y and X2/Y2 coordinate pairs of a selection of generic
 * dimensions. Every stored field follows one pattern. A private getter returns null with no
 * selection and otherwise fetches the value from the base class by the property's own name. A
 * private setter writes the value by that name and then raises a change notification for it.
 * StartX and StartY hold no state of their own: they forward to X and Y, so both names reach the
 * same stored value. Each stored field has a flag that drops nested writes to it while a write is
 * running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbOriginalDimensionViewModel : PcbDimensionViewModel
    {
        public PcbOriginalDimensionViewModel(INavigationPcbService navigationPcbService) : base(
            navigationPcbService)
        {
        }

        /// <summary>
        /// A new list holding only the shared dimension behavior is built on each call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type> {typeof (PcbDimensionBehavior)};

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbOriginalDimensionDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbOriginalDimensionDataObject> DataObjects
        {
            // Cast is deferred, so a wrong element type throws only on enumeration. The result is
            // null with no selection.
            get { return DataObjectsInternal?.Cast<PcbOriginalDimensionDataObject>(); }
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
        public override string DataObjectTypeDisplayName => "Dimension";

#region Properties

        /// <summary>
        /// The panel label differs from the property name, but the base lookup still uses the name
        /// LineWidth.
        /// </summary>
        [System.ComponentModel.DisplayName("Dimension Line Width")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> LineWidth
        {
            get { return GetLineWidth(); }
            set
            {
                // The guard is set only for the duration of SetLineWidth. A re-entrant write to
                // LineWidth from the notification is ignored, and finally clears the guard even if
                // the write throws.
                if (!supressLineWidth)
                {
                    try
                    {
                        supressLineWidth = true;
                        SetLineWidth(value);
                    }
                    finally
                    {
                        supressLineWidth = false;
                    }
                }
            }
        }

        private bool supressLineWidth;

        /// <summary>
        /// The label reads Extension Line Width while the property and the name used for the base
        /// lookup are ExtensionLineSize, so any rename has to keep the lookup name in step.
        /// </summary>
        [System.ComponentModel.DisplayName("Extension Line Width")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> ExtensionLineSize
        {
            get { return GetExtensionLineSize(); }
            set
            {
                if (!supressExtensionLineSize)
                {
                    try
                    {
                        supressExtensionLineSize = true;
                        SetExtensionLineSize(value);
                    }
                    finally
                    {
                        supressExtensionLineSize = false;
                    }
                }
            }
        }

        private bool supressExtensionLineSize;


        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }

        private bool supressX;


        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }

        private bool supressY;

        /// <summary>
        /// The attribute names the X data object property for this alias. StartX itself stores
        /// nothing.
        /// </summary>
        [DataObjectPropertyName("X")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> StartX
        {
            get { return X; }
            // Writing StartX runs X's setter, so it shares supressX and raises a notification only
            // for X, never for StartX.
            set { X = value; }
        }

        [DataObjectPropertyName("Y")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> StartY
        {
            get { return Y; }
            // Same forwarding as StartX: writes go through Y and share its guard and notification.
            set { Y = value; }
        }

        /// <summary>
        /// X2 and Y2 have their own guards, independent of X and Y. A write to X2 made while X is
        /// being written is therefore not suppressed.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> X2
        {
            get { return GetX2(); }
            set
            {
                if (!supressX2)
                {
                    try
                    {
                        supressX2 = true;
                        SetX2(value);
                    }
                    finally
                    {
                        supressX2 = false;
                    }
                }
            }
        }

        private bool supressX2;

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Y2
        {
            get { return GetY2(); }
            set
            {
                if (!supressY2)
                {
                    try
                    {
                        supressY2 = true;
                        SetY2(value);
                    }
                    finally
                    {
                        supressY2 = false;
                    }
                }
            }
        }

        private bool supressY2;

#endregion


        private SmartNumericValue<int> GetLineWidth()
        {
            if (DataObjectsInternal == null)
                return null;

            // A stored null passes through as null; any type other than SmartNumericValue<int>
            // makes the cast throw.
            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (LineWidth));
        }

        private void SetLineWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof (LineWidth), newValue);
            OnPropertyChanged(nameof (LineWidth));
        }

        private SmartNumericValue<int> GetExtensionLineSize()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (ExtensionLineSize));
        }

        private void SetExtensionLineSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof (ExtensionLineSize), newValue);
            OnPropertyChanged(nameof (ExtensionLineSize));
        }

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // Writing StartX ends up here as well, so the notification below always names X.
            SetDataObjectPropertyValue(nameof (X), newValue);
            OnPropertyChanged(nameof (X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            // Writing StartY ends up here as well, so the notification below always names Y.
            SetDataObjectPropertyValue(nameof (Y), newValue);
            OnPropertyChanged(nameof (Y));
        }

        private SmartNumericValue<int> GetX2()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (X2));
        }

        private void SetX2(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof (X2), newValue);
            OnPropertyChanged(nameof (X2));
        }

        private SmartNumericValue<int> GetY2()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>) GetDataObjectPropertyValue(nameof (Y2));
        }

        private void SetY2(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof (Y2), newValue);
            OnPropertyChanged(nameof (Y2));
        }
    }
}
