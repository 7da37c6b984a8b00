/*
 * Presents a PCB room as editable properties for the interactive properties panel. Each value is
 * read and written by property name through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue. Name, Locked, X and Y each pair a guarded setter with a private
 * Get/Set helper, and the helper raises a change notification after writing. The polygon segment
 * collection is fetched on first read and cached in polySegments. OnReload drops that cache so the
 * next read pulls a fresh collection. SelectedPolySegment and CurrentPolySegment are notifying
 * fields held only in this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbRoomViewModel : PcbPrimitiveViewModel
    {
        public PcbRoomViewModel(INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
        }

        /// <summary>
        /// LocationBehavior is the only associated behavior type, and a new list is built on each
        /// call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type>
            {
                typeof(LocationBehavior)
            };

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Room";

        [HiddenForMultiselection]
        [HiddenWhenPlacing]
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments
        {
            // The first read calls GetPolySegments and caches the result, and later reads return
            // the cached collection until ReloadSegments sets the field back to null. A null
            // result is not cached, so the lookup repeats on the next read.
            get
            {
                if (polySegments != null)
                {
                    return polySegments;
                }

                polySegments = GetPolySegments();
                return polySegments;
            }
        }

        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper SelectedPolySegment
        {
            get => selectedPolySegment;
            set
            {
                // Assigning the value already held returns early, so no PropertyChanged is raised.
                if (value == selectedPolySegment)
                {
                    return;
                }

                selectedPolySegment = value;
                OnPropertyChanged(nameof(SelectedPolySegment));
            }
        }

        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper CurrentPolySegment
        {
            get => currentPolySegment;
            set
            {
                if (value == currentPolySegment)
                {
                    return;
                }

                currentPolySegment = value;
                OnPropertyChanged(nameof(CurrentPolySegment));
            }
        }

        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            // The cast needs the stored value to be this wrapper collection type or null; any
            // other type throws InvalidCastException.
            var result = (ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>)GetDataObjectPropertyValue(nameof(PolySegments));
            return result;
        }

        protected override void OnReload()
        {
            ReloadSegments();
        }

        private void ReloadSegments()
        {
            // Clearing the cache first makes the PolySegments getter below refetch, so
            // NotifyPropertiesChanged runs on the newly read collection rather than the stale one.
            polySegments = null;
            PolySegments.NotifyPropertiesChanged();
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbRoomDataObject);

        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments;
        private PcbPolyEdgeInterfaceWrapper selectedPolySegment;
        private PcbPolyEdgeInterfaceWrapper currentPolySegment;

        [ViewGeneratorIgnore]
        public IEnumerable<PcbRoomDataObject> DataObjects
        {
            // Cast is lazy, so elements are converted to PcbRoomDataObject only as the sequence is
            // enumerated. A null DataObjectsInternal gives null rather than an empty sequence.
            get => DataObjectsInternal?.Cast<PcbRoomDataObject>();
            set
            {
                // object.Equals treats two nulls or the same instance as equal, so reassigning the
                // current sequence raises no notification.
                if (Equals(DataObjectsInternal, value))
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Name);

        [EditorAvailable(xPCBTypes.TPrimitiveAttribute.ePrim_Room_Region)]
        public string Name
        {
            get => GetName();
            set
            {
                // The flag blocks re-entry: if the PropertyChanged raised inside SetName leads
                // back into this setter before it returns, the nested write is ignored. The
                // finally block resets the flag even when SetName throws.
                if (!supressName)
                {
                    try
                    {
                        this.supressName = true;
                        SetName(value);
                    }
                    finally
                    {
                        this.supressName = false;
                    }
                }
            }
        }

        [HiddenWhenPlacing]
        public bool Locked
        {
            get => GetLocked();
            set
            {
                if (!supressLocked)
                {
                    try
                    {
                        this.supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        this.supressLocked = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<Int32> X
        {
            get => GetX();
            set
            {
                if (!supressX)
                {
                    try
                    {
                        this.supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        this.supressX = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<Int32> Y
        {
            get => GetY();
            set
            {
                if (!supressY)
                {
                    try
                    {
                        this.supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        this.supressY = false;
                    }
                }
            }
        }

        private string GetName()
        {
            // With no data objects the getter returns null without querying; Locked returns false
            // and X and Y return null in the same case.
            if (DataObjectsInternal == null)
            {
                return null;
            }

            var result = (string)GetDataObjectPropertyValue(nameof(Name));
            return result;
        }

        private void SetName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Name), newValue);
            OnPropertyChanged(nameof(Name));
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            var result = (bool)GetDataObjectPropertyValue(nameof(Locked));
            return result;
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        private SmartNumericValue<Int32> GetX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // The stored value must be a boxed Int32 for this unboxing cast, and the int is
            // converted to SmartNumericValue<Int32> on return.
            var result = (Int32)GetDataObjectPropertyValue(nameof(X));
            return result;
        }

        private void SetX(SmartNumericValue<Int32> newValue)
        {
            // The SmartNumericValue itself is passed on, whereas the getter reads back a plain
            // Int32.
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<Int32> GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            var result = (Int32)GetDataObjectPropertyValue(nameof(Y));
            return result;
        }

        private void SetY(SmartNumericValue<Int32> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// Re-entry guards, one per guarded property, each true only while its setter is running.
        /// </summary>
        private bool supressName;
        private bool supressLocked;
        private bool supressX;
        private bool supressY;
    }
}
