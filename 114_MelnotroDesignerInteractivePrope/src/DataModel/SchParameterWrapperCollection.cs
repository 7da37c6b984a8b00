/*
 * Exposes the shared editable properties of a selection of schematic parameters as single bindable
 * values, building on the group-edit base collection. Getters read through GetValue and each
 * IsDefined flag comes from IsDefinedValue, both with a per-item selector. Setters compare against
 * the current value first, pass a per-item assignment to SetValue, and then raise change
 * notifications. Those notifications cover the property, its IsDefined companion and, for
 * position-related values, PositionDisplayText. NotifyPropertiesChanged chains into
 * NotifyAllPropertiesChanged, which re-announces every property so bound views refresh after the
 * underlying items change.
 */
using System.Collections.Generic;
using Rt_Schematic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchParameterWrapperCollection: SchViewModelWrapperGroupEditCollection<ISchParameter>
    {
        /// <summary>The name a net rule parameter is added under.</summary>
        public const string Rule = "Rule";

        public SchParameterWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects)
        {
        }

        public SchParameterWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel) : base(dataObjects, viewModel)
        {
        }

        public bool IsGroupUpdate { get; set; }
        
        public SmartNumericValue<int> X
        {
            get => GetValue(p => p.X);            
            // The guard compares the current X with value.Compute(), but SetValue receives the
            // SmartNumericValue itself, not the computed int. For example, if X is 100 and value
            // computes to 100, nothing is written and no event is raised.
            set
            {
                if (X != value.Compute())
                {
                    SetValue(p => p.X = value);
                    NotifyPropertyChange(nameof(X));
                    NotifyPropertyChange(nameof(XIsDefined));
                    // PositionDisplayText depends on XIsDefined through OtherSettingsIsDefined, so
                    // it must be re-raised or the summary text would stay stale after an edit.
                    NotifyPropertyChange(nameof(PositionDisplayText));
                }
            }
        }

        public bool XIsDefined => IsDefinedValue(p => p.X);

        public SmartNumericValue<int> Y
        {
            get => GetValue(p => p.Y);            
            set
            {
                // Follows the same compare-on-Compute rule as X, so an equal computed value leaves
                // the items untouched.
                if (Y != value.Compute())
                {
                    SetValue(p => p.Y = value);
                    NotifyPropertyChange(nameof(Y));
                    NotifyPropertyChange(nameof(YIsDefined));
                    NotifyPropertyChange(nameof(PositionDisplayText));
                }
            }
        }

        public bool YIsDefined => IsDefinedValue(p => p.Y);

        /// <summary>
        /// Has no setter, so NotifyAllPropertiesChanged is the only place that announces it.
        /// </summary>
        public MeasurementSystem? MeasurementSystem => GetValue(p => p.MeasurementSystem);

        public TRotationBy90? Rotation
        {
            get => GetValue(p => p.Rotation);
            set
            {
                // A null assignment is ignored rather than written, so the items keep their
                // current rotation. The Value access inside the lambda relies on this HasValue
                // check.
                if (value.HasValue && Rotation != value)
                {
                    SetValue(p => p.Rotation = value!.Value);
                    NotifyPropertyChange(nameof(Rotation));
                    NotifyPropertyChange(nameof(RotationIsDefined));
                    NotifyPropertyChange(nameof(PositionDisplayText));
                }
            }
        }

        public bool RotationIsDefined => IsDefinedValue(p => p.Rotation);

        public bool? Autoposition
        {
            get => GetValue(p => p.Autoposition);
            set
            {
                // Follows the same null-skip and compare-first pattern as Rotation. Because
                // autoposition is part of the position summary, PositionDisplayText is notified
                // too.
                if (value.HasValue && Autoposition != value)
                {
                    SetValue(p => p.Autoposition = value!.Value);
                    NotifyPropertyChange(nameof(Autoposition));
                    NotifyPropertyChange(nameof(AutopositionIsDefined));
                    NotifyPropertyChange(nameof(PositionDisplayText));
                }
            }
        }

        public bool AutopositionIsDefined => IsDefinedValue(p => p.Autoposition);

        public bool? VisibleName
        {
            get => GetValue(p => p.VisibleName);
            set
            {
                // Null is skipped and an equal value is a no-op. Only the property and its
                // IsDefined flag are re-raised.
                if (value.HasValue && VisibleName != value)
                {
                    SetValue(p => p.VisibleName = value!.Value);
                    NotifyPropertyChange(nameof(VisibleName));
                    NotifyPropertyChange(nameof(VisibleNameIsDefined));
                }
            }
        }

        public bool VisibleNameIsDefined => IsDefinedValue(p => p.VisibleName);


        public bool LockedIsDefined => IsDefinedValue(p => p.Locked);

        public bool? Locked
        {
            get => GetValue(p => p.Locked);
            set
            {
                // Follows the same null-skip rule. Only Locked and LockedIsDefined are announced
                // on change.
                if (value.HasValue && Locked != value)
                {
                    SetValue(p => p.Locked = value!.Value);
                    NotifyPropertyChange(nameof(Locked));
                    NotifyPropertyChange(nameof(LockedIsDefined));
                }
            }
        }

        public bool AllowSynchronizeIsDefined => IsDefinedValue(p => p.AllowSynchronize);

        public bool? AllowSynchronize
        {
            get => GetValue(p => p.AllowSynchronize);

            set
            {
                // Follows the same null-skip rule. Only AllowSynchronize and
                // AllowSynchronizeIsDefined are announced on change.
                if (value.HasValue && AllowSynchronize != value)
                {
                    SetValue(p => p.AllowSynchronize = value!.Value);
                    NotifyPropertyChange(nameof(AllowSynchronize));
                    NotifyPropertyChange(nameof(AllowSynchronizeIsDefined));
                }
            }
        }

        /// <summary>
        /// Every item must implement IFontWrapperEditor, because the selector uses a direct cast,
        /// and a failed cast throws InvalidCastException.
        /// </summary>
        public bool TextJustificationIsDefined => IsDefinedValue(p => ((IFontWrapperEditor)p).TextJustification);

        public TextJustification? TextJustification
        {
            get => GetValue(p => ((IFontWrapperEditor)p).TextJustification);
            set
            {
                // Follows the same null-skip and compare-first pattern, with the write going
                // through the IFontWrapperEditor cast.
                if (value.HasValue && TextJustification != value)
                {
                    SetValue(p => ((IFontWrapperEditor)p).TextJustification = value!.Value);
                    NotifyPropertyChange(nameof(TextJustification));
                    NotifyPropertyChange(nameof(TextJustificationIsDefined));
                }
            }
        }

        /// <summary>
        /// All seven flags must hold. TextJustification is not part of this check. For example, if
        /// only XIsDefined is false, the result is false.
        /// </summary>
        public bool OtherSettingsIsDefined => XIsDefined && YIsDefined && RotationIsDefined && AutopositionIsDefined && VisibleNameIsDefined && LockedIsDefined && AllowSynchronizeIsDefined;
        /// <summary>
        /// When OtherSettingsIsDefined is false, the fixed label "Position Settings" is shown. In
        /// the example where only X is undefined, the label is shown instead of the items' own
        /// PositionDisplayText.
        /// </summary>
        public string PositionDisplayText => OtherSettingsIsDefined ? GetValue(p => p.PositionDisplayText) : "Position Settings";

        /// <summary>
        /// Runs the base notification first and then the full re-announcement, so listeners see
        /// every property of this class refreshed as well.
        /// </summary>
        public override void NotifyPropertiesChanged()
        {
            base.NotifyPropertiesChanged();
            NotifyAllPropertiesChanged();
        }

        public bool ShowName => GetValue(p => p.ShowName);
        public bool ShowLocked => GetValue(p => p.ShowLocked);
        public bool ShowLibrarySynchronize => GetValue(p => p.ShowLibrarySynchronize);
        /// <summary>
        /// The separator is shown when any of the three Show flags is true, and hidden only when
        /// all three are false.
        /// </summary>
        public bool ShowCustomizationSeparator => ShowName || ShowLocked || ShowLibrarySynchronize;

        /// <summary>
        /// Raises an event for each property name, including the read-only Show flags and
        /// MeasurementSystem, which are announced nowhere else. A property added to this class
        /// needs a line here to refresh on a bulk update.
        /// </summary>
        protected override void NotifyAllPropertiesChanged()
        {
            base.NotifyAllPropertiesChanged();
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(X)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(XIsDefined)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Y)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(YIsDefined)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Rotation)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(RotationIsDefined)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Autoposition)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(AutopositionIsDefined)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(PositionDisplayText)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(VisibleName)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(VisibleNameIsDefined)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Locked)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(LockedIsDefined)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(AllowSynchronize)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(AllowSynchronizeIsDefined)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(TextJustification)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(TextJustificationIsDefined)));

            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ShowName)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ShowLocked)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ShowLibrarySynchronize)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(ShowCustomizationSeparator)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(MeasurementSystem)));
        }
    }
}
