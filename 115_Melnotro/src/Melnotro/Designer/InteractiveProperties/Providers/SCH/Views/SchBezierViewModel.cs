/*
 * A Bezier curve view model that exposes line width, border colour, solid drawing and transparency
 * over SchBezierDataObject instances. Each getter returns the default value when
 * DataObjectsInternal is null; otherwise it reads the value by property name and unboxes it. Each
 * setter writes by name under its own supress flag, which is cleared in finally, and then calls
 * OnPropertyChanged. LineWidth is the property focused by default, and all four editable
 * properties carry UseInViewUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    [WarmUp]
    [MarkPropertiesToViewUpdate]
    public class SchBezierViewModel : SchGraphicalObjectViewModel
    {
        /// <summary>
        /// Declares the same type that DataObjects casts to. An element of another type fails only
        /// when DataObjects is enumerated.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchBezierDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SchBezierDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchBezierDataObject>(); }
            set
            {
                // This is a reference comparison: reassigning the same collection instance raises
                // no notification.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));

            }
        }
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Bezier";
        /// <summary>
        /// Using nameof keeps this value in step with the LineWidth property if that property is
        /// renamed.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(LineWidth);

        /// <summary>
        /// DisplayName labels the property "Border Width" for views that read System.ComponentModel
        /// display names. LineWidth is still the name passed to the data objects.
        /// </summary>
        [DisplayName("Border Width")]
        [UseInViewUpdate]
        public Rt_Schematic.TSize LineWidth
        {
            get => GetLineWidth();
            set
            {
                // A re-entrant set made while SetLineWidth runs is dropped. The flag is cleared in
                // finally even if the write throws.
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

        private bool supressLineWidth;

        private Rt_Schematic.TSize GetLineWidth()
        {
            // Returns default(TSize) when no data objects are held.
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(LineWidth));
            return (Rt_Schematic.TSize)value;
        }

        private void SetLineWidth(Rt_Schematic.TSize newValue)
        {
            SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        /// <summary>
        /// Shown as "Border Color", though the member and the name passed to the data objects are
        /// both Color.
        /// </summary>
        [DisplayName("Border Color")]
        [UseInViewUpdate]
        public uint Color
        {
            get => GetColor();
            set
            {
                if (supressColor) return;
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

        private bool supressColor;

        private uint GetColor()
        {
            // A raw uint colour, passed through unchanged; 0 when no data objects are held.
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(Color));
            return (uint)value;
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        /// <summary>
        /// Shown as "Draw Solid"; the name sent to the data objects stays IsSolid.
        /// </summary>
        [DisplayName("Draw Solid")]
        [UseInViewUpdate]
        public bool IsSolid
        {
            get => GetIsSolid();
            set
            {
                if (supressIsSolid) return;
                try
                {
                    supressIsSolid = true;
                    SetIsSolid(value);
                }
                finally
                {
                    supressIsSolid = false;
                }
            }
        }

        private bool supressIsSolid;

        private bool GetIsSolid()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(IsSolid));
            return (bool)value;
        }

        private void SetIsSolid(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsSolid), newValue);
            OnPropertyChanged(nameof(IsSolid));
        }

        /// <summary>
        /// Unlike the other three editable properties, Transparent has no DisplayName attribute.
        /// </summary>
        [UseInViewUpdate]
        public bool Transparent
        {
            get => GetTransparent();
            set
            {
                if (supressTransparent) return;
                try
                {
                    supressTransparent = true;
                    SetTransparent(value);
                }
                finally
                {
                    supressTransparent = false;
                }
            }
        }

        private bool supressTransparent;

        private bool GetTransparent()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(Transparent));
            return (bool)value;
        }

        private void SetTransparent(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Transparent), newValue);
            // The notification follows the write, so a handler reading Transparent back queries
            // the data objects after the change.
            OnPropertyChanged(nameof(Transparent));
        }

    }
}
