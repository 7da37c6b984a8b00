/*
 * Provides the view model behind a property grid for one or more library configuration data
 * objects. Each public setting property reads and writes the data object property of the same name
 * through the base class's GetDataObjectPropertyValue and SetDataObjectPropertyValue, then raises
 * a change notification. When a data object is assigned, a UIService is built from the first
 * object's MigrationDirectoryService; it supplies choice lists, server pickers and feature
 * allowances, and it is cleared again on unassignment. Three child collection view models are
 * created in the constructor and are saved, cleared and restored around each reload.
 * Reset-to-default messages reach this view model only between Initialize and Dispose.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.LibraryMigrator.DataModel;
using InteractiveProperties.LibraryMigrator.DataModel.Wrappers;
using InteractiveProperties.LibraryMigrator.View.Behavior;
using InteractiveProperties.LibraryMigrator.View.Messages;
using InteractiveProperties.LibraryMigrator.View.Services;
using InteractiveProperties.LibraryMigrator.View.Services.Interfaces;
using InteractiveProperties.LibraryMigrator.View.ViewModels;
using LibraryMigrator.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using SimpleCommand = Melnotro.Controls.Wpf.SimpleCommand;

namespace Melnotro.Designer.InteractiveProperties.Providers.LM.Views
{
    /// <summary>
    /// Presents one combined set of settings over several LibraryConfigurationDataObject instances.
    /// Every setting is routed by name to the stored data objects, so the view model itself holds
    /// no copy of the values.
    /// </summary>
    public class LibraryConfigurationViewModel : StrictlyTypedViewModel
    {
        /// <summary>
        /// Kept so that the subscriptions made in Initialize can be removed again in Dispose.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Shared list returned as the choices for every boolean setting, in the order false then
        /// true.
        /// </summary>
        private readonly List<object> boolList = new List<object> { false, true };

        /// <summary>
        /// Created once in the constructor with this view model as its owner; changes to its Items
        /// are passed on as ParameterMappings changes.
        /// </summary>
        private ParameterMappingCollectionViewModel parameterMappingViewModel;
        /// <summary>
        /// Created once in the constructor, like the parameter mapping child. Nothing forwards its
        /// property changes here.
        /// </summary>
        private PartChoiceMappingCollectionViewModel partChoiceMappingViewModel;
        /// <summary>
        /// Created once in the constructor; OnReload treats it the same way as the other two
        /// children.
        /// </summary>
        private MigrationCheckCollectionViewModel migrationCheckViewModel;
        /// <summary>
        /// Null until Initialize runs. Dispose hands whatever value is stored here to UnSubscribe.
        /// </summary>
        private ISubscription<ResetToDefaultMessage> resetToDefaultMessageSubscription;
        /// <summary>
        /// Paired with the reset subscription above and removed together with it in Dispose.
        /// </summary>
        private ISubscription<CanResetToDefaultMessage> canResetToDefaultMessageSubscription;

        /// <summary>
        /// Rebuilt on each data object assignment and cleared on unassignment. The command handlers
        /// and OnComponentTypeChanged check it for null; the choice list lookups use it directly.
        /// </summary>
        private IUIService uiService;

        /// <summary>
        /// Builds the three child view models and the seven explore commands. Subscriptions are
        /// left to Initialize, and the UIService is left to OnDataObjectAssigned.
        /// </summary>
        public LibraryConfigurationViewModel(
            IEventAggregator eventAggregator, IAnalyticsService analyticsService)
        {
            this.eventAggregator = eventAggregator;

            parameterMappingViewModel = new ParameterMappingCollectionViewModel(this, analyticsService);
            // Only the parameter mapping child is hooked, so only its Items changes reach this
            // view model's listeners.
            parameterMappingViewModel.PropertyChanged += ParameterMappingViewModel_PropertyChanged;
            partChoiceMappingViewModel = new PartChoiceMappingCollectionViewModel(this, analyticsService);
            migrationCheckViewModel = new MigrationCheckCollectionViewModel(this, analyticsService);

            // Each command runs a handler that opens a server picker through uiService and writes
            // the choice back through the matching property setter, which raises the notification.
            ExploreComponentTypeCommand = new SimpleCommand(ExploreComponentTypeHandler);
            ExploreComponentTemplateCommand = new SimpleCommand(ExploreComponentTemplateHandler);
            ExploreComponentFolderPathCommand = new SimpleCommand(ExploreComponentFolderPathHandler);
            ExploreComponentTemplateFolderPathCommand = new SimpleCommand(ExploreComponentTemplateFolderPathHandler);
            ExploreSymbolFolderPathCommand = new SimpleCommand(ExploreSymbolFolderPathHandler);
            ExploreFootprintFolderPathCommand = new SimpleCommand(ExploreFootprintFolderPathHandler);
            ExploreSimulationFolderPathCommand = new SimpleCommand(ExploreSimulationFolderPathHandler);
        }

        /// <summary>
        /// Turns the child's Items change into a ParameterMappings change so that bindings read the
        /// wrapper collection from the data objects again. Other property names from the child are
        /// ignored.
        /// </summary>
        private void ParameterMappingViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ParameterMappingCollectionViewModel.Items))
            {
                OnPropertyChanged(nameof(ParameterMappings));
            }
        }

        /// <summary>
        /// The base initialization runs first, then both reset handlers are subscribed. The
        /// subscriptions stored here are the ones Dispose removes.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            resetToDefaultMessageSubscription = eventAggregator.Subscribe<ResetToDefaultMessage>(ResetToDefaultMessageHandler);
            canResetToDefaultMessageSubscription = eventAggregator.Subscribe<CanResetToDefaultMessage>(CanResetToDefaultMessageHandler);
        }

        /// <summary>
        /// Unsubscribes only on explicit disposal. When disposing is false, control passes straight
        /// to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                eventAggregator.UnSubscribe(resetToDefaultMessageSubscription);
                eventAggregator.UnSubscribe(canResetToDefaultMessageSubscription);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The setter ignores an assignment of the same instance and raises no change notification,
        /// so lists fetched through the service are not refreshed by this setter alone.
        /// </summary>
        public IUIService UIService
        {
            get => uiService;
            set
            {
                if (value == uiService)
                {
                    return;
                }

                uiService = value;
            }
        }

        /// <summary>
        /// Supplies choice lists for the property grid by property name. The four inclusion flags
        /// get the shared false/true list. Each revision naming scheme and life cycle definition
        /// property asks uiService for the list of its object kind, which is identified by a fixed
        /// identifier string. Names that match no case fall through to the base implementation.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case nameof(LibraryConfigurationDataObject.SymbolIncluded):
                case nameof(LibraryConfigurationDataObject.FootprintIncluded):
                case nameof(LibraryConfigurationDataObject.IncludeDatasheets):
                case nameof(LibraryConfigurationDataObject.SimulationIncluded):
                    return boolList;
                case nameof(LibraryConfigurationDataObject.ComponentRevisionNamingScheme):
                    // Relies on uiService, which OnDataObjectAssigned sets when the first data
                    // object has a library. Each object kind passes the same identifier to both of
                    // its list lookups.
                    return uiService.GetAvailableRevisionNamingSchemeList("CB3C11C4-E317-11DF-B822-12313F0024A2");
                case nameof(LibraryConfigurationDataObject.ComponentTemplateRevisionNamingScheme):
                    return uiService.GetAvailableRevisionNamingSchemeList("D26647D6-2546-4945-852E-CDE06B7E55AD");
                case nameof(LibraryConfigurationDataObject.SymbolRevisionNamingScheme):
                    return uiService.GetAvailableRevisionNamingSchemeList("CB22DA24-E317-11DF-B822-12313F0024A2");
                case nameof(LibraryConfigurationDataObject.FootprintRevisionNamingScheme):
                    return uiService.GetAvailableRevisionNamingSchemeList("CB09A478-E317-11DF-B822-12313F0024A2");
                case nameof(LibraryConfigurationDataObject.SimulationRevisionNamingScheme):
                    return uiService.GetAvailableRevisionNamingSchemeList("CB8A2ED6-E317-11DF-B822-12313F0024A2");
                // The life cycle definition cases reuse the identifiers of the revision naming
                // scheme cases above. For example, ComponentLifeCycleDefinition passes the same
                // string as ComponentRevisionNamingScheme.
                case nameof(LibraryConfigurationDataObject.ComponentLifeCycleDefinition):
                    return uiService.GetAvailableLifeCycleDefinitionList("CB3C11C4-E317-11DF-B822-12313F0024A2");
                case nameof(LibraryConfigurationDataObject.ComponentTemplateLifeCycleDefinition):
                    return uiService.GetAvailableLifeCycleDefinitionList("D26647D6-2546-4945-852E-CDE06B7E55AD");
                case nameof(LibraryConfigurationDataObject.SymbolLifeCycleDefinition):
                    return uiService.GetAvailableLifeCycleDefinitionList("CB22DA24-E317-11DF-B822-12313F0024A2");
                case nameof(LibraryConfigurationDataObject.FootprintLifeCycleDefinition):
                    return uiService.GetAvailableLifeCycleDefinitionList("CB09A478-E317-11DF-B822-12313F0024A2");
                case nameof(LibraryConfigurationDataObject.SimulationLifeCycleDefinition):
                    return uiService.GetAvailableLifeCycleDefinitionList("CB8A2ED6-E317-11DF-B822-12313F0024A2");
            }

            return base.GetPropertyPossibleValues(prop);
        }

        /// <summary>
        /// Builds the header text from the number of data objects. None gives a fixed message, one
        /// gives that library's name, and more gives the count, so three objects yield "3
        /// libraries".
        /// </summary>
        public override string DataObjectTypeDisplayName
        {
            get
            {
                if (DataObjects == null || DataObjects.Count() == 0)
                {
                    return "No libraries to configuration";
                }
                else if (DataObjects.Count() == 1)
                {
                    return DataObjects.First().Library.Name;
                }
                else
                {
                    return $"{DataObjects.Count()} libraries";
                }
            }
        }

        /// <summary>
        /// Recomputed on every read, so each time a binding reads it, uiService is asked again. It
        /// is null when there are no data objects.
        /// </summary>
        public List<AvailableComponentTypeViewModel> ComponentTypeSource => GetComponentTypeSource();

        /// <summary>
        /// Asked of uiService on every read. The template picker and OnComponentTypeChanged raise a
        /// change for it when the service reports that the list has changed.
        /// </summary>
        public List<ValueSettingsComponentTemplate> ComponentTemplateSource => GetComponentTemplateSource();

        /// <summary>
        /// Like ComponentTypeSource, it is built from all assigned libraries and is null when there
        /// are none.
        /// </summary>
        public List<ValueSettingsString> ComponentUniqueFieldSource => GetComponentUniqueFieldSource();

        /// <summary>
        /// Read from the data objects by name on each access. Items changes on the parameter
        /// mapping child make this property notify.
        /// </summary>
        public ParameterMappingWrapperCollection ParameterMappings => GetParameterMappingCollection();

        /// <summary>
        /// Read from the data objects by name on each access. Unlike ParameterMappings, no child
        /// event triggers a notification for it.
        /// </summary>
        public PartChoiceMappingWrapperCollection PartChoiceMappings => GetPartChoiceMappingCollection();

        /// <summary>
        /// Read from the data objects by name on each access, in the same way as the other two
        /// wrapper collections.
        /// </summary>
        public MigrationCheckWrapperCollection MigrationChecks => GetMigrationCheckCollection();

        /// <summary>
        /// The three child view models stay the same instances for this view model's whole
        /// lifetime.
        /// </summary>
        public ParameterMappingCollectionViewModel ParameterMappingVm => parameterMappingViewModel;

        public PartChoiceMappingCollectionViewModel PartChoiceMappingVm => partChoiceMappingViewModel;

        public MigrationCheckCollectionViewModel MigrationCheckVm => migrationCheckViewModel;

        /// <summary>
        /// Falls back to FeatureAllowance.Empty when no UIService is present, so callers always get
        /// a value.
        /// </summary>
        public FeatureAllowance GetFeatureAllowance()
        {
            return uiService?.GetFeatureAllowance() ?? FeatureAllowance.Empty;
        }

        /// <summary>
        /// All seven commands are assigned once in the constructor and have no setters, so bindings
        /// can hold them.
        /// </summary>
        public ICommand ExploreComponentTypeCommand { get; }
        public ICommand ExploreComponentTemplateCommand { get; }
        public ICommand ExploreComponentFolderPathCommand { get; }
        public ICommand ExploreComponentTemplateFolderPathCommand { get; }
        public ICommand ExploreSymbolFolderPathCommand { get; }
        public ICommand ExploreFootprintFolderPathCommand { get; }
        public ICommand ExploreSimulationFolderPathCommand { get; }

        /// <summary>
        /// Tells the host which behavior type to attach to this view model.
        /// </summary>
        public override IEnumerable<System.Type> GetAssociatedBehaviorTypes()
        {
            return new List<System.Type>() { typeof(LibraryConfigurationBehavior) };
        }

        /// <summary>
        /// Skips the whole reload while any child collection is being edited. Otherwise, each child
        /// that has items saves its selected items and then clears its items, the base reload runs,
        /// and every child is notified and then restores its saved selection. Saving comes before
        /// clearing, and restoring comes after notification, which brackets the base reload on both
        /// sides.
        /// </summary>
        protected override void OnReload()
        {
            if ((parameterMappingViewModel?.IsEditing ?? false)
                || (partChoiceMappingViewModel?.IsEditing ?? false)
                || (migrationCheckViewModel?.IsEditing ?? false))
            {
                return;
            }
            // IsItems gates the save and the clear. A child with no items is left untouched before
            // the reload, but it is still notified and restored after it.
            if (parameterMappingViewModel?.IsItems ?? false)
            {
                parameterMappingViewModel.SaveSelectedItems();
                parameterMappingViewModel.ClearItems();
            }
            if (partChoiceMappingViewModel?.IsItems ?? false)
            {
                partChoiceMappingViewModel.SaveSelectedItems();
                partChoiceMappingViewModel.ClearItems();
            }
            if (migrationCheckViewModel?.IsItems ?? false)
            {
                migrationCheckViewModel.SaveSelectedItems();
                migrationCheckViewModel.ClearItems();
            }

            // The base reload runs only after all three children have been cleared.
            base.OnReload();

            // Post-reload steps run for every child that exists, whether or not it had items
            // before.
            if (parameterMappingViewModel != null)
            {
                parameterMappingViewModel.NotifyPropertiesChanged();
                parameterMappingViewModel.RestoreSelectedItems();
            }
            if (partChoiceMappingViewModel != null)
            {
                partChoiceMappingViewModel.NotifyPropertiesChanged();
                partChoiceMappingViewModel.RestoreSelectedItems();
            }
            if (migrationCheckViewModel != null)
            {
                migrationCheckViewModel.NotifyPropertiesChanged();
                migrationCheckViewModel.RestoreSelectedItems();
            }
        }

        /// <summary>
        /// Reads the combined ParameterMappings value from the data objects by name. The explicit
        /// cast requires the stored value to be this wrapper type or null.
        /// </summary>
        private ParameterMappingWrapperCollection GetParameterMappingCollection()
        {
            return (ParameterMappingWrapperCollection)GetDataObjectPropertyValue(nameof(ParameterMappings));
        }

        /// <summary>
        /// Same lookup by name for PartChoiceMappings, cast to its wrapper collection type.
        /// </summary>
        private PartChoiceMappingWrapperCollection GetPartChoiceMappingCollection()
        {
            return (PartChoiceMappingWrapperCollection)GetDataObjectPropertyValue(nameof(PartChoiceMappings));
        }

        /// <summary>
        /// Same lookup by name for MigrationChecks, cast to its wrapper collection type.
        /// </summary>
        private MigrationCheckWrapperCollection GetMigrationCheckCollection()
        {
            return (MigrationCheckWrapperCollection)GetDataObjectPropertyValue(nameof(MigrationChecks));
        }

        /// <summary>
        /// Projects every data object to its Library and passes the whole array, so the list is
        /// built from all selected libraries at once. Returns null when there are no data objects,
        /// or when the sequence is empty.
        /// </summary>
        private List<AvailableComponentTypeViewModel> GetComponentTypeSource()
        {
            var configurations = DataObjects?.Select(d => d.Library).ToArray();
            if (configurations != null && configurations.Length > 0)
            {
                return uiService.GetAvailableComponentTypeList(configurations);
            }

            return null;
        }

        /// <summary>
        /// Unlike the other two sources, it passes no libraries, so the template list does not
        /// depend on which objects are selected.
        /// </summary>
        private List<ValueSettingsComponentTemplate> GetComponentTemplateSource()
        {
            return uiService.GetAvailableComponentTemplateList();
        }

        /// <summary>
        /// Built the same way as the component type source: all libraries together, and null when
        /// there are none.
        /// </summary>
        private List<ValueSettingsString> GetComponentUniqueFieldSource()
        {
            var configurations = DataObjects?.Select(d => d.Library).ToArray();
            if (configurations != null && configurations.Length > 0)
            {
                return uiService.GetAvailableComponentUniqueFieldList(configurations);
            }

            return null;
        }

        /// <summary>
        /// Resets only the libraries that report they can be reset, and skips the rest, all inside
        /// one BeginUpdate/EndUpdate bracket. The finally block makes EndUpdate(true) run even if a
        /// reset throws, so the bracket is closed.
        /// </summary>
        private void ResetToDefaultMessageHandler(ResetToDefaultMessage message)
        {
            if (DataObjects == null)
            {
                return;
            }

            BeginUpdate();
            try
            {
                foreach (var item in DataObjects)
                {
                    if (item.Library.CanResetToDefault())
                    {
                        item.Library.ResetToDefault();
                    }
                }
            }
            finally
            {
                EndUpdate(true);
            }
        }

        /// <summary>
        /// Answers the query by setting CanExecute on the message itself. It is true when at least
        /// one library can be reset, and false when none can or there are no data objects. For
        /// example, two libraries where only the second can reset give true.
        /// </summary>
        private void CanResetToDefaultMessageHandler(CanResetToDefaultMessage message)
        {
            message.CanExecute = DataObjects != null && DataObjects.Any(i => i.Library.CanResetToDefault());
        }

        /// <summary>
        /// Does nothing without a UIService, and assigns only when the picker reports a choice.
        /// Assigning through ComponentType also runs OnComponentTypeChanged, which then picks a
        /// matching template.
        /// </summary>
        private void ExploreComponentTypeHandler()
        {
            if (uiService == null)
            {
                return;
            }
            if (uiService.ChooseComponentTypeFromServer(out var newValue))
            {
                ComponentType = newValue;
            }
        }

        /// <summary>
        /// When the picker reports that the template list changed, ComponentTemplateSource is
        /// announced before the new value is assigned, so bindings read the list before the
        /// selection changes.
        /// </summary>
        private void ExploreComponentTemplateHandler()
        {
            if (uiService == null)
            {
                return;
            }
            if (uiService.ChooseComponentTemplateFromServer(out var newValue, out bool updateSource))
            {
                if (updateSource)
                {
                    OnPropertyChanged(nameof(ComponentTemplateSource));
                }
                ComponentTemplate = newValue;
            }
        }

        /// <summary>
        /// The only folder handler that passes true to ChooseFolderPathFromServer; the other four
        /// pass false. A naming scheme is written only when the picker returns one, otherwise the
        /// existing scheme stays.
        /// </summary>
        private void ExploreComponentFolderPathHandler()
        {
            if (uiService != null && uiService.ChooseFolderPathFromServer(true, out var folderPath, out var namingScheme))
            {
                ComponentFolderPath = folderPath;
                if (namingScheme != null)
                {
                    ComponentNamingScheme = namingScheme;
                }
            }
        }

        /// <summary>
        /// Template folder picker. It writes the folder and, when one is returned, the template
        /// naming scheme.
        /// </summary>
        private void ExploreComponentTemplateFolderPathHandler()
        {
            if (uiService != null && uiService.ChooseFolderPathFromServer(false, out var folderPath, out var namingScheme))
            {
                ComponentTemplateFolderPath = folderPath;
                if (namingScheme != null)
                {
                    ComponentTemplateNamingScheme = namingScheme;
                }
            }
        }

        /// <summary>
        /// Symbol folder picker, following the same pattern of folder first and optional naming
        /// scheme second.
        /// </summary>
        private void ExploreSymbolFolderPathHandler()
        {
            if (uiService != null && uiService.ChooseFolderPathFromServer(false, out var folderPath, out var namingScheme))
            {
                SymbolFolderPath = folderPath;
                if (namingScheme != null)
                {
                    SymbolNamingScheme = namingScheme;
                }
            }
        }

        /// <summary>
        /// Footprint folder picker. Its null check on uiService is folded into the same condition
        /// as the picker call.
        /// </summary>
        private void ExploreFootprintFolderPathHandler()
        {
            if (uiService != null && uiService.ChooseFolderPathFromServer(false, out var folderPath, out var namingScheme))
            {
                FootprintFolderPath = folderPath;
                if (namingScheme != null)
                {
                    FootprintNamingScheme = namingScheme;
                }
            }
        }

        /// <summary>
        /// Simulation folder picker. Like the others, nothing changes if the picker returns false.
        /// </summary>
        private void ExploreSimulationFolderPathHandler()
        {
            if (uiService != null && uiService.ChooseFolderPathFromServer(false, out var folderPath, out var namingScheme))
            {
                SimulationFolderPath = folderPath;
                if (namingScheme != null)
                {
                    SimulationNamingScheme = namingScheme;
                }
            }
        }

        /// <summary>
        /// After the base has stored the assignment, the UIService is rebuilt from the first data
        /// object's library directory service. With several objects, only the first one's service
        /// is used. With none, or with a first object whose Library is null, the service is
        /// cleared.
        /// </summary>
        public override void OnDataObjectAssigned(IDataObject dataObject)
        {
            base.OnDataObjectAssigned(dataObject);

            var configuration = DataObjects.FirstOrDefault()?.Library;
            if (configuration != null)
            {
                UIService = new UIService(configuration.MigrationDirectoryService);
            }
            else
            {
                UIService = null;
            }
        }

        /// <summary>
        /// Clears the service before the base unassigns, so handlers that check uiService for null
        /// stop using the old one first.
        /// </summary>
        public override void OnDataObjectUnassigned(IDataObject dataObject)
        {
            UIService = null;
            base.OnDataObjectUnassigned(dataObject);
        }

        /// <summary>
        /// Hidden from view generation. It tells the base which data object type this view model
        /// edits.
        /// </summary>
        [ViewGeneratorIgnore]
        public override System.Type DataObjectType => typeof(LibraryConfigurationDataObject);

        /// <summary>
        /// Hides the base member with a typed view. The getter casts the stored objects lazily, so
        /// a wrong element type shows up only when the sequence is enumerated. The setter compares
        /// references and notifies only on a change.
        /// </summary>
        [ViewGeneratorIgnore]
        public new IEnumerable<LibraryConfigurationDataObject> DataObjects
        {
            get => DataObjectsInternal?.Cast<LibraryConfigurationDataObject>();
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

        /// <summary>
        /// Follows a component type change with a template change. If uiService finds a template
        /// tied to the new type, that template is assigned, and the template source is announced
        /// first when the service asks for it. Otherwise a template with all strings empty is
        /// assigned. Does nothing without a UIService.
        /// </summary>
        private void OnComponentTypeChanged()
        {
            if (uiService == null)
            {
                return;
            }
            if (uiService.GetAssociatedComponentTemplate(ComponentType.Value, out var newValue, out bool updateSource))
            {
                if (updateSource)
                {
                    OnPropertyChanged(nameof(ComponentTemplateSource));
                }
                ComponentTemplate = newValue;
            }
            else
            {
                // The fallback action depends on the allowance: CV_Embedded when component
                // templates are allowed, and CV_Internal otherwise.
                var allowance = GetFeatureAllowance();
                ComponentTemplate = allowance.ComponentTemplates
                    ? new ValueSettingsComponentTemplate(ComponentTemplateAction.CV_Embedded, "", "", "", "")
                    : new ValueSettingsComponentTemplate(ComponentTemplateAction.CV_Internal, "", "", "", "");
            }
        }

        /// <summary>
        /// The suppress flag blocks re-entry while SetComponentType runs, so a notification that
        /// writes back does not recurse, and the finally block clears the flag even on failure.
        /// OnComponentTypeChanged runs only for the outer call, after the flag is cleared.
        /// </summary>
        public ValueSettingsString ComponentType
        {
            get => GetComponentType();
            set
            {
                if (!supressComponentType)
                {
                    try
                    {
                        supressComponentType = true;
                        SetComponentType(value);
                    }
                    finally
                    {
                        supressComponentType = false;
                    }
                    OnComponentTypeChanged();
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, with no follow-up step. A nested set made during
        /// SetComponentTemplate is dropped without a write.
        /// </summary>
        public ValueSettingsComponentTemplate ComponentTemplate
        {
            get => GetComponentTemplate();
            set
            {
                if (!supressComponentTemplate)
                {
                    try
                    {
                        supressComponentTemplate = true;
                        SetComponentTemplate(value);
                    }
                    finally
                    {
                        supressComponentTemplate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Also written by the component folder picker when it returns a naming scheme. A nested
        /// set during the write is ignored.
        /// </summary>
        public ValueSettingsString ComponentNamingScheme
        {
            get => GetComponentNamingScheme();
            set
            {
                if (!supressComponentNamingScheme)
                {
                    try
                    {
                        supressComponentNamingScheme = true;
                        SetComponentNamingScheme(value);
                    }
                    finally
                    {
                        supressComponentNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the component folder picker, whose call is the one that passes true to the
        /// service.
        /// </summary>
        public ValueSettingsString ComponentFolderPath
        {
            get => GetComponentFolderPath();
            set
            {
                if (!supressComponentFolderPath)
                {
                    try
                    {
                        supressComponentFolderPath = true;
                        SetComponentFolderPath(value);
                    }
                    finally
                    {
                        supressComponentFolderPath = false;
                    }
                }
            }
        }

        /// <summary>
        /// Its choices come from GetPropertyPossibleValues through uiService, using the component
        /// identifier.
        /// </summary>
        public RevisionNamingScheme ComponentRevisionNamingScheme
        {
            get => GetComponentRevisionNamingScheme();
            set
            {
                if (!supressComponentRevisionNamingScheme)
                {
                    try
                    {
                        supressComponentRevisionNamingScheme = true;
                        SetComponentRevisionNamingScheme(value);
                    }
                    finally
                    {
                        supressComponentRevisionNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shares the component identifier with the revision naming scheme when its choices are
        /// listed.
        /// </summary>
        public LifeCycleDefinition ComponentLifeCycleDefinition
        {
            get => GetComponentLifeCycleDefinition();
            set
            {
                if (!supressComponentLifeCycleDefinition)
                {
                    try
                    {
                        supressComponentLifeCycleDefinition = true;
                        SetComponentLifeCycleDefinition(value);
                    }
                    finally
                    {
                        supressComponentLifeCycleDefinition = false;
                    }
                }
            }
        }

        /// <summary>
        /// Its choices are exposed through ComponentUniqueFieldSource, which is built from all
        /// assigned libraries.
        /// </summary>
        public ValueSettingsString ComponentUniqueField
        {
            get => GetComponentUniqueField();
            set
            {
                if (!supressComponentUniqueField)
                {
                    try
                    {
                        supressComponentUniqueField = true;
                        SetComponentUniqueField(value);
                    }
                    finally
                    {
                        supressComponentUniqueField = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the template folder picker when that picker returns a naming scheme.
        /// </summary>
        public ValueSettingsString ComponentTemplateNamingScheme
        {
            get => GetComponentTemplateNamingScheme();
            set
            {
                if (!supressComponentTemplateNamingScheme)
                {
                    try
                    {
                        supressComponentTemplateNamingScheme = true;
                        SetComponentTemplateNamingScheme(value);
                    }
                    finally
                    {
                        supressComponentTemplateNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the template folder picker, and guarded like the other settings.
        /// </summary>
        public ValueSettingsString ComponentTemplateFolderPath
        {
            get => GetComponentTemplateFolderPath();
            set
            {
                if (!supressComponentTemplateFolderPath)
                {
                    try
                    {
                        supressComponentTemplateFolderPath = true;
                        SetComponentTemplateFolderPath(value);
                    }
                    finally
                    {
                        supressComponentTemplateFolderPath = false;
                    }
                }
            }
        }

        /// <summary>
        /// Listed through the template identifier in GetPropertyPossibleValues.
        /// </summary>
        public RevisionNamingScheme ComponentTemplateRevisionNamingScheme
        {
            get => GetComponentTemplateRevisionNamingScheme();
            set
            {
                if (!supressComponentTemplateRevisionNamingScheme)
                {
                    try
                    {
                        supressComponentTemplateRevisionNamingScheme = true;
                        SetComponentTemplateRevisionNamingScheme(value);
                    }
                    finally
                    {
                        supressComponentTemplateRevisionNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same template identifier as ComponentTemplateRevisionNamingScheme.
        /// </summary>
        public LifeCycleDefinition ComponentTemplateLifeCycleDefinition
        {
            get => GetComponentTemplateLifeCycleDefinition();
            set
            {
                if (!supressComponentTemplateLifeCycleDefinition)
                {
                    try
                    {
                        supressComponentTemplateLifeCycleDefinition = true;
                        SetComponentTemplateLifeCycleDefinition(value);
                    }
                    finally
                    {
                        supressComponentTemplateLifeCycleDefinition = false;
                    }
                }
            }
        }

        /// <summary>
        /// Offered the shared false/true list. The getter returns false when no data objects are
        /// stored.
        /// </summary>
        public bool SymbolIncluded
        {
            get => GetSymbolIncluded();
            set
            {
                if (!supressSymbolIncluded)
                {
                    try
                    {
                        supressSymbolIncluded = true;
                        SetSymbolIncluded(value);
                    }
                    finally
                    {
                        supressSymbolIncluded = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the symbol folder picker only when that picker returns a scheme.
        /// </summary>
        public ValueSettingsString SymbolNamingScheme
        {
            get => GetSymbolNamingScheme();
            set
            {
                if (!supressSymbolNamingScheme)
                {
                    try
                    {
                        supressSymbolNamingScheme = true;
                        SetSymbolNamingScheme(value);
                    }
                    finally
                    {
                        supressSymbolNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the symbol folder picker, whose result always replaces the folder when the
        /// picker succeeds.
        /// </summary>
        public ValueSettingsString SymbolFolderPath
        {
            get => GetSymbolFolderPath();
            set
            {
                if (!supressSymbolFolderPath)
                {
                    try
                    {
                        supressSymbolFolderPath = true;
                        SetSymbolFolderPath(value);
                    }
                    finally
                    {
                        supressSymbolFolderPath = false;
                    }
                }
            }
        }

        /// <summary>
        /// Choices are listed through the symbol identifier string.
        /// </summary>
        public RevisionNamingScheme SymbolRevisionNamingScheme
        {
            get => GetSymbolRevisionNamingScheme();
            set
            {
                if (!supressSymbolRevisionNamingScheme)
                {
                    try
                    {
                        supressSymbolRevisionNamingScheme = true;
                        SetSymbolRevisionNamingScheme(value);
                    }
                    finally
                    {
                        supressSymbolRevisionNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shares the symbol identifier with SymbolRevisionNamingScheme.
        /// </summary>
        public LifeCycleDefinition SymbolLifeCycleDefinition
        {
            get => GetSymbolLifeCycleDefinition();
            set
            {
                if (!supressSymbolLifeCycleDefinition)
                {
                    try
                    {
                        supressSymbolLifeCycleDefinition = true;
                        SetSymbolLifeCycleDefinition(value);
                    }
                    finally
                    {
                        supressSymbolLifeCycleDefinition = false;
                    }
                }
            }
        }

        /// <summary>
        /// Boolean setting with the shared choices, and false when there are no data objects.
        /// </summary>
        public bool FootprintIncluded
        {
            get => GetFootprintIncluded();
            set
            {
                if (!supressFootprintIncluded)
                {
                    try
                    {
                        supressFootprintIncluded = true;
                        SetFootprintIncluded(value);
                    }
                    finally
                    {
                        supressFootprintIncluded = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the footprint folder picker when it returns a naming scheme.
        /// </summary>
        public ValueSettingsString FootprintNamingScheme
        {
            get => GetFootprintNamingScheme();
            set
            {
                if (!supressFootprintNamingScheme)
                {
                    try
                    {
                        supressFootprintNamingScheme = true;
                        SetFootprintNamingScheme(value);
                    }
                    finally
                    {
                        supressFootprintNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the footprint folder picker, guarded against re-entry like the rest.
        /// </summary>
        public ValueSettingsString FootprintFolderPath
        {
            get => GetFootprintFolderPath();
            set
            {
                if (!supressFootprintFolderPath)
                {
                    try
                    {
                        supressFootprintFolderPath = true;
                        SetFootprintFolderPath(value);
                    }
                    finally
                    {
                        supressFootprintFolderPath = false;
                    }
                }
            }
        }

        /// <summary>
        /// Choices are listed through the footprint identifier string.
        /// </summary>
        public RevisionNamingScheme FootprintRevisionNamingScheme
        {
            get => GetFootprintRevisionNamingScheme();
            set
            {
                if (!supressFootprintRevisionNamingScheme)
                {
                    try
                    {
                        supressFootprintRevisionNamingScheme = true;
                        SetFootprintRevisionNamingScheme(value);
                    }
                    finally
                    {
                        supressFootprintRevisionNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shares the footprint identifier with FootprintRevisionNamingScheme.
        /// </summary>
        public LifeCycleDefinition FootprintLifeCycleDefinition
        {
            get => GetFootprintLifeCycleDefinition();
            set
            {
                if (!supressFootprintLifeCycleDefinition)
                {
                    try
                    {
                        supressFootprintLifeCycleDefinition = true;
                        SetFootprintLifeCycleDefinition(value);
                    }
                    finally
                    {
                        supressFootprintLifeCycleDefinition = false;
                    }
                }
            }
        }

        /// <summary>
        /// Boolean setting with the shared false/true choices.
        /// </summary>
        public bool SimulationIncluded
        {
            get => GetSimulationIncluded();
            set
            {
                if (!supressSimulationIncluded)
                {
                    try
                    {
                        supressSimulationIncluded = true;
                        SetSimulationIncluded(value);
                    }
                    finally
                    {
                        supressSimulationIncluded = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the simulation folder picker when it returns a naming scheme.
        /// </summary>
        public ValueSettingsString SimulationNamingScheme
        {
            get => GetSimulationNamingScheme();
            set
            {
                if (!supressSimulationNamingScheme)
                {
                    try
                    {
                        supressSimulationNamingScheme = true;
                        SetSimulationNamingScheme(value);
                    }
                    finally
                    {
                        supressSimulationNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Written by the simulation folder picker.
        /// </summary>
        public ValueSettingsString SimulationFolderPath
        {
            get => GetSimulationFolderPath();
            set
            {
                if (!supressSimulationFolderPath)
                {
                    try
                    {
                        supressSimulationFolderPath = true;
                        SetSimulationFolderPath(value);
                    }
                    finally
                    {
                        supressSimulationFolderPath = false;
                    }
                }
            }
        }

        /// <summary>
        /// Choices are listed through the simulation identifier string.
        /// </summary>
        public RevisionNamingScheme SimulationRevisionNamingScheme
        {
            get => GetSimulationRevisionNamingScheme();
            set
            {
                if (!supressSimulationRevisionNamingScheme)
                {
                    try
                    {
                        supressSimulationRevisionNamingScheme = true;
                        SetSimulationRevisionNamingScheme(value);
                    }
                    finally
                    {
                        supressSimulationRevisionNamingScheme = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shares the simulation identifier with SimulationRevisionNamingScheme.
        /// </summary>
        public LifeCycleDefinition SimulationLifeCycleDefinition
        {
            get => GetSimulationLifeCycleDefinition();
            set
            {
                if (!supressSimulationLifeCycleDefinition)
                {
                    try
                    {
                        supressSimulationLifeCycleDefinition = true;
                        SetSimulationLifeCycleDefinition(value);
                    }
                    finally
                    {
                        supressSimulationLifeCycleDefinition = false;
                    }
                }
            }
        }

        /// <summary>
        /// Boolean setting with the shared false/true choices. Unlike the other three flags, it has
        /// no folder, naming or revision settings beside it here.
        /// </summary>
        public bool IncludeDatasheets
        {
            get => GetIncludeDatasheets();
            set
            {
                if (!supressIncludeDatasheets)
                {
                    try
                    {
                        supressIncludeDatasheets = true;
                        SetIncludeDatasheets(value);
                    }
                    finally
                    {
                        supressIncludeDatasheets = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is stored. Otherwise the base reads the value by this
        /// property's own name, so the data object member must keep the same name.
        /// </summary>
        private ValueSettingsString GetComponentType()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(ComponentType));
        }

        /// <summary>
        /// Writes to the data objects first and then notifies, so listeners read the value just
        /// stored.
        /// </summary>
        private void SetComponentType(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentType), newValue);
            OnPropertyChanged(nameof(ComponentType));
        }

        /// <summary>
        /// Returns null with no data objects. The cast requires the stored value to be a
        /// ValueSettingsComponentTemplate or null.
        /// </summary>
        private ValueSettingsComponentTemplate GetComponentTemplate()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsComponentTemplate)GetDataObjectPropertyValue(nameof(ComponentTemplate));
        }

        /// <summary>
        /// Called only from the guarded ComponentTemplate setter, so it runs once per outer set.
        /// </summary>
        private void SetComponentTemplate(ValueSettingsComponentTemplate newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentTemplate), newValue);
            OnPropertyChanged(nameof(ComponentTemplate));
        }

        /// <summary>
        /// Looked up by name, like every getter here.
        /// </summary>
        private ValueSettingsString GetComponentNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(ComponentNamingScheme));
        }

        /// <summary>
        /// Reached from the folder picker, through the property setter, only when a naming scheme
        /// is returned.
        /// </summary>
        private void SetComponentNamingScheme(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentNamingScheme), newValue);
            OnPropertyChanged(nameof(ComponentNamingScheme));
        }

        private ValueSettingsString GetComponentFolderPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(ComponentFolderPath));
        }

        private void SetComponentFolderPath(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentFolderPath), newValue);
            OnPropertyChanged(nameof(ComponentFolderPath));
        }

        /// <summary>
        /// The value is cast to RevisionNamingScheme, the same type that GetPropertyPossibleValues
        /// lists for this name.
        /// </summary>
        private RevisionNamingScheme GetComponentRevisionNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (RevisionNamingScheme)GetDataObjectPropertyValue(nameof(ComponentRevisionNamingScheme));
        }

        private void SetComponentRevisionNamingScheme(RevisionNamingScheme newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentRevisionNamingScheme), newValue);
            OnPropertyChanged(nameof(ComponentRevisionNamingScheme));
        }

        /// <summary>
        /// The value is cast to LifeCycleDefinition, matching the list returned for this name.
        /// </summary>
        private LifeCycleDefinition GetComponentLifeCycleDefinition()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (LifeCycleDefinition)GetDataObjectPropertyValue(nameof(ComponentLifeCycleDefinition));
        }

        private void SetComponentLifeCycleDefinition(LifeCycleDefinition newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentLifeCycleDefinition), newValue);
            OnPropertyChanged(nameof(ComponentLifeCycleDefinition));
        }

        /// <summary>
        /// Returns null with no data objects. Otherwise the value is read by name.
        /// </summary>
        private ValueSettingsString GetComponentUniqueField()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(ComponentUniqueField));
        }

        private void SetComponentUniqueField(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentUniqueField), newValue);
            OnPropertyChanged(nameof(ComponentUniqueField));
        }

        /// <summary>
        /// Read by name. The picker for the template folder supplies new values.
        /// </summary>
        private ValueSettingsString GetComponentTemplateNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(ComponentTemplateNamingScheme));
        }

        private void SetComponentTemplateNamingScheme(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentTemplateNamingScheme), newValue);
            OnPropertyChanged(nameof(ComponentTemplateNamingScheme));
        }

        private ValueSettingsString GetComponentTemplateFolderPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(ComponentTemplateFolderPath));
        }

        private void SetComponentTemplateFolderPath(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentTemplateFolderPath), newValue);
            OnPropertyChanged(nameof(ComponentTemplateFolderPath));
        }

        /// <summary>
        /// Cast to RevisionNamingScheme, as for the other kinds.
        /// </summary>
        private RevisionNamingScheme GetComponentTemplateRevisionNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (RevisionNamingScheme)GetDataObjectPropertyValue(nameof(ComponentTemplateRevisionNamingScheme));
        }

        private void SetComponentTemplateRevisionNamingScheme(RevisionNamingScheme newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentTemplateRevisionNamingScheme), newValue);
            OnPropertyChanged(nameof(ComponentTemplateRevisionNamingScheme));
        }

        private LifeCycleDefinition GetComponentTemplateLifeCycleDefinition()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (LifeCycleDefinition)GetDataObjectPropertyValue(nameof(ComponentTemplateLifeCycleDefinition));
        }

        private void SetComponentTemplateLifeCycleDefinition(LifeCycleDefinition newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentTemplateLifeCycleDefinition), newValue);
            OnPropertyChanged(nameof(ComponentTemplateLifeCycleDefinition));
        }

        /// <summary>
        /// Returns false rather than null with no data objects, because the type is bool. The
        /// unboxing cast requires the stored value to be a bool.
        /// </summary>
        private bool GetSymbolIncluded()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(SymbolIncluded));
        }

        /// <summary>
        /// The bool is boxed on its way to the base setter and is read back by GetSymbolIncluded.
        /// </summary>
        private void SetSymbolIncluded(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(SymbolIncluded), newValue);
            OnPropertyChanged(nameof(SymbolIncluded));
        }

        /// <summary>
        /// Read by name, with null for no data objects.
        /// </summary>
        private ValueSettingsString GetSymbolNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(SymbolNamingScheme));
        }

        private void SetSymbolNamingScheme(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(SymbolNamingScheme), newValue);
            OnPropertyChanged(nameof(SymbolNamingScheme));
        }

        private ValueSettingsString GetSymbolFolderPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(SymbolFolderPath));
        }

        private void SetSymbolFolderPath(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(SymbolFolderPath), newValue);
            OnPropertyChanged(nameof(SymbolFolderPath));
        }

        /// <summary>
        /// Cast to RevisionNamingScheme, matching the symbol case in GetPropertyPossibleValues.
        /// </summary>
        private RevisionNamingScheme GetSymbolRevisionNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (RevisionNamingScheme)GetDataObjectPropertyValue(nameof(SymbolRevisionNamingScheme));
        }

        private void SetSymbolRevisionNamingScheme(RevisionNamingScheme newValue)
        {
            SetDataObjectPropertyValue(nameof(SymbolRevisionNamingScheme), newValue);
            OnPropertyChanged(nameof(SymbolRevisionNamingScheme));
        }

        private LifeCycleDefinition GetSymbolLifeCycleDefinition()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (LifeCycleDefinition)GetDataObjectPropertyValue(nameof(SymbolLifeCycleDefinition));
        }

        private void SetSymbolLifeCycleDefinition(LifeCycleDefinition newValue)
        {
            SetDataObjectPropertyValue(nameof(SymbolLifeCycleDefinition), newValue);
            OnPropertyChanged(nameof(SymbolLifeCycleDefinition));
        }

        /// <summary>
        /// Like GetSymbolIncluded, this falls back to false and needs a stored bool.
        /// </summary>
        private bool GetFootprintIncluded()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(FootprintIncluded));
        }

        private void SetFootprintIncluded(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(FootprintIncluded), newValue);
            OnPropertyChanged(nameof(FootprintIncluded));
        }

        /// <summary>
        /// Read by name. The footprint folder picker supplies new values.
        /// </summary>
        private ValueSettingsString GetFootprintNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(FootprintNamingScheme));
        }

        private void SetFootprintNamingScheme(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(FootprintNamingScheme), newValue);
            OnPropertyChanged(nameof(FootprintNamingScheme));
        }

        private ValueSettingsString GetFootprintFolderPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(FootprintFolderPath));
        }

        private void SetFootprintFolderPath(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(FootprintFolderPath), newValue);
            OnPropertyChanged(nameof(FootprintFolderPath));
        }

        /// <summary>
        /// Cast to RevisionNamingScheme for the footprint kind.
        /// </summary>
        private RevisionNamingScheme GetFootprintRevisionNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (RevisionNamingScheme)GetDataObjectPropertyValue(nameof(FootprintRevisionNamingScheme));
        }

        private void SetFootprintRevisionNamingScheme(RevisionNamingScheme newValue)
        {
            SetDataObjectPropertyValue(nameof(FootprintRevisionNamingScheme), newValue);
            OnPropertyChanged(nameof(FootprintRevisionNamingScheme));
        }

        private LifeCycleDefinition GetFootprintLifeCycleDefinition()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (LifeCycleDefinition)GetDataObjectPropertyValue(nameof(FootprintLifeCycleDefinition));
        }

        private void SetFootprintLifeCycleDefinition(LifeCycleDefinition newValue)
        {
            SetDataObjectPropertyValue(nameof(FootprintLifeCycleDefinition), newValue);
            OnPropertyChanged(nameof(FootprintLifeCycleDefinition));
        }

        /// <summary>
        /// Falls back to false when no data objects are stored.
        /// </summary>
        private bool GetSimulationIncluded()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(SimulationIncluded));
        }

        private void SetSimulationIncluded(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(SimulationIncluded), newValue);
            OnPropertyChanged(nameof(SimulationIncluded));
        }

        /// <summary>
        /// Read by name. The simulation folder picker supplies new values.
        /// </summary>
        private ValueSettingsString GetSimulationNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(SimulationNamingScheme));
        }

        private void SetSimulationNamingScheme(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(SimulationNamingScheme), newValue);
            OnPropertyChanged(nameof(SimulationNamingScheme));
        }

        private ValueSettingsString GetSimulationFolderPath()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (ValueSettingsString)GetDataObjectPropertyValue(nameof(SimulationFolderPath));
        }

        private void SetSimulationFolderPath(ValueSettingsString newValue)
        {
            SetDataObjectPropertyValue(nameof(SimulationFolderPath), newValue);
            OnPropertyChanged(nameof(SimulationFolderPath));
        }

        /// <summary>
        /// Cast to RevisionNamingScheme for the simulation kind.
        /// </summary>
        private RevisionNamingScheme GetSimulationRevisionNamingScheme()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (RevisionNamingScheme)GetDataObjectPropertyValue(nameof(SimulationRevisionNamingScheme));
        }

        private void SetSimulationRevisionNamingScheme(RevisionNamingScheme newValue)
        {
            SetDataObjectPropertyValue(nameof(SimulationRevisionNamingScheme), newValue);
            OnPropertyChanged(nameof(SimulationRevisionNamingScheme));
        }

        private LifeCycleDefinition GetSimulationLifeCycleDefinition()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (LifeCycleDefinition)GetDataObjectPropertyValue(nameof(SimulationLifeCycleDefinition));
        }

        private void SetSimulationLifeCycleDefinition(LifeCycleDefinition newValue)
        {
            SetDataObjectPropertyValue(nameof(SimulationLifeCycleDefinition), newValue);
            OnPropertyChanged(nameof(SimulationLifeCycleDefinition));
        }

        /// <summary>
        /// The last boolean getter. It falls back to false and unboxes the stored value.
        /// </summary>
        private bool GetIncludeDatasheets()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(IncludeDatasheets));
        }

        /// <summary>
        /// Writes the flag and then notifies IncludeDatasheets.
        /// </summary>
        private void SetIncludeDatasheets(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IncludeDatasheets), newValue);
            OnPropertyChanged(nameof(IncludeDatasheets));
        }

        /// <summary>
        /// There is one re-entry flag per settable property. Each is true only while its own
        /// setter's write is in progress, and it is reset in a finally block.
        /// </summary>
        private bool supressComponentType;
        private bool supressComponentTemplate;
        private bool supressComponentNamingScheme;
        private bool supressComponentFolderPath;
        private bool supressComponentRevisionNamingScheme;
        private bool supressComponentLifeCycleDefinition;
        private bool supressComponentUniqueField;
        private bool supressComponentTemplateNamingScheme;
        private bool supressComponentTemplateFolderPath;
        private bool supressComponentTemplateRevisionNamingScheme;
        private bool supressComponentTemplateLifeCycleDefinition;
        /// <summary>
        /// The inclusion flags use the same guard pattern as the object-valued settings.
        /// </summary>
        private bool supressSymbolIncluded;
        private bool supressSymbolNamingScheme;
        private bool supressSymbolFolderPath;
        private bool supressSymbolRevisionNamingScheme;
        private bool supressSymbolLifeCycleDefinition;
        private bool supressFootprintIncluded;
        private bool supressFootprintNamingScheme;
        private bool supressFootprintFolderPath;
        private bool supressFootprintRevisionNamingScheme;
        private bool supressFootprintLifeCycleDefinition;
        private bool supressSimulationIncluded;
        private bool supressSimulationNamingScheme;
        private bool supressSimulationFolderPath;
        private bool supressSimulationRevisionNamingScheme;
        private bool supressSimulationLifeCycleDefinition;
        /// <summary>
        /// The last guard, for IncludeDatasheets. All the flags start false, so the first set
        /// always goes through.
        /// </summary>
        private bool supressIncludeDatasheets;
    }
}
