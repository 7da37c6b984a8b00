/*
 * Exposes the endpoints, extents, color and line width of selected schematic bus entry objects as
 * bindable properties. Each one is read and written through the base class's name-keyed data
 * object accessors. Every setter goes through a private Set helper that writes the value and then
 * calls the overridden OnPropertyChanged. That override also announces related coordinates: X and
 * X2 changes announce SizeX, Y and Y2 changes announce SizeY, and SizeX and SizeY changes announce
 * X2 and Y2. Getters return default values until DataObjects supplies a selection, and a
 * per-property flag drops nested assignments made while that property is being written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    public class SchBusEntryViewModel : SchGraphicalObjectViewModel
    {
        /// <summary>
        /// Calls base first, so the changed property itself is announced before its dependants. The
        /// follow-up notifications also go to base.OnPropertyChanged rather than back through this
        /// override. A virtual call here would re-enter the switch, and because SizeX announces X2
        /// and X2 announces SizeX, the two cases would recurse without end.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                // Example: SetX writes X, then this method announces X followed by SizeX, so a
                // listener bound to SizeX refreshes even though SizeX itself was not written.
                case nameof(X):
                case nameof(X2):
                {
                    base.OnPropertyChanged(nameof(SizeX));

                    break;
                }                
                case nameof(Y):
                case nameof(Y2):
                {
                    base.OnPropertyChanged(nameof(SizeY));

                    break;
                }
                // A SizeX change announces X2 only. X gets no notification from this path, so
                // listeners relying on these events re-read only X2 after a size edit.
                case nameof(SizeX):
                {
                    base.OnPropertyChanged(nameof(X2));

                    break;
                }
                case nameof(SizeY):
                {
                    base.OnPropertyChanged(nameof(Y2));

                    break;
                }
            }

        }
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchBusEntryDataObject);
        /// <summary>
        /// Null until a selection is assigned; the lazy Cast throws on enumeration if an element is
        /// not a SchBusEntryDataObject. Assigning the value already held raises no notification.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchBusEntryDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchBusEntryDataObject>(); }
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
        public override string DataObjectTypeDisplayName => "Bus Entry";
        /// <summary>
        /// Focus starts on "X", the first coordinate property declared below.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(X);

        #region ViewModel Properties

        /// <summary>
        /// Guards X while SetX is writing. SetX raises notifications for X and then SizeX, and any
        /// assignment to X made by a listener of those notifications is ignored instead of starting
        /// a second write.
        /// </summary>
        private bool supressX;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                if (supressX)
                    return;

                try
                {
                    supressX = true;
                    SetX(value);
                }
                finally
                {
                    // Reset even when SetX throws, so X stays editable afterwards; every other
                    // flag in this class is cleared the same way.
                    supressX = false;
                }
            }
        }

        private bool supressY;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set
            {
                if (supressY)
                    return;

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

        private bool supressX2;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> X2
        {
            get { return GetX2(); }
            set
            {
                if (supressX2)
                    return;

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

        private bool supressY2;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> Y2
        {
            get { return GetY2(); }
            set
            {
                if (supressY2)
                    return;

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

        /// <summary>
        /// Read and written under its own name "SizeX", like the coordinates. This class does not
        /// compute it from X and X2; it only links their change notifications in OnPropertyChanged.
        /// </summary>
        private bool supressSizeX;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> SizeX
        {
            get { return GetSizeX(); }
            set
            {
                if (supressSizeX)
                    return;

                try
                {
                    supressSizeX = true;
                    SetSizeX(value);
                }
                finally
                {
                    supressSizeX = false;
                }
            }
        }

        private bool supressSizeY;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> SizeY
        {
            get { return GetSizeY(); }
            set
            {
                if (supressSizeY)
                    return;

                try
                {
                    supressSizeY = true;
                    SetSizeY(value);
                }
                finally
                {
                    supressSizeY = false;
                }
            }
        }

        private bool supressColor;
        public uint Color
        {
            get { return GetColor(); }
            set
            {
                if (supressColor)
                    return;

                try
                {
                    supressColor = true;
                    SetColor(value);
                }
                finally
                {
                    supressColor = false;
                }
            }
        }

        private bool supressLineWidth;
        [DisplayName("Line Width")]        
        public TSize LineWidth
        {
            get { return GetLineWidth(); }
            set
            {
                if (supressLineWidth)
                    return;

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
        #endregion

        #region Helper Methods
        /// <summary>
        /// Returns default(SmartNumericValue&lt;int&gt;) while nothing is selected. Otherwise the
        /// looked-up value is cast to int, and the return relies on the implicit conversion from
        /// int to SmartNumericValue&lt;int&gt;. Writes pass the SmartNumericValue&lt;int&gt; itself
        /// to SetDataObjectPropertyValue while reads cast to int, so the pair works only if the
        /// lookup under "X" yields an int.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(X)); return (int)property;
        }

        /// <summary>
        /// Stores the value before calling the overridden OnPropertyChanged, so the X notification
        /// and the SizeX notification it triggers both follow the write.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(Y)); return (int)property;
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        private SmartNumericValue<int> GetX2()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(X2)); return (int)property;
        }

        /// <summary>
        /// After the write, its notification makes OnPropertyChanged also announce SizeX, just as a
        /// change of X does.
        /// </summary>
        private void SetX2(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(X2), newValue);
            OnPropertyChanged(nameof(X2));
        }

        private SmartNumericValue<int> GetY2()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(Y2)); return (int)property;
        }

        private void SetY2(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Y2), newValue);
            OnPropertyChanged(nameof(Y2));
        }

        /// <summary>
        /// Same lookup-and-cast as GetX, keyed by "SizeX"; the int cast applies here too.
        /// </summary>
        private SmartNumericValue<int> GetSizeX()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(SizeX)); return (int)property;
        }

        /// <summary>
        /// Its notification makes OnPropertyChanged also announce X2, which is the only coordinate
        /// refreshed after a SizeX write.
        /// </summary>
        private void SetSizeX(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(SizeX), newValue);
            OnPropertyChanged(nameof(SizeX));
        }

        private SmartNumericValue<int> GetSizeY()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(SizeY)); return (int)property;
        }

        /// <summary>
        /// Its notification makes OnPropertyChanged also announce Y2.
        /// </summary>
        private void SetSizeY(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue(nameof(SizeY), newValue);
            OnPropertyChanged(nameof(SizeY));
        }

        /// <summary>
        /// Returns 0 while nothing is selected; otherwise the value stored under "Color" is cast to
        /// uint.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(Color)); return (uint)property;
        }

        private void SetColor(uint newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        /// <summary>
        /// Returns default(TSize) while nothing is selected; otherwise the value stored under
        /// "LineWidth" is cast to TSize.
        /// </summary>
        private TSize GetLineWidth()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = GetDataObjectPropertyValue(nameof(LineWidth)); return (TSize)property;
        }

        private void SetLineWidth(TSize newValue)
        {
            this.SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            OnPropertyChanged(nameof(LineWidth));
        }
        #endregion
    }
}
