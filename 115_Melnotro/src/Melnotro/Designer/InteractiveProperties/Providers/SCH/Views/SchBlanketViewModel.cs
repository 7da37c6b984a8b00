/*
 * Exposes the border width, border color, fill color, line style and collapsed flag of a selection
 * of schematic blanket objects as bindable properties. Each public property reads through a
 * private Get helper and writes through a private Set helper. Both helpers reach the underlying
 * data objects by the property's own name string, through the base class's
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue. DataObjects replaces the selection
 * held in DataObjectsInternal, and every getter returns its type's default value while that is
 * null.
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
    public class SchBlanketViewModel : SchGraphicalObjectViewModel
    {
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchBlanketDataObject);
        /// <summary>
        /// Typed view of the shared DataObjectsInternal selection. The getter returns null while
        /// nothing is assigned; otherwise it returns a lazy Cast, so an element that is not a
        /// SchBlanketDataObject throws InvalidCastException only when the sequence is enumerated.
        /// Assigning the value already held returns before OnPropertyChanged, so no notification
        /// fires for it.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchBlanketDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchBlanketDataObject>(); }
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
        public override string DataObjectTypeDisplayName => "Blanket";
        /// <summary>
        /// nameof keeps this string equal to "LineWidth", the property's own name, so renaming the
        /// property also changes which property gets focus.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(LineWidth);

        #region ViewModel Properties

        /// <summary>
        /// Re-entrancy guard for LineWidth. While SetLineWidth runs, any nested assignment to
        /// LineWidth returns at once instead of writing again, for example one made by a listener
        /// of the change notification raised inside it. Each other property in these view models
        /// uses the same pattern.
        /// </summary>
        private bool supressLineWidth;
        [DisplayName("Border Width")]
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
                    this.SetLineWidth(value);
                }
                finally
                {
                    // Cleared in finally so that an exception from the write does not leave the
                    // flag set, which would turn every later assignment into a silent no-op.
                    supressLineWidth = false;
                }
            }
        }

        private bool supressColor;
        [DisplayName("Border Color")]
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
                    this.SetColor(value);
                }
                finally
                {
                    supressColor = false;
                }
            }
        }

        private bool supressAreaColor;
        [DisplayName("Fill Color")]
        public uint AreaColor
        {
            get { return GetAreaColor(); }
            set
            {
                if (supressAreaColor)
                    return;

                try
                {
                    supressAreaColor = true;
                    this.SetAreaColor(value);
                }
                finally
                {
                    supressAreaColor = false;
                }
            }
        }

        private bool supressLineStyle;
        [DisplayName("Line Style")]
        public TLineStyle LineStyle
        {
            get { return GetLineStyle(); }
            set
            {
                if (supressLineStyle)
                    return;

                try
                {
                    supressLineStyle = true;
                    this.SetLineStyle(value);
                }
                finally
                {
                    supressLineStyle = false;
                }
            }
        }

        private bool supressCollapsed;
        [DisplayName("Collapsed and Disabled")]
        public bool Collapsed
        {
            get { return GetCollapsed(); }
            set
            {
                if (supressCollapsed)
                    return;

                try
                {
                    supressCollapsed = true;
                    this.SetCollapsed(value);
                }
                finally
                {
                    supressCollapsed = false;
                }
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// With no selection the result is default(TSize) and no lookup happens. Otherwise the
        /// value stored under "LineWidth" is fetched and cast to TSize, so the lookup has to yield
        /// something of that type.
        /// </summary>
        private TSize GetLineWidth()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = this.GetDataObjectPropertyValue(nameof(LineWidth)); return (TSize)property;
        }

        /// <summary>
        /// Writes first and notifies second. With the order reversed, a listener that re-read
        /// LineWidth in response to the notification would still get the old value from the data
        /// objects.
        /// </summary>
        private void SetLineWidth(TSize newValue)
        {
            this.SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        /// <summary>
        /// Returns 0 while nothing is selected; otherwise the value stored under "Color" is cast to
        /// uint.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = this.GetDataObjectPropertyValue(nameof(Color)); return (uint)property;
        }

        private void SetColor(uint newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }

        /// <summary>
        /// Same pattern as GetColor, keyed by "AreaColor", which is labelled "Fill Color" above.
        /// </summary>
        private uint GetAreaColor()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = this.GetDataObjectPropertyValue(nameof(AreaColor)); return (uint)property;
        }

        private void SetAreaColor(uint newValue)
        {
            this.SetDataObjectPropertyValue(nameof(AreaColor), newValue);
            OnPropertyChanged(nameof(AreaColor));
        }

        private TLineStyle GetLineStyle()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = this.GetDataObjectPropertyValue(nameof(LineStyle)); return (TLineStyle)property;
        }

        private void SetLineStyle(TLineStyle newValue)
        {
            this.SetDataObjectPropertyValue(nameof(LineStyle), newValue);
            OnPropertyChanged(nameof(LineStyle));
        }

        /// <summary>
        /// Returns false before DataObjects is assigned, so Collapsed reads as cleared for an empty
        /// selection.
        /// </summary>
        private bool GetCollapsed()
        {
            if (DataObjectsInternal is null)
                return default;

            var property = this.GetDataObjectPropertyValue(nameof(Collapsed)); return (bool)property;
        }

        private void SetCollapsed(bool newValue)
        {
            this.SetDataObjectPropertyValue(nameof(Collapsed), newValue);
            OnPropertyChanged(nameof(Collapsed));
        }
        #endregion
    }
}
