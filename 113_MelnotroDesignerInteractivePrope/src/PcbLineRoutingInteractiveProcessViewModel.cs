/*
 * Presents the settings of interactive track routing for the current selection, including whether
 * keepouts are being placed and which object kinds a keepout applies to. Each property maps by
 * name onto the selected PcbLineRoutingInteractiveProcessDataObject items through the base
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue. Every setter is wrapped in its own
 * re-entrancy flag and raises its change notification after writing. Getters return false or null
 * when there is no selection. Layer values are wrapped as PcbLayer wrappers, a "No Layer"
 * placeholder stands in for an empty value, and RestrictedOnLayer is an alias of CurrentLayer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbLineRoutingInteractiveProcessViewModel : BasePcbViewModel
    {
        /// <summary>
        /// The base behaviors are added first and the two routing-specific behaviors after them, so
        /// the base list order is kept.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            var associatedBehaviorTypes = new List<Type>();
            associatedBehaviorTypes.AddRange(base.GetAssociatedBehaviorTypes());

            associatedBehaviorTypes.Add(typeof(PcbLineRoutingInteractiveProcessBehavior));
            associatedBehaviorTypes.Add(typeof(PcbLineRoutingInteractiveProcessKeepoutBehavior));

            return associatedBehaviorTypes;
        }

        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                // CurrentLayer and RestrictedOnLayer share one list of choices, since both edit
                // the same underlying value.
                case nameof(CurrentLayer):
                case nameof(RestrictedOnLayer):
                    return GetLayers();
            }

            return base.GetPropertyPossibleValues(prop);
        }

        private IEnumerable<object> GetLayers()
        {
            // The layers come from the first data object, in display order: signal, mechanical and
            // miscellaneous layers are included and internal planes are excluded. The result is
            // null when nothing is selected or when the first item is not a BasePcbDataObject.
            return (DataObjectsInternal?.FirstOrDefault() as BasePcbDataObject)?.GetLayerListInDisplayOrder(includeSignal: true, includeInternalPlanes: false, includeMechanical: true, includeMisc: true);
        }

        /// <summary>
        /// For either layer property, the empty selection is a new wrapper labelled "No Layer".
        /// Other property names fall back to the base behaviour.
        /// </summary>
        protected override object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            if (propertyName == nameof(CurrentLayer) || propertyName == nameof(RestrictedOnLayer))
            {
                return new PcbLayerWrapper("No Layer");
            }

            return base.GetEmptySelectionForExternalListProperty(propertyName);
        }

        /// <summary>
        /// The display name switches to "Keepout - Track" while PlacingKeepOuts is true.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => PlacingKeepOuts ? "Keepout - Track" : "Track";

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbLineRoutingInteractiveProcessDataObject);

        /// <summary>
        /// The getter uses a lazy Cast, so a foreign element throws InvalidCastException only when
        /// the sequence is enumerated. Assigning the same sequence reference again raises no
        /// notification.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbLineRoutingInteractiveProcessDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<PcbLineRoutingInteractiveProcessDataObject>();
            set
            {
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        public bool PlacingKeepOuts => GetPlacingKeepOuts();

        /// <summary>
        /// The setter writes through SetCurrentLayer, which unwraps the value and raises the
        /// notification. The flag drops nested writes, including those arriving through the
        /// RestrictedOnLayer alias.
        /// </summary>
        public IBaseWrapper CurrentLayer
        {
            get => GetCurrentLayer();
            set
            {
                if (supressCurrentLayer) return;
                try
                {
                    supressCurrentLayer = true;
                    SetCurrentLayer(value);
                }
                finally
                {
                    supressCurrentLayer = false;
                }
            }
        }

        /// <summary>
        /// The attribute maps RestrictedOnLayer to the CurrentLayer data property. Its get and set
        /// simply forward, so both names read and write one value and share one guard.
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Views.DataObjectPropertyName(nameof(CurrentLayer))]
        public IBaseWrapper RestrictedOnLayer
        {
            get => CurrentLayer;
            set => CurrentLayer = value;
        }

        /// <summary>
        /// LineWidth, read and written through the base helpers by the name "LineWidth"; an empty
        /// selection reads as null.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> LineWidth
        {
            get => GetLineWidth();
            set
            {
                if (supressLineWidth) return;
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

        /// <summary>
        /// The five IsKeepoutFor* properties share one pattern. Each has its own guard flag, reads
        /// false when there is no selection, and writes through a matching Set method that raises
        /// its own notification.
        /// </summary>
        public bool IsKeepoutForTrack
        {
            get => GetIsKeepoutForTrack();
            set
            {
                if (supressIsKeepoutForTrack) return;
                try
                {
                    supressIsKeepoutForTrack = true;
                    SetIsKeepoutForTrack(value);
                }
                finally
                {
                    supressIsKeepoutForTrack = false;
                }
            }
        }

        public bool IsKeepoutForVia
        {
            get => GetIsKeepoutForVia();
            set
            {
                if (supressIsKeepoutForVia) return;
                try
                {
                    supressIsKeepoutForVia = true;
                    SetIsKeepoutForVia(value);
                }
                finally
                {
                    supressIsKeepoutForVia = false;
                }
            }
        }

        public bool IsKeepoutForCopper
        {
            get => GetIsKeepoutForCopper();
            set
            {
                if (supressIsKeepoutForCopper) return;
                try
                {
                    supressIsKeepoutForCopper = true;
                    SetIsKeepoutForCopper(value);
                }
                finally
                {
                    supressIsKeepoutForCopper = false;
                }
            }
        }

        public bool IsKeepoutForSmdPad
        {
            get => GetIsKeepoutForSmdPad();
            set
            {
                if (supressIsKeepoutForSmdPad) return;
                try
                {
                    supressIsKeepoutForSmdPad = true;
                    SetIsKeepoutForSmdPad(value);
                }
                finally
                {
                    supressIsKeepoutForSmdPad = false;
                }
            }
        }

        public bool IsKeepoutForThPad
        {
            get => GetIsKeepoutForThPad();
            set
            {
                if (supressIsKeepoutForThPad) return;
                try
                {
                    supressIsKeepoutForThPad = true;
                    SetIsKeepoutForThPad(value);
                }
                finally
                {
                    supressIsKeepoutForThPad = false;
                }
            }
        }

        /// <summary>
        /// Read-only value. It is false when there is no selection; otherwise it expects a boxed
        /// bool from the base lookup.
        /// </summary>
        private bool GetPlacingKeepOuts()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("PlacingKeepOuts");
        }

        /// <summary>
        /// Unlike the other getters, this one does not check DataObjectsInternal first. A null raw
        /// value becomes the "No Layer" placeholder; any other value is wrapped as a PcbLayer
        /// wrapper.
        /// </summary>
        private IBaseWrapper GetCurrentLayer()
        {
            var rawWrappedObject = GetDataObjectPropertyValue("CurrentLayer");
            if (rawWrappedObject == null)
            {
                return GetEmptySelectionForExternalListProperty("CurrentLayer") as IBaseWrapper;
            }

            var currentLayer = WrapExternalObject(rawWrappedObject, BaseWrapperType.PcbLayer);

            return currentLayer;
        }

        /// <summary>
        /// Only the wrapped object is stored. A null wrapper writes null.
        /// </summary>
        private void SetCurrentLayer(IBaseWrapper newValue)
        {
            SetDataObjectPropertyValue("CurrentLayer", newValue?.WrappedObject);

            OnPropertyChanged(nameof(CurrentLayer));
        }

        /// <summary>
        /// Returns null when there is no selection. Otherwise the unboxing cast expects a boxed
        /// int, which is converted to SmartNumericValue&lt;int&gt;.
        /// </summary>
        private SmartNumericValue<int> GetLineWidth()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("LineWidth");
        }

        private void SetLineWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);

            OnPropertyChanged(nameof(LineWidth));
        }

        /// <summary>
        /// Each IsKeepoutFor* getter returns false when there is no selection and otherwise unboxes
        /// the bool held under the property's own name. Each matching setter writes the value under
        /// that name and then raises the property's notification.
        /// </summary>
        private bool GetIsKeepoutForTrack()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsKeepoutForTrack");
        }

        private void SetIsKeepoutForTrack(bool newValue)
        {
            SetDataObjectPropertyValue("IsKeepoutForTrack", newValue);

            OnPropertyChanged(nameof(IsKeepoutForTrack));
        }

        private bool GetIsKeepoutForVia()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsKeepoutForVia");
        }

        private void SetIsKeepoutForVia(bool newValue)
        {
            SetDataObjectPropertyValue("IsKeepoutForVia", newValue);

            OnPropertyChanged(nameof(IsKeepoutForVia));
        }

        private bool GetIsKeepoutForCopper()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsKeepoutForCopper");
        }

        private void SetIsKeepoutForCopper(bool newValue)
        {
            SetDataObjectPropertyValue("IsKeepoutForCopper", newValue);

            OnPropertyChanged(nameof(IsKeepoutForCopper));
        }

        private bool GetIsKeepoutForSmdPad()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsKeepoutForSmdPad");
        }

        private void SetIsKeepoutForSmdPad(bool newValue)
        {
            SetDataObjectPropertyValue("IsKeepoutForSmdPad", newValue);

            OnPropertyChanged(nameof(IsKeepoutForSmdPad));
        }

        private bool GetIsKeepoutForThPad()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsKeepoutForThPad");
        }

        private void SetIsKeepoutForThPad(bool newValue)
        {
            SetDataObjectPropertyValue("IsKeepoutForThPad", newValue);

            OnPropertyChanged(nameof(IsKeepoutForThPad));
        }

        /// <summary>
        /// One re-entrancy flag per editable property. Each is set only for the duration of its
        /// setter's write and is cleared in a finally block.
        /// </summary>
        private bool supressCurrentLayer;
        private bool supressLineWidth;
        private bool supressIsKeepoutForTrack;
        private bool supressIsKeepoutForVia;
        private bool supressIsKeepoutForCopper;
        private bool supressIsKeepoutForSmdPad;
        private bool supressIsKeepoutForThPad;
    }
}
