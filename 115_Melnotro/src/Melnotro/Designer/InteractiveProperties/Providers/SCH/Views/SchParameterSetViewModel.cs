/*
 * View-model for a parameter set's interactive properties panel. Scalar properties (X, Y,
 * Rotation, Style, Color, Name) read and write the selected data objects by property name through
 * the base-class accessors, and each setter is guarded against re-entry. A nested classes
 * collection view-model and a constraint rules collection view-model hold sub-items. On reload
 * both collections save their selection, clear, let the base reload, then notify and restore. The
 * "add" menu is then rebuilt, and its entries depend on IsDifferentialPair and on the
 * constraint-manager lock. Constraint-rule calls are forwarded to the first selected data object
 * only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using TRotationBy90 = Rt_Schematic.TRotationBy90;
using TParameterSetStyle = Rt_Schematic.TParameterSetStyle;
using TObjectAttribute = Rt_Schematic.TObjectAttribute;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Represents the view-model of the Parameter Set object's interactive properties view.
    /// </summary>
    [WarmUp]
    public class SchParameterSetViewModel : SchParametrizedGroupViewModel, IConstraintParametersSource
    {
        // Backing field for ClassesViewModel.
        private readonly SchClassCollectionViewModel classesViewModel;
        
        // Supression flags.
        private bool supressX;
        /// <summary>
        /// Each flag is true only while its property's setter runs, so a nested assignment of the
        /// same property during that write returns without writing again.
        /// </summary>
        private bool supressY;
        private bool supressRotation;
        private bool supressStyle;
        private bool supressColor;
        private bool supressName;

        #region Lifecycle.

        /// <summary>
        /// Initializes a new instance of the <see cref="SchParameterSetViewModel"/> class.
        /// </summary>
        /// <param name="navigationSchService">Schematic navigation service.</param>
        /// <param name="settingsService">Settings management service.</param>
        /// <param name="analyticsService">Analytics reporting service.</param>
        public SchParameterSetViewModel(INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService)
            : base(true, true, navigationSchService, settingsService, analyticsService)
        {
            // Created before ReloadCommandsTypes runs, because the menu binds to this collection's
            // add commands; `this` is passed as its owner.
            classesViewModel = new SchClassCollectionViewModel(this, navigationSchService, settingsService, analyticsService);
            // AddCommands must exist before ReloadCommandsTypes, which clears and fills it.
            AddCommands = new ObservableCollection<System.Windows.Controls.MenuItem>();
            // Must also be set before ReloadCommandsTypes, since GetAddRuleCommand may return this
            // collection's add command.
            ConstraintNetPropertiesCollectionViewModel = new SchDirectiveConstraintManagerRulesCollectionViewModel(this);
            
            // Builds the initial menu from current state; it is rebuilt on every completed reload.
            ReloadCommandsTypes();
        }

        #endregion

        #region Interactive Properties view-model.

        /// <inheritdoc />
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // A new list is built on each call, naming the location behavior and the parameter-set
            // behavior.
            return new List<Type>
            {
                typeof(SchLocationBehavior),
                typeof(SchParameterSetBehavior),
            };
        }

        #endregion

        #region SchParameterSetViewModel model properties.

        /// <inheritdoc cref="BaseViewModel.Title" />
        public override string Title => IsDifferentialPair ? Resources.DifferentialPairText : DataObjectTypeDisplayName;

        /// <summary>
        /// Gets constraint net properties.
        /// </summary>
        public IEnumerable<ConstraintParameterWrapperCollection> ConstraintNetProperties => GetDataObjectsPropertyValues("ConstraintNetProperties").Cast<ConstraintParameterWrapperCollection>();

        /// <summary>
        /// Only the first data object receives the rule, even when several are selected; an empty
        /// selection yields null.
        /// </summary>
        public ConstraintRuleWrapper? AddOrUpdateConstraintRule(ConstraintRuleWrapper constraintParameterWrapper)
        {
            return DataObjects.FirstOrDefault()?.AddOrUpdateConstraintRule(constraintParameterWrapper);
        }

        public bool IsConstraintClassNameValid(string newName)
        {
            // An empty selection yields false, so no name is accepted when nothing is selected.
            return DataObjects.FirstOrDefault()?.IsConstraintClassNameValid(newName) ?? false;
        }

        [HiddenWhenPlacing]
        public SchDirectiveConstraintManagerRulesCollectionViewModel ConstraintNetPropertiesCollectionViewModel { get; }

        #endregion

        #region SchParameterSetViewModel command additional properties.

        /// <summary>
        /// Gets the SchParameterSetViewModel group nested view-model (for parameter set classes).
        /// </summary>
        [HiddenForMultiselectionDissimilarObjects]
        public SchParametersCollectionViewModel ClassesViewModel => classesViewModel;

        /// <summary>
        /// Gets the collection of menu items represent available create-commands.
        /// </summary>
        public ObservableCollection<System.Windows.Controls.MenuItem> AddCommands { get; }

        /// <summary>
        /// Reloads the available commands list.
        /// </summary>
        private void ReloadCommandsTypes()
        {
            // Clearing first keeps repeated reloads from piling up duplicate menu entries.
            AddCommands.Clear();
            // The net class entry is always first; it goes through the ClassesViewModel property,
            // which returns the same backing field used below.
            AddCommands.Add(new System.Windows.Controls.MenuItem
            {
                Header = Resources.NetClassText,
                Command = ClassesViewModel.AddItemCommand,
            });

            // Exactly one of the next two entries is added, so the menu always has four items. A
            // differential pair gets the diff-pair net class command, anything else the component
            // class command.
            if (IsDifferentialPair)
            {
                AddCommands.Add(new System.Windows.Controls.MenuItem
                {
                    Header = Resources.DiffPairNetClassText,
                    Command = classesViewModel.AddDiffPairNetClassCommand,
                });
            }
            else
            {
                AddCommands.Add(new System.Windows.Controls.MenuItem
                {
                    Header = Resources.ComponentClassText,
                    Command = classesViewModel.AddComponentClassCommand,
                });
            }

            // The parameter entry uses the base class's ParametersViewModel add command.
            AddCommands.Add(new System.Windows.Controls.MenuItem
            {
                Header = Resources.ParameterText,
                Command = ParametersViewModel.AddItemCommand,
            });
            
            // The rule command is chosen once per rebuild. A change in the lock state shows in the
            // menu only after the next reload.
            AddCommands.Add(new System.Windows.Controls.MenuItem
            {
                Header = Resources.RuleText,
                Command = GetAddRuleCommand(),
            });
        }

        private ICommand GetAddRuleCommand()
        {
            // When IsLocketByImportToConstraintManager is true, new rules go to the constraint
            // collection view-model instead of the base RulesViewModel.
            if (IsLocketByImportToConstraintManager)
            {
                return ConstraintNetPropertiesCollectionViewModel.AddItemCommand;
            }

            return RulesViewModel.AddItemCommand;
        }

        #endregion

        #region Interaction properties view-model support overrides.

        /// <inheritdoc />
        public override void SuspendCommands()
        {
            // The base suspends first, then the nested classes collection; the null-conditional
            // call tolerates an unset field.
            base.SuspendCommands();
            classesViewModel?.SuspendCommands();
        }

        /// <inheritdoc />
        public override void ResumeCommands()
        {
            // Resumes in the same order as SuspendCommands.
            base.ResumeCommands();
            classesViewModel?.ResumeCommands();
        }

        /// <inheritdoc />
        protected override void OnReload()
        {
            // Pause reload while the one of the wrapper is in editing state.
            if (classesViewModel is { IsEditing: true } )
            {
                // Returning here skips the base reload and the menu rebuild, so shown values stay
                // as they were until a later reload finds no item being edited.
                return;
            }

            // Selection is saved before clearing so it can be reapplied once the base reload
            // repopulates the items.
            if (classesViewModel is { IsItems: true })
            {
                classesViewModel.SaveSelectedItems();
                classesViewModel.ClearItems();
            }

            // The constraint collection gets the same save-then-clear treatment, without a null
            // check because the constructor always assigns it.
            if (ConstraintNetPropertiesCollectionViewModel.IsItems)
            {
                ConstraintNetPropertiesCollectionViewModel.SaveSelectedItems();
                ConstraintNetPropertiesCollectionViewModel.ClearItems();
            }

            // The base reload runs between clearing and restoring; restoring before it would
            // target items that no longer exist.
            base.OnReload();

            if (classesViewModel != null)
            {
                // Bindings are notified first so the refreshed items exist when the saved
                // selection is reapplied.
                classesViewModel.NotifyPropertiesChanged();
                classesViewModel.RestoreSelectedItems();
            }

            // Same notify-then-restore order for the constraint collection.
            ConstraintNetPropertiesCollectionViewModel.NotifyPropertiesChanged();
            ConstraintNetPropertiesCollectionViewModel.RestoreSelectedItems();

            // Reload available commands.
            ReloadCommandsTypes();
        }

        /// <inheritdoc />
        public override void ImmediateCleanupWrappers()
        {
            // The nested class items are disposed before the base cleanup runs, with null as the
            // argument.
            classesViewModel?.DisposeItems(null);
            base.ImmediateCleanupWrappers();
        }

        /// <summary>
        /// Gets whether we can navigate into.
        /// </summary>
        public bool CanNavigateToObject => !IsPlacing && !IsDialogMode;

        /// <inheritdoc />
        public override IPostprocessValueConverter? GetPostprocessValueConverter(string propertyName)
        {
            // Only Name gets a postprocess converter, the special-symbol converter.
            switch (propertyName)
            {
                case "Name":
                    return SpecialSymbolConverter.Default;
            }

            // Null means no postprocessing for any other property.
            return null;
        }

        #endregion

        #region SchParameterSetViewModel overrides.

        /// <inheritdoc />
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchParameterSetDataObject);

        /// <summary>
        /// Gets or sets the collection of wrapped data-objects this view-model is based on (when specified).
        /// </summary>
        [ViewGeneratorIgnore]
        public new IEnumerable<SchParameterSetDataObject>? DataObjects
        {
            // Cast runs lazily, so an element of another type throws InvalidCastException only
            // when enumerated; a null internal collection yields null.
            get => DataObjectsInternal?.Cast<SchParameterSetDataObject>();
            set
            {
                // Reference equality only: assigning the same instance raises no notification,
                // while a different collection with equal contents does.
                if (ReferenceEquals(DataObjectsInternal, value))
                {
                    return;
                }

                // Stored as the untyped internal collection that the base accessors read from.
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <inheritdoc />
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Parameter Set";

        /// <inheritdoc cref="BaseViewModel.DefaultFocusedPropertyName"/>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Name);

        #endregion

        #region SchParameterSetViewModel view-model properties.

        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int>? X
        {
            // Reads through GetX, which returns null when no data objects are set.
            get => GetX();
            set
            {
                // Guards against re-entry: if a write to X triggers another write to X, the inner
                // one is dropped.
                if (supressX)
                {
                    return;
                }

                // The finally resets the flag even if SetX throws; without it, every later
                // assignment to X would be silently ignored.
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

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int>? Y
        {
            // Same null-when-empty read as X.
            get => GetY();
            set
            {
                // Same re-entry guard as X, with its own flag so X and Y can be written inside
                // each other's updates.
                if (supressY)
                {
                    return;
                }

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

        /// <summary>
        /// Gets or sets the Rotation.
        /// </summary>
        public TRotationBy90 Rotation
        {
            // Returns the enum's default when no data objects are set.
            get => GetRotation();
            set
            {
                // Same re-entry guard pattern as X.
                if (supressRotation)
                {
                    return;
                }

                try
                {
                    supressRotation = true;
                    SetRotation(value);
                }
                finally
                {
                    supressRotation = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Style.
        /// </summary>
        public TParameterSetStyle Style
        {
            // Returns the enum's default when no data objects are set.
            get => GetStyle();
            set
            {
                // Same re-entry guard pattern as X.
                if (supressStyle)
                {
                    return;
                }

                try
                {
                    supressStyle = true;
                    SetStyle(value);
                }
                finally
                {
                    supressStyle = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Color.
        /// </summary>
        public uint Color
        {
            // Returns 0 when no data objects are set.
            get => GetColor();
            set
            {
                // Same re-entry guard pattern as X.
                if (supressColor)
                {
                    return;
                }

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

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eParameterSet)]
        public string Name
        {
            // Returns null when no data objects are set.
            get => GetName();
            set
            {
                // Same re-entry guard pattern as X.
                if (supressName)
                {
                    return;
                }

                try
                {
                    supressName = true;
                    SetName(value);
                }
                finally
                {
                    supressName = false;
                }
            }
        }

        /// <summary>
        /// Gets whether it is differential pair.
        /// </summary>
        public bool IsDifferentialPair => GetIsDifferentialPair();

        /// <summary>
        /// Gets the list of Classes.
        /// </summary>
        public SchParameterWrapperCollection Classes => GetClasses();
        
        #endregion

        #region SchParameterSetViewModel view-model accessors.

        /// <summary>
        /// Each getter checks the internal collection first, so an empty view-model returns null or
        /// a default instead of calling the base accessor.
        /// </summary>
        private SmartNumericValue<int>? GetX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            
            // The boxed value must be an int to unbox; it is then converted to
            // SmartNumericValue<int>.
            return (int)GetDataObjectPropertyValue("X");
        }
        /// <summary>
        /// Writes through the base accessor, then raises the change so bindings re-read X via GetX.
        /// </summary>
        private void SetX(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int>? GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            
            return (int)GetDataObjectPropertyValue("Y");
        }
        /// <summary>
        /// Writes Y to the data objects, then raises the change for Y.
        /// </summary>
        private void SetY(SmartNumericValue<int>? newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// With no data objects this returns the enum's zero value.
        /// </summary>
        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }
            
            // The stored value must be a boxed TRotationBy90 for this cast to succeed.
            return (TRotationBy90)GetDataObjectPropertyValue("Rotation");
        }
        /// <summary>
        /// Writes the rotation, then raises the change for Rotation.
        /// </summary>
        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// With no data objects this returns the enum's zero value.
        /// </summary>
        private TParameterSetStyle GetStyle()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }
            
            return (TParameterSetStyle)GetDataObjectPropertyValue("Style");
        }
        /// <summary>
        /// Writes the style, then raises the change for Style.
        /// </summary>
        private void SetStyle(TParameterSetStyle newValue)
        {
            SetDataObjectPropertyValue("Style", newValue);
            OnPropertyChanged(nameof(Style));
        }

        /// <summary>
        /// With no data objects this returns 0.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }
            
            return (uint)GetDataObjectPropertyValue("Color");
        }
        /// <summary>
        /// Writes the color, then raises the change for Color.
        /// </summary>
        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged(nameof(Color));
        }

        /// <summary>
        /// With no data objects this returns null rather than an empty string.
        /// </summary>
        private string GetName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            
            return (string)GetDataObjectPropertyValue("Name");
        }
        /// <summary>
        /// The Name value is written as given, then the change is raised.
        /// </summary>
        private void SetName(string newValue)
        {
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged(nameof(Name));
        }

        /// <summary>
        /// Returns false when nothing is selected, so Title and the add menu treat an empty
        /// view-model as not a differential pair.
        /// </summary>
        private bool GetIsDifferentialPair()
        {
            if (DataObjectsInternal == null)
            {
                return default;
            }
            
            // IsDifferentialPair is read-only here; there is no matching setter.
            return (bool)GetDataObjectPropertyValue("IsDifferentialPair");
        }
       
        /// <summary>
        /// Returns null when no data objects are set; callers binding to Classes must handle that.
        /// </summary>
        private SchParameterWrapperCollection GetClasses()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }
            
            return (SchParameterWrapperCollection)GetDataObjectPropertyValue("Classes");
        }
        
        #endregion
    }
}
