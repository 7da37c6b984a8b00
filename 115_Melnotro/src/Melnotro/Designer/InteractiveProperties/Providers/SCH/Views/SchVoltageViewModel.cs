/*
 * View model behind the property panel for one or more selected schematic voltage or current
 * sources. It wraps a set of SchVoltageDataObject instances and forwards each property through
 * name-keyed GetDataObjectPropertyValue and SetDataObjectPropertyValue calls, with per-property
 * re-entrancy flags. Two child collection view models are built in the constructor, one over each
 * data object's Source and one over its Stimulus. They are suspended, resumed, reloaded and
 * disposed in step with this one. Stimulus names are created, deleted and selected through
 * commands that apply the change to every data object. SelectedName mirrors Name and is re-synced
 * after reloads and name changes.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Every forwarded property passes its own name, via nameof, as the key to the base accessors,
    /// so renaming a property also changes the key it reads and writes.
    /// </summary>
    [WarmUp]
    public class SchVoltageViewModel : SchParametrizedGroupViewModel, INavigableViewModel
    {
        /// <summary>
        /// Kept only for NavigateToProperty; the same instance also goes to the base class and to
        /// both child view models.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        /// <summary>
        /// Child view model over each data object's Source collection; in OnReload it is the only
        /// child that also gets ReloadParameters.
        /// </summary>
        private readonly SchVoltageParametersCollectionViewModel commonViewModel;
        /// <summary>
        /// Child view model over each data object's Stimulus collection; OnReload notifies it and
        /// restores its selection but does not reload its parameters.
        /// </summary>
        private readonly SchVoltageParametersCollectionViewModel stimulusViewModel;
        /// <summary>
        /// Backing field for SelectedName. It keeps whatever was last assigned, including null, so
        /// it can differ from Name until the next sync.
        /// </summary>
        private string previewValue;
        private ICommand createNameCommand;
        private ICommand deleteNameCommand;
        private bool isMainContentReloading;
        private ICommand navigateToObjectCommand;
        /// <summary>
        /// Number of grid intervals the vertical value span is split into by GraphicYSpacing.
        /// </summary>
        private const int GridSpacingCount = 4;
        /// <summary>
        /// Compared ignoring case in IsCurrent, so a prefix of "i" also counts as a current source.
        /// </summary>
        private const string SpicePrefixCurrent = "I";
        private const string DisplayNameCurrent = "Current";
        private const string DisplayNameVoltage = "Voltage";
       
        /// <summary>
        /// Each child receives this view model as owner plus a selector lambda that picks which
        /// collection of a data object it presents.
        /// </summary>
        public SchVoltageViewModel(INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService)
            : base(navigationSchService, settingsService, analyticsService)
        {
            this.navigationSchService = navigationSchService;
            commonViewModel = new SchVoltageParametersCollectionViewModel(this, dataObj => dataObj.Source, navigationSchService,
                settingsService, analyticsService);
            stimulusViewModel = new SchVoltageParametersCollectionViewModel(this, dataObj => dataObj.Stimulus, navigationSchService,
                settingsService, analyticsService);
        }

        public override string DataObjectTypeDisplayName
        {
            get
            {
                // Decided from the first data object only; a mixed selection shows the label of
                // whichever object comes first.
                return IsCurrent() ? DisplayNameCurrent : DisplayNameVoltage;
            }
        }

        /// <summary>
        /// Walks a null-conditional chain: first data object, its VoltageObject as ISchComponent,
        /// the "SIM" implementation, the "Spice Prefix" parameter, then its text. If any link is
        /// missing, spicePrefix is null and string.Equals returns false. An empty selection or a
        /// non-component object is therefore labelled as voltage.
        /// </summary>
        private bool IsCurrent()
        {
            string? spicePrefix = (DataObjects?.FirstOrDefault()?.VoltageObject as ISchComponent)
                                                     ?.GetState_ImplementationCurrentByModelType("SIM")
                                                     ?.GetState_ParameterByName("Spice Prefix")
                                                     ?.GetState_Text();
            return string.Equals(spicePrefix, SpicePrefixCurrent, StringComparison.OrdinalIgnoreCase);
        }

        [HiddenForMultiselectionDissimilarObjects]
        public SchVoltageParametersCollectionViewModel CommonViewModel => commonViewModel;

        /// <summary>
        /// Raw collection read by name through the base class; CommonViewModel is the view model
        /// built over the same Source selector.
        /// </summary>
        [ViewGeneratorIgnore]
        public SchParameterWrapperCollection Source => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(Source));

        [HiddenForMultiselectionDissimilarObjects]
        public SchVoltageParametersCollectionViewModel StimulusViewModel => stimulusViewModel;
        [ViewGeneratorIgnore]
        public SchParameterWrapperCollection Stimulus => (SchParameterWrapperCollection)GetDataObjectPropertyValue(nameof(Stimulus));

        /// <summary>
        /// The setter stores the value first and writes Name only when the value is non-null and
        /// differs from Name. Example: with Name "Stim 1", setting "Stim 2" writes Name and raises
        /// both notifications. Setting "Stim 1" only updates the field, and setting null never
        /// touches Name. The Name setter ends in OnNameChanged, which assigns SelectedName = Name
        /// again. That nested call finds the values equal and stops, so there is no loop.
        /// </summary>
        [EditorAvailable(TObjectAttribute.eComboList_Text)]
        public string SelectedName
        {
            get => previewValue;
            set
            {
                previewValue = value;
                if (value != null && previewValue != Name)
                {
                    Name = value;
                    OnPropertyChanged(nameof(SelectedName));
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// True only while OnReload clears the child items and runs the base reload. Every set
        /// raises a change, even when the value is unchanged.
        /// </summary>
        public bool IsMainContentReloading
        {
            get => isMainContentReloading;
            set
            {
                isMainContentReloading = value;
                OnPropertyChanged(nameof(IsMainContentReloading));
            }
        }

        /// <summary>
        /// Re-reads nothing itself. Raising the change makes bindings call GetVoltageGraphicPoints
        /// again, because the points are never cached here.
        /// </summary>
        public void UpdateGraphicPoints()
        {
            OnPropertyChanged(nameof(VoltageGraphicPoints));
        }

        public ICommand CreateNameCommand
        {
            get
            {
                // Built lazily once; the can-execute lambda always returns true.
                return createNameCommand ?? (createNameCommand = new RelayCommand(CreateName, param => true, nameof(CreateNameCommand), this));
            }
        }

        /// <summary>
        /// The order matters: the new name is saved into every data object before SelectedName is
        /// set. That way the write to Name refers to an entry that already exists.
        /// </summary>
        private void CreateName(object param)
        {
            string generatedName = GenerateNewName();
            SaveName(generatedName);
            SelectedName = generatedName;
        }

        /// <summary>
        /// Builds the distinct union of AvailableNames across all data objects, skipping null
        /// lists, then returns the first "Stim n" not in it. Example: existing {"Stim 1", "Stim 3"}
        /// tries "Stim 1", which is taken, then returns "Stim 2". The match is exact and
        /// case-sensitive. The loop ends because the array is finite.
        /// </summary>
        private string GenerateNewName()
        {
            int increment = 1;
            string[] allAvailableNames = DataObjects.Where(x => x.AvailableNames != null).SelectMany(x => x.AvailableNames).Distinct().ToArray();
            while (true)
            {
                string newName = $"Stim {increment}";
                if (allAvailableNames.Contains(newName)) increment++;
                else return newName;
            }
        }

        private void SaveName(string name)
        {
            // All per-object saves run inside one BeginUpdate/EndUpdate pair. EndUpdate sits in
            // finally, so the update scope closes even if a SaveName throws part way through.
            BeginUpdate();
            try
            {
                foreach (SchVoltageDataObject dataObject in DataObjects)
                    dataObject.SaveName(name);
            }
            finally
            {
                EndUpdate(true);
            }
        }

        public ICommand DeleteNameCommand
        {
            get
            {
                return deleteNameCommand ?? (deleteNameCommand = new RelayCommand(DeleteName, CanDeleteName, nameof(DeleteNameCommand), this));
            }
        }

        /// <summary>
        /// Disallows deletion when the first object reports SelectedName as its none-signal name,
        /// when SelectedName is null or empty, or when it is not in AvailableNames. When there is
        /// no first object, the nullable result falls back to false through GetValueOrDefault, so
        /// only the other checks apply.
        /// </summary>
        private bool CanDeleteName(object param)
        {
            bool? noneSignal = DataObjects?.FirstOrDefault()?.IsNoneSignalName(SelectedName);
            return !noneSignal.GetValueOrDefault()
                   && !string.IsNullOrEmpty(SelectedName)
                   && AvailableNames != null
                   && AvailableNames.Contains(SelectedName);
        }

        /// <summary>
        /// Deletes SelectedName from every data object inside one update scope, then picks a new
        /// selection.
        /// </summary>
        private void DeleteName(object param)
        {
            // The stopwatch is stopped in finally, so the time is recorded even if a deletion
            // throws. It covers only the deletion, not the reselection that follows.
            Stopwatch stopwatch = StartRecordTime();
            BeginUpdate();
            try
            {
                foreach (SchVoltageDataObject dataObject in DataObjects)
                    dataObject.DeleteName(SelectedName);
            }
            finally
            {
                EndUpdate(true);
                StopRecordTime(stopwatch, nameof(DeleteNameCommand));
            }

            // AvailableNames is fetched afresh on each access, and here it is read after the
            // update scope has closed. The last remaining name becomes selected; with none left,
            // the empty string is assigned. That empty string is non-null, so it is written to
            // Name unless Name is already empty.
            SelectedName = AvailableNames != null && AvailableNames.Any() ? AvailableNames.LastOrDefault() : string.Empty;
        }

        /// <summary>
        /// The children are suspended together with the base class, so their commands stop along
        /// with this view model's commands.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            commonViewModel?.SuspendCommands();
            stimulusViewModel?.SuspendCommands();
        }

        public override void ResumeCommands()
        {
            base.ResumeCommands();
            commonViewModel?.ResumeCommands();
            stimulusViewModel?.ResumeCommands();
        }

        /// <summary>
        /// The whole reload is skipped while either child is editing, so an edit in progress is not
        /// cleared. Selections are saved before ClearItems, because RestoreSelectedItems runs after
        /// the base reload and needs them. Children without items skip the save and clear but are
        /// still restored later.
        /// </summary>
        protected override void OnReload()
        {
            if ((commonViewModel != null && commonViewModel.IsEditing) || (stimulusViewModel != null && stimulusViewModel.IsEditing))
                return;

            IsMainContentReloading = true;

            if (commonViewModel != null && commonViewModel.IsItems)
            {
                commonViewModel.SaveSelectedItems();
                commonViewModel.ClearItems();
            }

            if (stimulusViewModel != null && stimulusViewModel.IsItems)
            {
                stimulusViewModel.SaveSelectedItems();
                stimulusViewModel.ClearItems();
            }

            base.OnReload();
            IsMainContentReloading = false;

            if (commonViewModel != null)
            {
                commonViewModel.ReloadParameters();
                commonViewModel.NotifyPropertiesChanged();
                commonViewModel.RestoreSelectedItems();
            }

            if (stimulusViewModel != null)
            {
                stimulusViewModel.NotifyPropertiesChanged();
                stimulusViewModel.RestoreSelectedItems();
            }

            // This assignment equals Name, so it only refreshes the backing field and does not
            // write back. AvailableNames is then announced because the reload may have changed the
            // list.
            SelectedName = Name;
            OnPropertyChanged(nameof(AvailableNames));
        }

        /// <summary>
        /// Child items are disposed before the base class cleans up its own wrappers.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            commonViewModel?.DisposeItems(null);
            stimulusViewModel?.DisposeItems(null);
            base.ImmediateCleanupWrappers();
        }

        /// <summary>
        /// Designator input passes through the backspace-removal converter and Name through the
        /// special-symbol converter. Every other property gets null, meaning no post-processing.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Designator):
                    return BackspaceRemovalValueConverter.Default;
                case nameof(Name):
                    return global::Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters.SpecialSymbolConverter.Default;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Created lazily with no can-execute delegate. The command parameter is the property name
        /// handed to NavigateToProperty.
        /// </summary>
        public ICommand NavigateToObjectCommand
        {
            get
            {
                return navigateToObjectCommand ??
                       (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty));
            }
        }

        /// <summary>
        /// The whole selection and the property name are passed on, so navigation covers every
        /// selected object, not just the first.
        /// </summary>
        private void NavigateToProperty(string propertyName)
        {
            navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
        }

        /// <summary>
        /// False in any of the five modes: library editing, placing, primitive defaults, dragging
        /// or dialog mode.
        /// </summary>
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// Returns 1 for fewer than two points or a flat curve; otherwise (max - min) / 4. Example:
        /// values from -2 to 6 give a span of 8 and a spacing of 2. Each access to
        /// VoltageGraphicPoints fetches a new list from the base class.
        /// </summary>
        public double GraphicYSpacing
        {
            get
            {
                if (VoltageGraphicPoints == null || VoltageGraphicPoints.Count <= 1) { return 1; }
                var min = VoltageGraphicPoints.Min(x => x.Value);
                var span = Math.Abs(VoltageGraphicPoints.Max(x => x.Value) - min);
                // double.Epsilon is the smallest positive double and the span is never negative,
                // so only an exactly flat curve reaches this return.
                if (span < double.Epsilon) { return 1; }
                return span / GridSpacingCount;
            }
        }

        #region DataObjects Accessors and Mutators

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchVoltageDataObject);

        /// <summary>
        /// A cast view over DataObjectsInternal that yields null when there is no selection.
        /// Assigning the same reference again does nothing and raises no notification.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchVoltageDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<SchVoltageDataObject>();
            set
            {
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        #endregion DataObjects Accessors and Mutators

        /// <summary>
        /// Designator is the property given focus by default when the panel opens.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Designator);

        #region Forwarded Property Group

        /// <summary>
        /// Each suppress flag drops a nested set of the same property while its Set call runs, so a
        /// change echoed back during the write is ignored. The flag is cleared in finally, so a
        /// throwing setter does not leave the property locked.
        /// </summary>
        private bool supressDesignator;

        [EditorAvailable(TObjectAttribute.eComboList_Designator)]
        public string Designator
        {
            get => GetDesignator();
            set
            {
                if (!supressDesignator)
                {
                    try
                    {
                        supressDesignator = true;
                        SetDesignator(value);
                    }
                    finally
                    {
                        supressDesignator = false;
                    }
                }
            }
        }

        private bool supressDesignatorVisible;

        public bool DesignatorVisible
        {
            get => GetDesignatorVisible();
            set
            {
                if (!supressDesignatorVisible)
                {
                    try
                    {
                        supressDesignatorVisible = true;
                        SetDesignatorVisible(value);
                    }
                    finally
                    {
                        supressDesignatorVisible = false;
                    }
                }
            }
        }

        private bool supressComment;

        [EditorAvailable(TObjectAttribute.eComboList_Comment)]
        public string Comment
        {
            get => GetComment();
            set
            {
                if (!supressComment)
                {
                    try
                    {
                        supressComment = true;
                        SetComment(value);
                    }
                    finally
                    {
                        supressComment = false;
                    }
                }
            }
        }

        private bool supressCommentVisible;

        public bool CommentVisible
        {
            get => GetCommentVisible();
            set
            {
                if (!supressCommentVisible)
                {
                    try
                    {
                        supressCommentVisible = true;
                        SetCommentVisible(value);
                    }
                    finally
                    {
                        supressCommentVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Lets each data object react to the new name, then re-syncs SelectedName from the stored
        /// Name. It also announces both SelectedName and AvailableNames, because the name list may
        /// change with the name.
        /// </summary>
        private void OnNameChanged()
        {
            foreach (SchVoltageDataObject dataObject in DataObjects)
                dataObject.OnNameChanged();
            SelectedName = Name;
            OnPropertyChanged(nameof(SelectedName));
            OnPropertyChanged(nameof(AvailableNames));
        }

        private bool supressName;

        /// <summary>
        /// Unlike the other forwarded setters, this one calls OnNameChanged after its guard is
        /// released. That happens only on the outer, unsuppressed call.
        /// </summary>
        public string Name
        {
            get => GetName();
            set
            {
                if (!supressName)
                {
                    try
                    {
                        supressName = true;
                        SetName(value);
                    }
                    finally
                    {
                        supressName = false;
                    }
                    OnNameChanged();
                }
            }
        }

        private bool supressSignalType;

        public string SignalType
        {
            get => GetSignalType();
            set
            {
                if (!supressSignalType)
                {
                    try
                    {
                        supressSignalType = true;
                        SetSignalType(value);
                    }
                    finally
                    {
                        supressSignalType = false;
                    }
                }
            }
        }

        private bool supressRotation;

        public TRotationBy90 Rotation
        {
            get => GetRotation();
            set
            {
                if (!supressRotation)
                {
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
        }

        private bool supressX;

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                if (!supressX)
                {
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
        }

        private bool supressY;

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (!supressY)
                {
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
        }

        /// <summary>
        /// Fetched from the base class on every read and null when there is no selection, which is
        /// why CanDeleteName and DeleteName check for null.
        /// </summary>
        public List<string> AvailableNames => GetAvailableNames();

        public List<string> AvailableSignals => GetAvailableSignals();

        /// <summary>
        /// Not cached; UpdateGraphicPoints only raises the change that makes bindings fetch a new
        /// list.
        /// </summary>
        public List<SchVoltageGraphicPoint> VoltageGraphicPoints => GetVoltageGraphicPoints();

        /// <summary>
        /// Each Get helper returns the type's default when there is no selection. Otherwise it
        /// casts the base class value looked up under the property's name.
        /// </summary>
        private string GetDesignator()
        {
            if (DataObjectsInternal == null)
                return default(string);

            var propertyValue = GetDataObjectPropertyValue(nameof(Designator));
            return (string)propertyValue;
        }

        /// <summary>
        /// Each Set helper writes through the base class under the property's name, then raises the
        /// change for that property.
        /// </summary>
        private void SetDesignator(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Designator), newValue);
            OnPropertyChanged(nameof(Designator));
        }

        private bool GetDesignatorVisible()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            var propertyValue = GetDataObjectPropertyValue(nameof(DesignatorVisible));
            return (bool)propertyValue;
        }

        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorVisible), newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }

        private string GetComment()
        {
            if (DataObjectsInternal == null)
                return default(string);

            var propertyValue = GetDataObjectPropertyValue(nameof(Comment));
            return (string)propertyValue;
        }

        private void SetComment(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Comment), newValue);
            OnPropertyChanged(nameof(Comment));
        }

        private bool GetCommentVisible()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            var propertyValue = GetDataObjectPropertyValue(nameof(CommentVisible));
            return (bool)propertyValue;
        }

        private void SetCommentVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentVisible), newValue);
            OnPropertyChanged(nameof(CommentVisible));
        }

        private string GetName()
        {
            if (DataObjectsInternal == null)
                return default(string);

            var propertyValue = GetDataObjectPropertyValue(nameof(Name));
            return (string)propertyValue;
        }

        private void SetName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Name), newValue);
            OnPropertyChanged(nameof(Name));
        }

        private string GetSignalType()
        {
            if (DataObjectsInternal == null)
                return default(string);

            var propertyValue = GetDataObjectPropertyValue(nameof(SignalType));
            return (string)propertyValue;
        }

        private void SetSignalType(string newValue)
        {
            SetDataObjectPropertyValue(nameof(SignalType), newValue);
            OnPropertyChanged(nameof(SignalType));
        }

        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
                return default(TRotationBy90);

            var propertyValue = GetDataObjectPropertyValue(nameof(Rotation));
            return (TRotationBy90)propertyValue;
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// The cast unboxes the stored value as int, and the return relies on
        /// SmartNumericValue&lt;int&gt; converting from int.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            var propertyValue = GetDataObjectPropertyValue(nameof(X));
            return (int)propertyValue;
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        /// <summary>
        /// Same pattern as GetX: the stored value must be a boxed int for the cast to succeed.
        /// </summary>
        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return default(SmartNumericValue<int>);

            var propertyValue = GetDataObjectPropertyValue(nameof(Y));
            return (int)propertyValue;
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// Returns whatever list the base class holds under this name, or null without a selection.
        /// GenerateNewName instead reads each data object's own AvailableNames.
        /// </summary>
        private List<string> GetAvailableNames()
        {
            if (DataObjectsInternal == null)
                return default(List<string>);

            var propertyValue = GetDataObjectPropertyValue(nameof(AvailableNames));
            return (List<string>)propertyValue;
        }

        private List<string> GetAvailableSignals()
        {
            if (DataObjectsInternal == null)
                return default(List<string>);

            var propertyValue = GetDataObjectPropertyValue(nameof(AvailableSignals));
            return (List<string>)propertyValue;
        }

        /// <summary>
        /// Backs VoltageGraphicPoints and, through it, GraphicYSpacing; null without a selection,
        /// which GraphicYSpacing treats as the one-point case.
        /// </summary>
        private List<SchVoltageGraphicPoint> GetVoltageGraphicPoints()
        {
            if (DataObjectsInternal == null)
                return default(List<SchVoltageGraphicPoint>);

            var propertyValue = GetDataObjectPropertyValue(nameof(VoltageGraphicPoints));
            return (List<SchVoltageGraphicPoint>)propertyValue;
        }

        /// <summary>
        /// Same suppress-flag pattern as the other forwarded properties; the DisplayName attribute
        /// supplies the "Unique Id" label.
        /// </summary>
        private bool supressUniqueId;

        [DisplayName("Unique Id")]
        public string UniqueId
        {
            get => GetUniqueId();
            set
            {
                if (!supressUniqueId)
                {
                    try
                    {
                        supressUniqueId = true;
                        SetUniqueId(value);
                    }
                    finally
                    {
                        supressUniqueId = false;
                    }
                }
            }
        }

        private string GetUniqueId()
        {
            if (DataObjectsInternal == null)
                return default(string);

            var propertyValue = GetDataObjectPropertyValue(nameof(UniqueId));
            return (string)propertyValue;
        }

        private void SetUniqueId(string newValue)
        {
            SetDataObjectPropertyValue(nameof(UniqueId), newValue);
            OnPropertyChanged(nameof(UniqueId));
        }

        #endregion
    }
}
