using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.Compiler.PluginsUtils
{
    /// <summary>
    /// Moves the designator and sheet-number annotations to the unique-id paths the parts and
    /// sheets have after their unique ids changed. Instances are single-use and built only by the
    /// static FixAnnotations.
    /// </summary>
    public class AnnotationsConsistencyStrategy : ProjectExtensionsConsistencyStrategy
    {
        private readonly Annotations annotations;

        /// <summary>
        /// File name of the sheet-number annotation being processed; empty while designator
        /// annotations are processed.
        /// </summary>
        private string currentSchematicFileName = string.Empty;

        private AnnotationsConsistencyStrategy(
            ProjectData project,
            ProjectStructure structure,
            ProjectHierarchies hierarchies,
            Annotations annotations,
            IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> uniqueIdMappingsMap,
            ProjectContainer container
        ) : base(project, structure, hierarchies, uniqueIdMappingsMap, container)
        {
            this.annotations = annotations;
        }

        /// <summary>
        /// Returns the repaired annotations, or null when none of them changed.
        /// </summary>
        public static Annotations FixAnnotations(
            ProjectData project,
            ProjectStructure structure,
            ProjectHierarchies hierarchies,
            Annotations annotations,
            IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> uniqueIdMappingsMap,
            ProjectContainer container
        ) => new AnnotationsConsistencyStrategy(
            project,
            structure,
            hierarchies,
            annotations,
            uniqueIdMappingsMap,
            container
        ).FixAnnotations();

        private Annotations FixAnnotations()
        {
            var sourceContainer = annotations.GetSourceContainer();
            var fixedContainer = new AnnotationDataContainer();
            var hasAnyAnnotationChanged = false;

            foreach (var designatorAnnotation in sourceContainer.DesignatorAnnotations)
            {
                hasAnyAnnotationChanged |= AddFixedAnnotations(
                    designatorAnnotation,
                    fixedContainer.DesignatorAnnotations,
                    uniqueIdPath => new DesignatorAnnotationData(designatorAnnotation, uniqueIdPath)
                );
            }

            foreach (var sheetNumberAnnotation in sourceContainer.SheetNumberAnnotations)
            {
                currentSchematicFileName = sheetNumberAnnotation.SchematicFileName;
                hasAnyAnnotationChanged |= AddFixedAnnotations(
                    sheetNumberAnnotation,
                    fixedContainer.SheetNumberAnnotations,
                    uniqueIdPath => new SheetNumberAnnotationData(sheetNumberAnnotation, uniqueIdPath)
                );
            }

            return hasAnyAnnotationChanged ? new Annotations(fixedContainer) : null;
        }

        /// <summary>
        /// Adds the annotation under each path it stands for now; a path equal to its own keeps
        /// the annotation object.
        /// </summary>
        private bool AddFixedAnnotations<T>(T annotation, List<T> fixedAnnotations, Func<string, T> copyWithPath)
            where T : AnnotationData
        {
            var uniqueIdPath = annotation.HierarchyPathWithPartUniqueIds ?? string.Empty;
            // The original project keeps its annotations itself, so no one is told of the change.
            if (!DoesUniqueIdPathHaveToBeReplaced(uniqueIdPath, isOriginalUniqueIdNecessary: true, null, out var uniqueIds))
            {
                fixedAnnotations.Add(annotation);
                return false;
            }

            foreach (var uniqueIdToReplace in uniqueIds)
            {
                fixedAnnotations.Add(uniqueIdToReplace.Equals(uniqueIdPath, StringComparison.OrdinalIgnoreCase)
                    ? annotation
                    : copyWithPath(uniqueIdToReplace));
            }

            return true;
        }

        /// <summary>
        /// The file name extends the path, so a sheet's path is told apart from the designator
        /// annotations and from the other sheets under the same sheet symbol.
        /// </summary>
        protected override string GetUniqueIdPathExtension() => currentSchematicFileName;

        /// <summary>
        /// Annotations of older versions are found by the part's unique id alone when it names one
        /// sheet.
        /// </summary>
        protected override bool CanPartUniqueIdBeUsedDirectly(string partUniqueId) =>
            annotations.ContainsDirectDesignatorAnnotation(partUniqueId);

        /// <summary>
        /// Parts match designator annotations only.
        /// </summary>
        protected override bool MatchesCurrentPartDesignator(
            Part part,
            HierarchyPath hierarchyPath,
            ProjectHierarchies hierarchies,
            ProjectData projectData
        ) => currentSchematicFileName.Length == 0;

        protected override bool MatchesCurrentSchematicFileName(SheetSymbol sheetSymbol) =>
            currentSchematicFileName.Length != 0
            && sheetSymbol.GetSymbolSchematicNames().Contains(
                PathHelper.GetFileNameWithoutExtension(currentSchematicFileName),
                StringComparer.OrdinalIgnoreCase
            );
    }
}
