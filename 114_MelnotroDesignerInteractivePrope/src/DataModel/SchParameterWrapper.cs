/*
 * Binds one schematic parameter to a grid row. Getters read the wrapped ISch_Parameter and fall
 * back to defaults when it is missing. Every setter goes through Edit, which skips read-only or
 * missing parameters, runs the change inside the owner's InvokeDomainMethod when the owner is a
 * BaseDataObject, and then raises the property change. The owning data object also handles removal
 * and supplies the measurement system. Equality rests on the wrapped object, so rows built again
 * over the same parameter compare equal.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// One schematic parameter as a row of the parameters grid: it reads and writes the wrapped
    /// parameter through the data object that lists it, so every edit is one domain transaction.
    /// It is its own single-item group, so Wrappers holds only this instance.
    /// </summary>
    public class SchParameterWrapper : BaseWrapper, ISchParameter, ISchFont, IIsFavoriteInfo
    {
        /// <summary>
        /// The data object that lists this row. Remove hands the row back to it, and Edit uses it
        /// as the transaction owner when it is a BaseDataObject.
        /// </summary>
        private readonly IWrapperGroupEditDataObject<SchParameterWrapper> dataObject;
        private SchFontWrapper font;
        private bool isFavorite;

        public event EventHandler IsFavoriteChanged;

        public SchParameterWrapper(object wrappedObject, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
            : this(wrappedObject, false, null, dataObject)
        {
        }

        public SchParameterWrapper(object wrappedObject, bool isReadOnly, ISch_ParameterSet parameterSet, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
            : base(wrappedObject)
        {
            this.dataObject = dataObject;
            IsReadOnly = isReadOnly;
            ParameterSet = parameterSet;
            // Both are set here, but Self has a public setter, so it can later point at another
            // row while Wrappers stays this one.
            Wrappers = new[] { this };
            Self = this;
        }

        /// <summary>
        /// Null when the wrapped object is not an ISch_Parameter. The getters then return their
        /// fallbacks, and Edit does nothing.
        /// </summary>
        protected ISch_Parameter ParentObject => WrappedObject as ISch_Parameter;

        /// <summary>The directive that holds the parameter, where it is one of a set's rules.</summary>
        public ISch_ParameterSet ParameterSet { get; }

        public bool IsReadOnly { get; set; }

        public IWrapperGroupEditDataObject<SchParameterWrapper> GetParentObject() => dataObject;

        public IEnumerable<ISchParameter> Wrappers { get; }

        public ISchParameter Self { get; set; }

        public bool IsFavorite
        {
            get => isFavorite;
            set
            {
                if (isFavorite == value)
                {
                    return;
                }

                isFavorite = value;
                IsFavoriteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string TypeName => SchParameterHelper.GetParameterType(ParentObject).ToString();

        public virtual string Name
        {
            // Text getters return an empty string when there is no parameter.
            get => ParentObject?.GetState_Name() ?? string.Empty;
            set => Edit(p => p.SetState_Name(value), nameof(Name));
        }

        public virtual string Value
        {
            get => ParentObject?.GetState_Text() ?? string.Empty;
            set
            {
                // ValueChanged is raised after Edit even when Edit returned early for a read-only
                // or missing parameter.
                Edit(p => p.SetState_Text(value), nameof(Value));
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Raised after Value is set.</summary>
        public event EventHandler ValueChanged;

        public bool IsDefinedValue => true;

        public bool IsOverriden => false;

        public bool VisibleValue
        {
            // The host stores hidden while the grid shows visible, so the flag is inverted both
            // ways. A missing parameter counts as hidden, so the getter returns false.
            get => !(ParentObject?.GetState_IsHidden() ?? true);
            set => Edit(p => p.SetState_IsHidden(!value), nameof(VisibleValue));
        }

        public bool VisibleName
        {
            get => ParentObject?.GetState_ShowName() ?? false;
            set => Edit(p => p.SetState_ShowName(value), nameof(VisibleName));
        }

        public bool Locked
        {
            get => ParentObject?.GetState_GraphicallyLocked() ?? false;
            set => Edit(p => p.SetState_GraphicallyLocked(value), nameof(Locked));
        }

        public bool AllowSynchronize
        {
            get => ParentObject?.GetState_AllowLibrarySynchronize() ?? false;
            set => Edit(p => p.SetState_AllowLibrarySynchronize(value), nameof(AllowSynchronize));
        }

        /// <summary>A read-only or system parameter stays on its object.</summary>
        public virtual bool CanBeDeleted => !IsReadOnly && !(ParentObject?.GetState_IsSystemParameter() ?? true);

        public SmartNumericValue<int> X
        {
            get => ParentObject?.GetState_Location().X ?? 0;
            // Location is replaced as a whole, so the other coordinate is read back from the
            // parameter inside the edit and kept. Setting X to 500 on a parameter at (100, 200)
            // stores (500, 200).
            set => Edit(p => p.SetState_Location(new rt_basic.TLocation { X = value, Y = p.GetState_Location().Y }), nameof(X));
        }

        public SmartNumericValue<int> Y
        {
            get => ParentObject?.GetState_Location().Y ?? 0;
            set => Edit(p => p.SetState_Location(new rt_basic.TLocation { X = p.GetState_Location().X, Y = value }), nameof(Y));
        }

        public TRotationBy90 Rotation
        {
            get => ParentObject?.GetState_Orientation() ?? TRotationBy90.eRotate0;
            set => Edit(p => p.SetState_Orientation(value), nameof(Rotation));
        }

        public bool Autoposition
        {
            get => ParentObject?.GetState_Autoposition() ?? false;
            set => Edit(p => p.SetState_Autoposition(value), nameof(Autoposition));
        }

        /// <summary>
        /// Falls back to mils when the data object does not provide a measurement system.
        /// </summary>
        public MeasurementSystem MeasurementSystem => (dataObject as IMeasurementSystemProvider)?.MeasurementSystem ?? MeasurementSystem.Mils;

        public string PositionDisplayText => $"({X}, {Y}) {Rotation}";

        public virtual bool ShowVisible => true;

        public virtual bool ShowName => true;

        public virtual bool ShowLocked => true;

        public virtual bool ShowLibrarySynchronize => true;

        public virtual ISch_BasicContainer Container => ParentObject?.GetState_Container();

        /// <summary>
        /// Keyed on the parameter's unique id, so a rebuilt wrapper selects the same row. Without a
        /// parameter or an id, it falls back to the base key.
        /// </summary>
        public override int SelectionKey => ParentObject?.GetState_UniqueId()?.GetHashCode() ?? base.SelectionKey;

        #region Font

        public string FontPropertyName => "Font";

        public SchFontWrapper Font => font ??= SchFontWrapper.GetFont(this);

        public int GetFontId() => ParentObject?.GetState_FontId() ?? 0;

        /// <summary>
        /// Font and color edits pass no property name, so Edit raises no change for them.
        /// </summary>
        public void SetFontId(int fontId) => Edit(p => p.SetState_FontId(fontId), null);

        public uint GetTextColor() => ParentObject?.GetState_Color() ?? 0;

        public void SetTextColor(uint textColor) => Edit(p => p.SetState_Color(textColor), null);

        public TextJustification TextJustification
        {
            // A missing parameter reports BottomLeft. Otherwise the host justification is
            // converted both ways through TextJustificationHelper.
            get => ParentObject == null ? TextJustification.BottomLeft : TextJustificationHelper.FromSchTextJustification(ParentObject.GetState_Justification());
            set => Edit(p => p.SetState_Justification(TextJustificationHelper.ToSchTextJustification(value)), nameof(TextJustification));
        }

        #endregion

        /// <summary>The host calculates the shown value of an expression parameter; it is read again.</summary>
        public void RecalculateValue()
        {
            NotifyPropertyChanged(nameof(Value));
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Value));
            NotifyPropertyChanged(nameof(VisibleValue));
            NotifyPropertyChanged(nameof(VisibleName));
            NotifyPropertyChanged(nameof(Locked));
            NotifyPropertyChanged(nameof(AllowSynchronize));
            NotifyPropertyChanged(nameof(X));
            NotifyPropertyChanged(nameof(Y));
            NotifyPropertyChanged(nameof(Rotation));
            NotifyPropertyChanged(nameof(Autoposition));
            NotifyPropertyChanged(nameof(PositionDisplayText));
        }

        /// <summary>Removes the parameter from the object that lists it.</summary>
        public new void Remove()
        {
            // Does nothing when there is no data object; otherwise the data object carries out the
            // removal.
            dataObject?.RemoveWrapper(this);
        }

        /// <summary>
        /// Remove hides the base member with new, so this explicit implementation routes interface
        /// calls to it rather than to the base version.
        /// </summary>
        void IWrapperGroupEdit.Remove() => Remove();

        /// <summary>A read-only parameter ignores edits; any other edit runs in its data object's transaction.</summary>
        private void Edit(Action<ISch_Parameter> setter, string propertyName)
        {
            var parameter = ParentObject;
            // No change is raised either, so a read-only row keeps showing its old value.
            if (parameter == null || IsReadOnly)
            {
                return;
            }

            // When the owner is not a BaseDataObject, the setter writes straight to the parameter
            // outside any domain transaction.
            if (dataObject is BaseDataObject owner)
            {
                owner.InvokeDomainMethod(() => setter(parameter));
            }
            else
            {
                setter(parameter);
            }

            if (propertyName != null)
            {
                NotifyPropertyChanged(propertyName, true);
            }
        }

        /// <summary>Two wrappers of the same parameter are the same row, so a reload keeps the row it has.</summary>
        public override bool Equals(object obj)
        {
            // The exact runtime type must match too, so a derived row over the same parameter is a
            // different row.
            return obj is SchParameterWrapper other && other.GetType() == GetType() && Equals(other.WrappedObject, WrappedObject);
        }

        public override int GetHashCode() => WrappedObject?.GetHashCode() ?? 0;

        public override string ToString() => Name + ":" + Value;
    }
}
