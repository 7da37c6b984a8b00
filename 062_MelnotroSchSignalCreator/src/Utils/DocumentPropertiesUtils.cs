using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.SignalCreator.Utils
{
    /// <summary>
    /// Sheet and document numbers of one sheet instance (a sheet on one hierarchy path).
    /// </summary>
    public static class DocumentPropertiesUtils
    {
        /// <summary>
        /// The sheet number annotated for the sheet on this path, else the sheet's own SheetNumber
        /// parameter (empty when it holds an asterisk).
        /// </summary>
        public static string GetCorrectSheetNumber(SchematicData schematic, HierarchyPath hierarchyPath, Annotations annotations)
        {
            if (annotations != null &&
                annotations.TryGetSheetNumberAnnotation(schematic.GetFileName(), hierarchyPath.GetUniqueIdsPathString(), out string sheetNumber) &&
                !string.IsNullOrEmpty(sheetNumber))
            {
                return sheetNumber;
            }

            return schematic.GetSheetNumber() ?? string.Empty;
        }

        /// <summary>
        /// The sheet's DocumentNumber parameter; a sheet reached through more than one channel gets
        /// the channel's differentiate value appended, so each physical document has its own number.
        /// </summary>
        public static string GetPhysicalDocumentNumber(SchematicData schematic, HierarchyPath hierarchyPath,
            ProjectStructure projectStructure, ISchematicsCollection schematics, ProjectOptions projectOptions)
        {
            string documentNumber = string.Empty;
            foreach (var parameter in schematic.Parameters ?? new Parameter[0])
            {
                if (parameter.Name.Equals("DocumentNumber", System.StringComparison.OrdinalIgnoreCase))
                {
                    documentNumber = parameter.Value ?? string.Empty;
                    break;
                }
            }

            if (documentNumber.Length == 0 || hierarchyPath.IsEmpty() ||
                projectStructure.GetSchematicParentSchematicsInfos(schematic.Id).Count <= 1)
            {
                return documentNumber;
            }

            return documentNumber + "_" + hierarchyPath.GetBottomDifferentiateValue();
        }
    }
}
