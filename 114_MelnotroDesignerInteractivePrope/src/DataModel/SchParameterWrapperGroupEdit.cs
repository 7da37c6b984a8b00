/*
 * Presents several schematic parameter wrappers as one editable ISchParameter for a property grid,
 * so that one edit reaches every selected parameter. Reads go through the base class's
 * GetPropertyValue with a selector. Each writable property hands SetValue a lambda that assigns
 * the new value to a parameter, reports the change to analytics and raises PropertyChanged. The
 * favourite flag and the Self reference are held by the group itself, not read from the wrappers.
 * NotifyPropertiesChanged refreshes the bindings after the underlying objects change outside this
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchParameterWrapperGroupEdit : WrapperGroupEditBase<ISchParameter>, ISchParameter, IFontWrapperEditor, IIsFavoriteInfo
    {
        /// <summary>
        /// Kept only on the group; it is never read from or written to the wrapped parameters.
        /// </summary>
        private bool isFavorite;

        public event EventHandler IsFavoriteChanged;

        /// <summary>
        /// Chains to the full constructor with a null view model.
        /// </summary>
        public SchParameterWrapperGroupEdit(IEnumerable<SchParameterWrapper> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService)
            : this(wrappers, dataObjects, null, analyticsService)
        {
        }

        /// <summary>
        /// Fixed edit type name that this class supplies to the base class.
        /// </summary>
        protected override string EditTypeName { get; } = "Parameter";

        public SchParameterWrapperGroupEdit(IEnumerable<SchParameterWrapper> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService)
            : base(wrappers, dataObjects, viewModel, analyticsService)
        {
            // Self starts as this object; UpdateSelf later swaps it out and back to force bindings
            // on it to refresh.
            Self = this;
        }

        public virtual bool IsFavorite
        {
            get => isFavorite;
            set
            {
                // Assigning the current value again does nothing, so IsFavoriteChanged is raised
                // only on a real change.
                if (isFavorite == value)
                {
                    return;
                }

                isFavorite = value;

                IsFavoriteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string TypeName => GetPropertyValue(p => p.TypeName);

        public string Name
        {
            get => GetPropertyValue(p => p.Name);
            set
            {
                SetValue(p => p.Name = value);
                AnalyticsReportPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Value
        {
            get => GetPropertyValue(p => p.Value);
            set
            {
                SetValue(p => p.Value = value);
                OnPropertyChanged(nameof(Value));
                AnalyticsReportPropertyChanged(nameof(Value));
                // IsDefinedValue is computed from Value through GetDefinedValue, so it has to be
                // announced again after every Value write.
                OnPropertyChanged(nameof(IsDefinedValue));
            }
        }

        /// <summary>
        /// Takes the key of the first wrapper only; with no wrappers the group reports 0.
        /// </summary>
        public override int SelectionKey => Wrappers.FirstOrDefault()?.SelectionKey ?? 0;

        public bool IsDefinedValue => GetDefinedValue(p => p.Value);

        /// <summary>
        /// A group is never reported as overridden, whatever its wrappers hold.
        /// </summary>
        public bool IsOverriden => false;

        public bool VisibleValue
        {
            get => GetPropertyValue(p => p.VisibleValue);
            set
            {
                SetValue(p => p.VisibleValue = value);
                AnalyticsReportPropertyChanged(nameof(VisibleValue));
                OnPropertyChanged(nameof(VisibleValue));
            }
        }

        public bool VisibleName
        {
            get => GetPropertyValue(p => p.VisibleName);
            set
            {
                SetValue(p => p.VisibleName = value);
                AnalyticsReportPropertyChanged(nameof(VisibleName));
                OnPropertyChanged(nameof(VisibleName));
            }
        }

        public bool Locked
        {
            get => GetPropertyValue(p => p.Locked);
            set
            {
                SetValue(p => p.Locked = value);
                AnalyticsReportPropertyChanged(nameof(Locked));
                OnPropertyChanged(nameof(Locked));
                // Changing the lock also publishes Self again, so anything bound to Self reads the
                // group again.
                UpdateSelf();
            }
        }

        public ISchParameter Self { get; set; }

        /// <summary>
        /// Sets Self to null and then back to this, raising PropertyChanged each time, so a
        /// listener sees two different values instead of one notification that carries the
        /// reference it already holds.
        /// </summary>
        private void UpdateSelf()
        {
            Self = null;
            OnPropertyChanged(nameof(Self));
            Self = this;
            OnPropertyChanged(nameof(Self));
        }

        public bool AllowSynchronize
        {
            get => GetPropertyValue(p => p.AllowSynchronize);
            set
            {
                SetValue(p => p.AllowSynchronize = value);
                AnalyticsReportPropertyChanged(nameof(AllowSynchronize));
                OnPropertyChanged(nameof(AllowSynchronize));
            }
        }

        /// <summary>
        /// True only when every wrapper is non-null and deletable. An empty list gives true because
        /// All holds for no elements, and a null list gives false. Two wrappers, one deletable and
        /// one not, give false.
        /// </summary>
        public bool CanBeDeleted => Wrappers?.All(x => x?.CanBeDeleted == true) == true;

        public SmartNumericValue<int> X
        {
            get => GetPropertyValue(p => @p.X);
            set
            {
                SetValue(p => p.X = value);
                AnalyticsReportPropertyChanged(nameof(X));
                OnPropertyChanged(nameof(X));
            }
        }

        public SmartNumericValue<int> Y
        {
            get => GetPropertyValue(p => @p.Y);
            set
            {
                SetValue(p => p.Y = value);
                AnalyticsReportPropertyChanged(nameof(Y));
                OnPropertyChanged(nameof(Y));
            }
        }

        public TRotationBy90 Rotation
        {
            get => GetPropertyValue(p => @p.Rotation);
            set
            {
                SetValue(p => p.Rotation = value);
                AnalyticsReportPropertyChanged(nameof(Rotation));
                OnPropertyChanged(nameof(Rotation));
            }
        }

        public bool Autoposition
        {
            get => GetPropertyValue(p => @p.Autoposition);
            set
            {
                SetValue(p => p.Autoposition = value);
                AnalyticsReportPropertyChanged(nameof(Autoposition));
                OnPropertyChanged(nameof(Autoposition));
            }
        }

        /// <summary>
        /// Every wrapped parameter must implement IFontWrapperEditor, because this cast, and the
        /// one in TextJustification, throws InvalidCastException otherwise.
        /// </summary>
        public SchFontWrapper Font => GetPropertyValue(p => ((IFontWrapperEditor)p).Font);

        public TextJustification TextJustification
        {
            get => GetPropertyValue(p => ((IFontWrapperEditor)p).TextJustification);
            set
            {
                SetValue(p =>
                    {
                        ((IFontWrapperEditor)p).TextJustification = value;
                    });
                AnalyticsReportPropertyChanged(nameof(TextJustification));
                OnPropertyChanged(nameof(TextJustification));
            }
        }

        public string PositionDisplayText => GetPropertyValue(p => @p.PositionDisplayText);

        public bool ShowVisible => GetPropertyValue(p => p.ShowVisible);

        public bool ShowName => GetPropertyValue(p => p.ShowName);

        public bool ShowLocked => GetPropertyValue(p => p.ShowLocked);

        public bool ShowLibrarySynchronize => GetPropertyValue(p => p.ShowLibrarySynchronize);

        public MeasurementSystem MeasurementSystem => GetPropertyValue(p => @p.MeasurementSystem);

        /// <summary>
        /// Raises PropertyChanged only for the properties listed here; TextJustification,
        /// IsDefinedValue, IsFavorite, Self, Container, CanBeDeleted and the Show flags are not
        /// announced.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            OnPropertyChanged(nameof(TypeName));
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(VisibleValue));
            OnPropertyChanged(nameof(VisibleName));
            OnPropertyChanged(nameof(Locked));
            OnPropertyChanged(nameof(AllowSynchronize));
            OnPropertyChanged(nameof(X));
            OnPropertyChanged(nameof(Y));
            OnPropertyChanged(nameof(Rotation));
            OnPropertyChanged(nameof(Autoposition));
            OnPropertyChanged(nameof(PositionDisplayText));
            OnPropertyChanged(nameof(MeasurementSystem));

            // The group-level font is refreshed first and then each wrapper's own font, so font
            // editors bound at either level update.
            Font.NotifyPropertiesChanged();

            foreach (var parameter in Wrappers)
            {
                ((IFontWrapperEditor)parameter).Font.NotifyPropertiesChanged();
            }
        }
        
        public override string ToString()
        {
            // Joins name and value with a colon, so Name "R1" and Value "10k" give "R1:10k".
            return Name + ":" + Value;
        }

        public void RecalculateValue()
        {
            // With a null wrapper list nothing happens; otherwise each wrapper recalculates its
            // own value. No PropertyChanged is raised here.
            if (Wrappers != null)
            {
                foreach (var wrapper in Wrappers)
                {
                    wrapper.RecalculateValue();
                }
            }
        }

        public Rt_Schematic.ISch_BasicContainer Container => GetPropertyValue(p => @p.Container);

        /// <summary>
        /// Exposes the base class's Wrappers through the generic group-edit interface, typed as
        /// ISchParameter.
        /// </summary>
        IEnumerable<ISchParameter> IWrapperGroupEdit<ISchParameter>.Wrappers => Wrappers;

        /// <summary>
        /// The non-generic interface's Remove forwards to the base class's Remove.
        /// </summary>
        void IWrapperGroupEdit.Remove()
        {
            Remove();
        }
    }
}
