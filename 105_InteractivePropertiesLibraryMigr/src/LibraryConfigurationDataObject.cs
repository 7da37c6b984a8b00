/*
 * Exposes a library migration configuration to the properties panel by delegating each editable
 * setting to the wrapped ILibraryConfiguration and raising a property-changed notification after
 * each write. The settings come in groups for the component, its template, and the symbol,
 * footprint and simulation models. Each group has a naming scheme, folder path, revision naming
 * scheme and life cycle definition, and there are inclusion flags and a datasheet flag. Three
 * collection properties rebuild their wrapper lists from the configuration's current lists on
 * every read and reuse one collection instance per object. Either constructor must run OnCreating
 * before the collection getters are used, since they dereference the fields it fills.
 */
using System.Linq;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using InteractiveProperties.LibraryMigrator.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace InteractiveProperties.LibraryMigrator.DataModel
{
    /// <summary>
    /// Data object for a library configuration entity; the factory creates it for entities whose
    /// ObjectId is Library.
    /// </summary>
    public class LibraryConfigurationDataObject : LmBaseDataObject
    {
        /// <summary>
        /// Narrows the base parent with an as-cast, so it is null when the base parent is not an
        /// ILibraryConfiguration, and each delegating member below would then throw
        /// NullReferenceException on access.
        /// </summary>
        protected ILibraryConfiguration ParentObject => base.ParentObject as ILibraryConfiguration;
        /// <summary>
        /// Public alias of the same typed parent; GetMigrationChecks uses it to reach the migration
        /// directory service.
        /// </summary>
        public ILibraryConfiguration Library => ParentObject;

        /// <summary>
        /// Backing collection created once in OnCreating and refilled in place by
        /// GetParameterMappings, so bound views keep seeing the same instance.
        /// </summary>
        private ParameterMappingWrapperCollection parameterMappings;
        /// <summary>
        /// Each read clears and rebuilds the wrappers from the parent's ParameterMappingList. Reads
        /// therefore reflect the current list, but every read allocates new wrappers.
        /// </summary>
        public ParameterMappingWrapperCollection ParameterMappings => GetParameterMappings();

        private PartChoiceMappingWrapperCollection partChoiceMappings;
        public PartChoiceMappingWrapperCollection PartChoiceMappings => GetPartChoiceMappings();

        private MigrationCheckWrapperCollection migrationChecks;
        public MigrationCheckWrapperCollection MigrationChecks => GetMigrationChecks();

        /// <summary>
        /// Reports the Library entity id, the same id the factory switches on to create this
        /// object.
        /// </summary>
        public override int ObjectId => (int)LibraryMigratorEntityId.Library;

        /// <summary>
        /// Read-only: the name comes from the parent, and there is no setter or change notification
        /// for it.
        /// </summary>
        public string Name => ParentObject.Name;

        /// <summary>
        /// Like each settable property below, the setter writes straight to the parent and then
        /// raises the change notification. It does not compare old and new values, so assigning the
        /// current value still notifies.
        /// </summary>
        public ValueSettingsString ComponentType
        {
            get
            {
                return ParentObject.ComponentType;
            }
            set
            {
                ParentObject.ComponentType = value;
                OnPropertyChanged(nameof(ComponentType));
            }
        }

        public ValueSettingsComponentTemplate ComponentTemplate
        {
            get
            {
                return ParentObject.ComponentTemplate;
            }
            set
            {
                ParentObject.ComponentTemplate = value;
                OnPropertyChanged(nameof(ComponentTemplate));
            }
        }


        public ValueSettingsString ComponentNamingScheme
        {
            get
            {
                return ParentObject.ComponentNamingScheme;
            }
            set
            {
                ParentObject.ComponentNamingScheme = value;
                OnPropertyChanged(nameof(ComponentNamingScheme));
            }
        }

        public ValueSettingsString ComponentFolderPath
        {
            get
            {
                return ParentObject.ComponentFolderPath;
            }
            set
            {
                ParentObject.ComponentFolderPath = value;
                OnPropertyChanged(nameof(ComponentFolderPath));
            }
        }

        public RevisionNamingScheme ComponentRevisionNamingScheme
        {
            get
            {
                return ParentObject.ComponentRevisionNamingScheme;
            }
            set
            {
                ParentObject.ComponentRevisionNamingScheme = value;
                OnPropertyChanged(nameof(ComponentRevisionNamingScheme));
            }
        }

        public LifeCycleDefinition ComponentLifeCycleDefinition
        {
            get
            {
                return ParentObject.ComponentLifeCycleDefinition;
            }
            set
            {
                ParentObject.ComponentLifeCycleDefinition = value;
                OnPropertyChanged(nameof(ComponentLifeCycleDefinition));
            }
        }

        public ValueSettingsString ComponentUniqueField
        {
            get
            {
                return ParentObject.ComponentUniqueField;
            }
            set
            {
                ParentObject.ComponentUniqueField = value;
                OnPropertyChanged(nameof(ComponentUniqueField));
            }
        }

        /// <summary>
        /// The template group repeats the component group's four settings: naming scheme, folder
        /// path, revision naming scheme and life cycle definition.
        /// </summary>
        public ValueSettingsString ComponentTemplateNamingScheme
        {
            get
            {
                return ParentObject.ComponentTemplateNamingScheme;
            }
            set
            {
                ParentObject.ComponentTemplateNamingScheme = value;
                OnPropertyChanged(nameof(ComponentTemplateNamingScheme));
            }
        }

        public ValueSettingsString ComponentTemplateFolderPath
        {
            get
            {
                return ParentObject.ComponentTemplateFolderPath;
            }
            set
            {
                ParentObject.ComponentTemplateFolderPath = value;
                OnPropertyChanged(nameof(ComponentTemplateFolderPath));
            }
        }

        public RevisionNamingScheme ComponentTemplateRevisionNamingScheme
        {
            get
            {
                return ParentObject.ComponentTemplateRevisionNamingScheme;
            }
            set
            {
                ParentObject.ComponentTemplateRevisionNamingScheme = value;
                OnPropertyChanged(nameof(ComponentTemplateRevisionNamingScheme));
            }
        }

        public LifeCycleDefinition ComponentTemplateLifeCycleDefinition
        {
            get
            {
                return ParentObject.ComponentTemplateLifeCycleDefinition;
            }
            set
            {
                ParentObject.ComponentTemplateLifeCycleDefinition = value;
                OnPropertyChanged(nameof(ComponentTemplateLifeCycleDefinition));
            }
        }

        /// <summary>
        /// The symbol, footprint and simulation groups each start with an inclusion flag followed
        /// by the same four settings as the component group. This class only stores the flag and
        /// does not use it to gate those settings.
        /// </summary>
        public bool SymbolIncluded
        {
            get
            {
                return ParentObject.SymbolIncluded;
            }
            set
            {
                ParentObject.SymbolIncluded = value;
                OnPropertyChanged(nameof(SymbolIncluded));
            }
        }
        public ValueSettingsString SymbolNamingScheme
        {
            get
            {
                return ParentObject.SymbolNamingScheme;
            }
            set
            {
                ParentObject.SymbolNamingScheme = value;
                OnPropertyChanged(nameof(SymbolNamingScheme));
            }
        }

        public ValueSettingsString SymbolFolderPath
        {
            get
            {
                return ParentObject.SymbolFolderPath;
            }
            set
            {
                ParentObject.SymbolFolderPath = value;
                OnPropertyChanged(nameof(SymbolFolderPath));
            }
        }

        public RevisionNamingScheme SymbolRevisionNamingScheme
        {
            get
            {
                return ParentObject.SymbolRevisionNamingScheme;
            }
            set
            {
                ParentObject.SymbolRevisionNamingScheme = value;
                OnPropertyChanged(nameof(SymbolRevisionNamingScheme));
            }
        }

        public LifeCycleDefinition SymbolLifeCycleDefinition
        {
            get
            {
                return ParentObject.SymbolLifeCycleDefinition;
            }
            set
            {
                ParentObject.SymbolLifeCycleDefinition = value;
                OnPropertyChanged(nameof(SymbolLifeCycleDefinition));
            }
        }

        public bool FootprintIncluded
        {
            get
            {
                return ParentObject.FootprintIncluded;
            }
            set
            {
                ParentObject.FootprintIncluded = value;
                OnPropertyChanged(nameof(FootprintIncluded));
            }
        }
        public ValueSettingsString FootprintNamingScheme
        {
            get
            {
                return ParentObject.FootprintNamingScheme;
            }
            set
            {
                ParentObject.FootprintNamingScheme = value;
                OnPropertyChanged(nameof(FootprintNamingScheme));
            }
        }

        public ValueSettingsString FootprintFolderPath
        {
            get
            {
                return ParentObject.FootprintFolderPath;
            }
            set
            {
                ParentObject.FootprintFolderPath = value;
                OnPropertyChanged(nameof(FootprintFolderPath));
            }
        }

        public RevisionNamingScheme FootprintRevisionNamingScheme
        {
            get
            {
                return ParentObject.FootprintRevisionNamingScheme;
            }
            set
            {
                ParentObject.FootprintRevisionNamingScheme = value;
                OnPropertyChanged(nameof(FootprintRevisionNamingScheme));
            }
        }

        public LifeCycleDefinition FootprintLifeCycleDefinition
        {
            get
            {
                return ParentObject.FootprintLifeCycleDefinition;
            }
            set
            {
                ParentObject.FootprintLifeCycleDefinition = value;
                OnPropertyChanged(nameof(FootprintLifeCycleDefinition));
            }
        }

        public bool SimulationIncluded
        {
            get
            {
                return ParentObject.SimulationIncluded;
            }
            set
            {
                ParentObject.SimulationIncluded = value;
                OnPropertyChanged(nameof(SimulationIncluded));
            }
        }
        public ValueSettingsString SimulationNamingScheme
        {
            get
            {
                return ParentObject.SimulationNamingScheme;
            }
            set
            {
                ParentObject.SimulationNamingScheme = value;
                OnPropertyChanged(nameof(SimulationNamingScheme));
            }
        }

        public ValueSettingsString SimulationFolderPath
        {
            get
            {
                return ParentObject.SimulationFolderPath;
            }
            set
            {
                ParentObject.SimulationFolderPath = value;
                OnPropertyChanged(nameof(SimulationFolderPath));
            }
        }

        public RevisionNamingScheme SimulationRevisionNamingScheme
        {
            get
            {
                return ParentObject.SimulationRevisionNamingScheme;
            }
            set
            {
                ParentObject.SimulationRevisionNamingScheme = value;
                OnPropertyChanged(nameof(SimulationRevisionNamingScheme));
            }
        }

        public LifeCycleDefinition SimulationLifeCycleDefinition
        {
            get
            {
                return ParentObject.SimulationLifeCycleDefinition;
            }
            set
            {
                ParentObject.SimulationLifeCycleDefinition = value;
                OnPropertyChanged(nameof(SimulationLifeCycleDefinition));
            }
        }

        /// <summary>
        /// The datasheet flag has no companion settings in this class.
        /// </summary>
        public bool IncludeDatasheets
        {
            get
            {
                return ParentObject.IncludeDatasheets;
            }
            set
            {
                ParentObject.IncludeDatasheets = value;
                OnPropertyChanged(nameof(IncludeDatasheets));
            }
        }

        /// <summary>
        /// Rebuilds the parameter mapping wrappers. Each wrapper receives the mapping, the whole
        /// parent list it belongs to, and the parent as notification handler when the parent
        /// implements INotificationSettingsChanged; otherwise the handler is null.
        /// </summary>
        private ParameterMappingWrapperCollection GetParameterMappings()
        {
            // Clear and AddRange run inside the block returned by
            // DeclareSuppressChangeEventsBlock, which is disposed when the using ends, so the
            // empty state between the two calls is not announced through change events.
            using (parameterMappings.DeclareSuppressChangeEventsBlock())
            {
                var notificationHandler = ParentObject as INotificationSettingsChanged;
                parameterMappings.Clear();
                parameterMappings.AddRange(ParentObject.ParameterMappingList.Select((pm) => new ParameterMappingWrapper(pm, ParentObject.ParameterMappingList, notificationHandler)));
            }

            return parameterMappings;
        }

        /// <summary>
        /// Same rebuild pattern as GetParameterMappings, applied to the parent's
        /// PartChoiceMappingList and part choice mapping wrappers.
        /// </summary>
        private PartChoiceMappingWrapperCollection GetPartChoiceMappings()
        {
            using (partChoiceMappings.DeclareSuppressChangeEventsBlock())
            {
                var notificationHandler = ParentObject as INotificationSettingsChanged;
                partChoiceMappings.Clear();
                partChoiceMappings.AddRange(ParentObject.PartChoiceMappingList.Select((pm) => new PartChoiceMappingWrapper(pm, ParentObject.PartChoiceMappingList, notificationHandler)));
            }

            return partChoiceMappings;
        }

        /// <summary>
        /// Rebuilds the migration check wrappers from the parent's ViolationConfigList and drops
        /// checks that the current feature allowance does not cover. Unlike the mapping wrappers,
        /// these wrappers get no reference to the source list.
        /// </summary>
        private MigrationCheckWrapperCollection GetMigrationChecks()
        {
            // The allowance is fetched once per read, before the rebuild, and the same value is
            // applied to every entry of the list.
            var featureAllowance = Library.MigrationDirectoryService.GetFeatureAllowance();
            using (migrationChecks.DeclareSuppressChangeEventsBlock())
            {
                var notificationHandler = ParentObject as INotificationSettingsChanged;
                migrationChecks.Clear();
                migrationChecks.AddRange(ParentObject.ViolationConfigList
                                                     .Where((vs) =>
                                                     {
                                                         // Only the duplicated component template check
                                                         // depends on the allowance: it is kept exactly when
                                                         // ComponentTemplates is true, and every other
                                                         // settings type passes. Example: a list of four
                                                         // settings that includes one such check yields four
                                                         // wrappers when ComponentTemplates is true and three
                                                         // when it is false.
                                                         if(vs is global::LibraryMigrator.Contracts.Violations.ViolationSettingsComponentTemplateIsDuplicated)
                                                         {
                                                             return featureAllowance.ComponentTemplates;
                                                         }

                                                         return true;
                                                     })
                                                     .Select((pm) => new MigrationCheckWrapper(pm, notificationHandler)));
            }

            return migrationChecks;
        }

        /// <summary>
        /// Both constructors call OnCreating, so the three collection fields are set before any
        /// collection getter can run.
        /// </summary>
        public LibraryConfigurationDataObject()
        {
            OnCreating();
        }

        public LibraryConfigurationDataObject(ILibraryConfiguration parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        /// <summary>
        /// Creates each collection with this object as its single data object. The getters refill
        /// these instances rather than replacing them.
        /// </summary>
        private void OnCreating()
        {
            parameterMappings = new ParameterMappingWrapperCollection(new[] { this });
            partChoiceMappings = new PartChoiceMappingWrapperCollection(new[] { this });
            migrationChecks = new MigrationCheckWrapperCollection(new[] { this });
        }
    }
}
