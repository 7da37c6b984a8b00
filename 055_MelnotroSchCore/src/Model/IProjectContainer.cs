/*
 * Declares project-wide state: library cache, variants, annotations, options, type, and flags for
 * loading and importing. It adds calls to queue actions around compilation, record unique-id
 * mappings, run an action on a schematic builder by file path, look objects up by physical name
 * and replace the variants.
 */
using Melnotro.Sch.Data.Project.Project;
using RT_Workspace;
using System;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Data.Project;

namespace Melnotro.Sch.Core.Model
{
    /// <summary>
    /// A contract for a global access for compilation access API.
    /// </summary>
    public interface IProjectContainer : IOriginalProjectProvider
    {
        LibraryCache LibraryCache { get; set; }
        IReadOnlyList<ProjectVariant> Variants { get; }
        ProjectVariantId CurrentProjectVariantId { get; }
        Annotations Annotations { get; set; }
        ProjectOptions ProjectOptions { get; set; }
        ProjectType ProjectType { get; set; }
        bool IsProjectLoaded { get; }
        bool IsImportUnderway { get; }

        /// <summary>
        /// actionId defaults to eCommonAction, whose value None, InvalidActionId and
        /// ProcessConnectivity share, so passing any of these has the same effect.
        /// </summary>
        void RegisterCompilationNotification(Action action, int projectVersion, CompileNotificationType type,
            ActionId actionId = ActionId.eCommonAction);

        void RegisterUniqueIdMappings(
            IEnumerable<(int ProjectVersion, string SchematicPath,
            IReadOnlyList<ConsistencyStrategy.UniqueIdMappingInfo> Mappings)> uniqueIdMappings);

        void ExecuteUsingSchematicBuilder(string schematicFilePath, Action<SchematicBuilder> action);
        IGetObjectsByPhysicalName GetObjectsByPhysicalNameProvider();
        void SetProjectVariants(IReadOnlyList<ProjectVariant> projectVariants, bool requestCompilation);
    }
}
