/*
 * Adapts one data-source table mapping for the interactive properties editor. Scalar settings are
 * read from the DataSourceTableMapper and written back through its Set methods, and each write
 * raises a change notification named after the property. The two mapping collections are created
 * once in the constructor, with this object as their only data object. Each read of
 * ParameterMappings or PartChoiceMappings clears and refills that same instance with fresh
 * wrappers built from the mapper's current lists. Those wrappers share the mapper, so edits made
 * through them act on the mapper and appear on the next read.
 */
using InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers;
using System.Linq;
using JetBrains.Annotations;
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using ComponentSync.Core.Configuration;
using ComponentSync.Server;
using ComponentSync.Server.Mapping;
using LibraryMigrator.Engine;

namespace InteractiveProperties.Providers.ComponentSync.DataModel
{
    public class DataSourceTableDataObject : BaseDataObject
    {
        /// <summary>
        /// Kept for the object's lifetime so bindings see one stable collection instance; its
        /// contents are replaced on every read of ParameterMappings.
        /// </summary>
        private readonly ParameterMappingWrapperCollection parameterMappings;
        private readonly PartChoiceMappingWrapperCollection partChoiceMappings;

        public DataSourceTableDataObject([NotNull] ServiceLocator serviceLocator, [NotNull] DataSourceTable dataSourceTable, 
            [NotNull] DataSourceTableMapper tableMapper, bool isKeepLifecycleStateSupported, bool isPartChoiceMappingsSupported)
        {
            this.ServiceLocator = serviceLocator;
            this.DataSourceTable = dataSourceTable;
            this.TableMapper = tableMapper;
            this.IsKeepLifecycleStateSupported = isKeepLifecycleStateSupported;
            this.IsPartChoiceMappingsSupported = isPartChoiceMappingsSupported;
            // Passing this object as the sole data object ties each collection to this table; the
            // wrappers themselves are added later by the property getters.
            parameterMappings = new ParameterMappingWrapperCollection(new[] { this });
            partChoiceMappings = new PartChoiceMappingWrapperCollection(new[] { this });
        }

        public DataSourceTableMapper TableMapper { get; }
        public ServiceLocator ServiceLocator { get; }
        public DataSourceTable DataSourceTable { get; }

        public ParameterMappingWrapperCollection ParameterMappings
        {
            get
            {
                // Clear and refill run inside the block the collection hands out, and the using
                // statement ends that block even if a wrapper constructor throws.
                using (this.parameterMappings.DeclareSuppressChangeEventsBlock())
                {
                    parameterMappings.Clear();

                    // With no mapper, the cleared collection is returned empty.
                    var tableMapper = this.TableMapper;
                    if (tableMapper != null)
                    {
                        // One new ParameterMappingWrapper per mapping, in the mapper's current
                        // order, so a wrapper taken from an earlier read is no longer in the
                        // collection.
                        parameterMappings.AddRange(from p in tableMapper.ParameterMappings
                                                   select new ParameterMappingWrapper(p, TableMapper));
                    }
                }

                return parameterMappings;
            }
        }

        public bool IsPartChoiceMappingsSupported { get; }

        public PartChoiceMappingWrapperCollection PartChoiceMappings
        {
            get
            {
                // Same rebuild pattern as ParameterMappings, using the mapper's part choice list.
                using (this.partChoiceMappings.DeclareSuppressChangeEventsBlock())
                {
                    partChoiceMappings.Clear();

                    var tableMapper = this.TableMapper;
                    if (tableMapper != null)
                    {
                        partChoiceMappings.AddRange(from p in tableMapper.PartChoiceMappings
                                                   select new PartChoiceMappingWrapper(p, TableMapper));
                    }
                }

                return this.partChoiceMappings;
            }
        }

        /// <summary>
        /// Each settable property below reads the mapper's value directly and writes through the
        /// matching Set method, raising the notification even when the new value equals the old
        /// one.
        /// </summary>
        public string ComponentType
        {
            get { return this.TableMapper.ComponentType; }
            set
            {
                this.TableMapper.SetComponentType(value);
                OnPropertyChanged(nameof(ComponentType));
            }
        }

        public ComponentTemplateInfo ComponentTemplate
        {
            get { return this.TableMapper.ComponentTemplateInfo; }
            set
            {
                this.TableMapper.SetComponentTemplate(value);
                OnPropertyChanged(nameof(ComponentTemplate));
            }
        }

        public string KeyParameter
        {
            get { return this.TableMapper.KeyParameter; }
            set
            {
                this.TableMapper.SetKeyParameter(value);
                OnPropertyChanged(nameof(KeyParameter));
            }
        }

        public string FolderPath
        {
            get { return this.TableMapper.FolderPath; }
            set
            {
                this.TableMapper.SetFolderPath(value);
                OnPropertyChanged(nameof(FolderPath));
            }
        }

        public LibraryMigrator.Contracts.LifeCycleDefinition LifeCycleDefinition
        {
            get { return this.TableMapper.LifeCycleDefinition; }
            set
            {
                this.TableMapper.SetLifeCycleDefinition(value);
                OnPropertyChanged(nameof(LifeCycleDefinition));
            }
        }

        public LibraryMigrator.Contracts.RevisionNamingScheme RevisionNamingScheme
        {
            get { return this.TableMapper.RevisionNamingScheme; }
            set
            {
                this.TableMapper.SetRevisionNamingScheme(value);
                OnPropertyChanged(nameof(RevisionNamingScheme));
            }
        }

        public bool IsKeepLifecycleStateSupported { get; }
        /// <summary>
        /// Writes go to the mapper whatever IsKeepLifecycleStateSupported holds; that flag is only
        /// stored here for callers to read.
        /// </summary>
        public bool KeepLifecycleState
        {
            get { return this.TableMapper.KeepLifecycleState; }
            set
            {
                this.TableMapper.SetKeepLifecycleState(value);
                OnPropertyChanged(nameof(KeepLifecycleState));
            }
        }

        /// <summary>
        /// Returns the enum value cast from -1, the same value the other data objects in these
        /// files return.
        /// </summary>
        public override DataObjectDomain GetDomain()
        {
            return (DataObjectDomain)(-1);
        }
    }
}
