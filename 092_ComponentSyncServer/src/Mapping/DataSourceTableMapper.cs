using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ComponentSync.Core.Configuration;
using LibraryMigrator.Contracts;

namespace ComponentSync.Server.Mapping
{
    /// <summary>
    /// Edits how the rows of one component table become components: the table's settings and its parameter and
    /// part-choice mappings. Parameter mappings and settings are written through to the table.
    /// </summary>
    public class DataSourceTableMapper
    {
        public const string IdParameter = "ID";
        public const string AutoColumn = "<Auto>";

        public DataSourceTableMapper(ComponentDataSourceTable table, IEnumerable<string> columnNames)
        {
            Table = table;
            ColumnNames = columnNames.ToArray();
            ParameterMappings = table.ParameterMappings.Select(CreateParameterMapping).ToList();
        }

        public ComponentDataSourceTable Table { get; }

        public string[] ColumnNames { get; }

        public List<ComponentParameterMapping> ParameterMappings { get; }

        public List<ComponentPartChoiceMapping> PartChoiceMappings { get; } = new List<ComponentPartChoiceMapping>();

        public string ComponentType => Table.ComponentType;

        public void SetComponentType(string componentType) => Table.ComponentType = componentType;

        /// <summary>
        /// The table keeps the GUID of the template's revision.
        /// </summary>
        public ComponentTemplateInfo ComponentTemplateInfo =>
            string.IsNullOrEmpty(Table.ComponentTemplate) ? null : new ComponentTemplateInfo(Table.ComponentTemplate);

        public void SetComponentTemplate(ComponentTemplateInfo componentTemplateInfo) => Table.ComponentTemplate = componentTemplateInfo?.RevisionGuid;

        public string KeyParameter => Table.KeyParameter;

        public void SetKeyParameter(string keyParameter) => Table.KeyParameter = keyParameter;

        public string FolderPath => Table.FolderPath;

        public void SetFolderPath(string folderPath) => Table.FolderPath = folderPath;

        public LifeCycleDefinition LifeCycleDefinition { get; private set; }

        public void SetLifeCycleDefinition(LifeCycleDefinition lifeCycleDefinition) => LifeCycleDefinition = lifeCycleDefinition;

        public RevisionNamingScheme RevisionNamingScheme { get; private set; }

        public void SetRevisionNamingScheme(RevisionNamingScheme revisionNamingScheme) => RevisionNamingScheme = revisionNamingScheme;

        public bool KeepLifecycleState => Table.KeepLifecycleState;

        public void SetKeepLifecycleState(bool keepLifecycleState) => Table.KeepLifecycleState = keepLifecycleState;

        /// <summary>
        /// The new parameter has no column yet, so it is left out until one is chosen.
        /// </summary>
        public void AddUserComponentParameterMapping(string parameterName) =>
            ParameterMappings.Add(new ComponentParameterMapping(Table.ParameterMappings.Add(parameterName, string.Empty, "Text", false), ParameterSource.USER, false));

        public void RemoveComponentParameterMapping(string parameterName)
        {
            foreach (var mapping in ParameterMappings.Where(m => m.ComponentParameter == parameterName).ToList())
            {
                ParameterMappings.Remove(mapping);
                Table.ParameterMappings.Remove(mapping.Mapping);
            }
        }

        public void AddComponentPartChoiceMapping() => PartChoiceMappings.Add(new ComponentPartChoiceMapping());

        public void RemoveComponentPartChoiceMapping(ComponentPartChoiceMapping mapping) => PartChoiceMappings.Remove(mapping);

        /// <summary>
        /// The component's ID is generated and is the revision parameter, every other column gives a parameter of its
        /// name, and no part choice is mapped.
        /// </summary>
        public Task ResetMappingToDefault()
        {
            Table.ParameterMappings.Clear();
            Table.ParameterMappings.Add(IdParameter, AutoColumn, "Text", true).IsRevisionParameter = true;
            foreach (var column in ColumnNames.Where(c => !string.Equals(c, IdParameter, StringComparison.OrdinalIgnoreCase)))
            {
                Table.ParameterMappings.Add(column, column, "Text", true);
            }

            ParameterMappings.Clear();
            ParameterMappings.AddRange(Table.ParameterMappings.Select(CreateParameterMapping));
            PartChoiceMappings.Clear();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The ID is the component's own parameter and is required; the others are the user's.
        /// </summary>
        private static ComponentParameterMapping CreateParameterMapping(Core.Configuration.ParameterMapping mapping) =>
            mapping.ParameterName == IdParameter
                ? new ComponentParameterMapping(mapping, ParameterSource.COMP, true)
                : new ComponentParameterMapping(mapping, ParameterSource.USER, false);
    }
}
