/*
 * Exposes the properties of one or more selected bend objects to a property editor as bindable
 * view-model properties. Each public property reads through a private getter that asks the base
 * class for the value by property name, and writes through a private setter that stores the value
 * by name and then raises a change notification. Each setter has its own flag that turns away
 * re-entrant writes to the same property. The layer stack regions collection is fetched once,
 * cached, and dropped again on each reload.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Melnotro.Controls.Wpf;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
    using Melnotro.Designer.InteractiveProperties.Views;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Common;

    public class PcbBendViewModel : PcbPrimitiveViewModel
    {
        /// <summary>
        /// Cache for the layer stack regions collection; null means not fetched yet or cleared by
        /// OnReload.
        /// </summary>
        private ObservableCollectionEx<PcbLayerStackRegionWrapper> layerStackRegions;

        /// <summary>
        /// One re-entrancy flag per editable property. Each flag is set only while that property's
        /// setter runs, so a nested write to the same property is ignored while writes to other
        /// properties still go through.
        /// </summary>
        private bool supressBendName;
        private bool supressStartX;
        private bool supressStartY;
        private bool supressStopX;
        private bool supressStopY;
        private bool supressRadius;
        private bool supressLength;
        private bool supressBendAngle;
        private bool supressAngle;
        private bool supressX;
        private bool supressY;
        private bool supressBendLocked;
        private bool supressFoldIndex;

        public PcbBendViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService) { }

        /// <summary>
        /// Fetched on first read and then served from the cache. If the fetch yields null, the
        /// cache stays null and every later read fetches again.
        /// </summary>
        [HiddenForMultiselection]
        public ObservableCollectionEx<PcbLayerStackRegionWrapper> LayerStackRegions => layerStackRegions ?? (layerStackRegions = GetLayerStackRegions());

        /// <summary>
        /// The base value is cast to the collection type, so an object of any other type throws
        /// InvalidCastException here.
        /// </summary>
        private ObservableCollectionEx<PcbLayerStackRegionWrapper> GetLayerStackRegions() =>
            (ObservableCollectionEx<PcbLayerStackRegionWrapper>) GetDataObjectPropertyValue(nameof(LayerStackRegions));

        protected override void OnReload()
        {
            // The cache is cleared before the base reload so the next read of LayerStackRegions
            // fetches fresh data instead of the collection from the previous selection.
            layerStackRegions = null;

            base.OnReload();
            // This is raised after the base reload so bound views re-read the getter and fill the
            // cache again from the reloaded data.
            OnPropertyChanged(nameof(LayerStackRegions));
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbBendDataObject);

        [ViewGeneratorIgnore]
        public new IEnumerable<PcbBendDataObject> DataObjects
        {
            // Cast is lazy, so an element that is not a PcbBendDataObject only throws once the
            // result is enumerated. If the base collection is null, the result is null.
            get => base.DataObjectsInternal?.Cast<PcbBendDataObject>();
            set
            {
                // Assigning the same instance again is a no-op, so no redundant change
                // notification is raised.
                if (ReferenceEquals(base.DataObjectsInternal, value))
                    return;
                base.DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Bend";

        /// <summary>
        /// Every setter below follows the same pattern. If the flag is already set, the call
        /// returns at once. Otherwise it sets the flag, delegates to the private Set method and
        /// clears the flag in finally, so an exception in the store cannot leave the property stuck
        /// in ignore mode.
        /// </summary>
        public string BendName
        {
            get => GetBendName();
            set
            {
                // This catches a re-entrant write, for example one triggered by a listener
                // reacting to the change notification raised inside SetBendName.
                if (supressBendName) return;
                try
                {
                    supressBendName = true;
                    SetBendName(value);
                }
                finally { supressBendName = false; }
            }
        }

        /// <summary>
        /// Coordinate and size properties are whole numbers wrapped in
        /// SmartNumericValue&lt;int&gt;; the two angle properties use double.
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> StartX
        {
            get => GetStartX();
            set
            {
                if (supressStartX) return;
                try
                {
                    supressStartX = true;
                    SetStartX(value);
                }
                finally { supressStartX = false; }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> StartY
        {
            get => GetStartY();
            set
            {
                if (supressStartY) return;
                try
                {
                    supressStartY = true;
                    SetStartY(value);
                }
                finally { supressStartY = false; }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> StopX
        {
            get => GetStopX();
            set
            {
                if (supressStopX) return;
                try
                {
                    supressStopX = true;
                    SetStopX(value);
                }
                finally { supressStopX = false; }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> StopY
        {
            get => GetStopY();
            set
            {
                if (supressStopY) return;
                try
                {
                    supressStopY = true;
                    SetStopY(value);
                }
                finally { supressStopY = false; }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Radius
        {
            get => GetRadius();
            set
            {
                if (supressRadius) return;
                try
                {
                    supressRadius = true;
                    SetRadius(value);
                }
                finally { supressRadius = false; }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Length
        {
            get => GetLength();
            set
            {
                if (supressLength) return;
                try
                {
                    supressLength = true;
                    SetLength(value);
                }
                finally { supressLength = false; }
            }
        }

        /// <summary>
        /// Unlike the int-based properties above, this uses the double converter because the stored
        /// value is a double.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> BendAngle
        {
            get => GetBendAngle();
            set
            {
                if (supressBendAngle) return;
                try
                {
                    supressBendAngle = true;
                    SetBendAngle(value);
                }
                finally { supressBendAngle = false; }
            }
        }
        
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> Angle
        {
            get => GetAngle();
            set
            {
                if (supressAngle) return;
                try
                {
                    supressAngle = true;
                    SetAngle(value);
                }
                finally { supressAngle = false; }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                if (supressX) return;
                try
                {
                    supressX = true;
                    SetX(value);
                }
                finally { supressX = false; }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (supressY) return;
                try
                {
                    supressY = true;
                    SetY(value);
                }
                finally { supressY = false; }
            }
        }

        public bool BendLocked
        {
            get => GetBendLocked();
            set
            {
                if (supressBendLocked) return;
                try
                {
                    supressBendLocked = true;
                    SetBendLocked(value);
                }
                finally { supressBendLocked = false; }
            }
        }

        public int FoldIndex
        {
            get => GetFoldIndex();
            set
            {
                if (supressFoldIndex) return;
                try
                {
                    supressFoldIndex = true;
                    SetFoldIndex(value);
                }
                finally { supressFoldIndex = false; }
            }
        }

        /// <summary>
        /// With no data objects loaded, this returns null rather than asking the base class.
        /// </summary>
        private string GetBendName() =>
            base.DataObjectsInternal != null ? (string)GetDataObjectPropertyValue(nameof(BendName)) : null;

        private void SetBendName(string newValue)
        {
            // The value is stored before the notification is raised, so listeners that re-read
            // BendName see the new value.
            SetDataObjectPropertyValue(nameof(BendName), newValue);
            OnPropertyChanged(nameof(BendName));
        }


        /// <summary>
        /// The stored value must be a boxed int, because unboxing needs the exact type; a boxed
        /// long or double would throw InvalidCastException. The int then becomes a
        /// SmartNumericValue&lt;int&gt; through its conversion operator. The remaining int-based
        /// getters work the same way.
        /// </summary>
        private SmartNumericValue<int> GetStartX() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(StartX)) : null;

        private void SetStartX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(StartX), newValue);
            OnPropertyChanged(nameof(StartX));
        }


        private SmartNumericValue<int> GetStartY() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(StartY)) : null;

        private void SetStartY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(StartY), newValue);
            OnPropertyChanged(nameof(StartY));
        }


        private SmartNumericValue<int> GetStopX() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(StopX)) : null;

        private void SetStopX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(StopX), newValue);
            OnPropertyChanged(nameof(StopX));
        }


        private SmartNumericValue<int> GetStopY() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(StopY)) : null;

        private void SetStopY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(StopY), newValue);
            OnPropertyChanged(nameof(StopY));
        }


        private SmartNumericValue<int> GetRadius() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Radius)) : null;

        private void SetRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Radius), newValue);
            OnPropertyChanged(nameof(Radius));
        }

        
        /// <summary>
        /// Length follows the same read path as the coordinates, and null means that no data
        /// objects are loaded.
        /// </summary>
        private SmartNumericValue<int> GetLength() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Length)) : null;

        private void SetLength(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Length), newValue);
            OnPropertyChanged(nameof(Length));
        }
        
        /// <summary>
        /// For the angle getters, the stored value must be a boxed double. A boxed int such as 90
        /// would not unbox as double and would throw.
        /// </summary>
        private SmartNumericValue<double> GetBendAngle() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(BendAngle)) : null;

        private void SetBendAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(BendAngle), newValue);
            OnPropertyChanged(nameof(BendAngle));
        }

        /// <summary>
        /// This angle is read separately from BendAngle, each under its own property name.
        /// </summary>
        private SmartNumericValue<double> GetAngle() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(Angle)) : null;

        private void SetAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(Angle), newValue);
            OnPropertyChanged(nameof(Angle));
        }


        /// <summary>
        /// X and Y follow the same int path as the start and stop coordinates.
        /// </summary>
        private SmartNumericValue<int> GetX() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X)) : null;

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY() =>
            base.DataObjectsInternal != null ? (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y)) : null;

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so with no data objects this returns false without
        /// reading a value; otherwise the stored value must be a boxed bool.
        /// </summary>
        private bool GetBendLocked() =>
            base.DataObjectsInternal != null && (bool)GetDataObjectPropertyValue(nameof(BendLocked));

        /// <summary>
        /// The bool is passed as it is, with no wrapping, unlike the numeric properties.
        /// </summary>
        private void SetBendLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(BendLocked), newValue);
            OnPropertyChanged(nameof(BendLocked));
        }

        /// <summary>
        /// With no data objects, this returns 0, so a view cannot tell an empty selection apart
        /// from a stored fold index of 0.
        /// </summary>
        private int GetFoldIndex() =>
            base.DataObjectsInternal != null ? (int)GetDataObjectPropertyValue(nameof(FoldIndex)) : 0;

        /// <summary>
        /// The notification comes after the store, the same order used by the other setters.
        /// </summary>
        private void SetFoldIndex(int newValue)
        {
            SetDataObjectPropertyValue(nameof(FoldIndex), newValue);
            OnPropertyChanged(nameof(FoldIndex));
        }
    }
}
