/*
 * Holds annotation records: a base class with the hierarchy path of part unique IDs, and two
 * subclasses for designator and sheet-number entries. Each subclass has three constructors. The
 * parameterless one lets generic code create empty instances with new() and fill their properties
 * later. The full one sets every field. The copy one takes every field from another instance but
 * uses a new hierarchy path.
 */
namespace Melnotro.Sch.Data.Project.Annotation
{
    public abstract class AnnotationData
    {
        protected AnnotationData()
        {
        }

        protected AnnotationData( string hierarchyPathWithPartUniqueIds )
        {
            HierarchyPathWithPartUniqueIds = hierarchyPathWithPartUniqueIds;
        }

        public string HierarchyPathWithPartUniqueIds { get; set; }
    }

    public class DesignatorAnnotationData : AnnotationData
    {
        public DesignatorAnnotationData()
        {
        }

        /// <summary>
        /// Copies the logical designator, physical designator and lock flag from the given
        /// instance, while the path argument replaces its path, so one record can be re-targeted at
        /// another place in the hierarchy. A null source throws when its properties are read.
        /// </summary>
        public DesignatorAnnotationData( DesignatorAnnotationData designatorAnnotationData, string hierarchyPathWithPartUniqueIds ) : this( hierarchyPathWithPartUniqueIds, designatorAnnotationData.LogicalDesignator, designatorAnnotationData.PhysicalDesignator, designatorAnnotationData.PhysicalDesignatorLocked )
        {
        }

        public DesignatorAnnotationData( string hierarchyPathWithPartUniqueIds, string logicalDesignator, string physicalDesignator, bool physicalDesignatorLocked ) : base( hierarchyPathWithPartUniqueIds )
        {
            LogicalDesignator = logicalDesignator;
            PhysicalDesignator = physicalDesignator;
            PhysicalDesignatorLocked = physicalDesignatorLocked;
        }

        public string LogicalDesignator { get; set; }
        public string PhysicalDesignator { get; set; }

        public bool PhysicalDesignatorLocked { get; set; }
    }
    
    public class SheetNumberAnnotationData : AnnotationData
    {
        public SheetNumberAnnotationData()
        {
        }

        /// <summary>
        /// Follows the designator copy: the file name and sheet number come from the source, and
        /// the path comes from the argument.
        /// </summary>
        public SheetNumberAnnotationData( SheetNumberAnnotationData sheetNumberAnnotationData, string hierarchyPathWithPartUniqueIds ) : this( hierarchyPathWithPartUniqueIds, sheetNumberAnnotationData.SchematicFileName, sheetNumberAnnotationData.SheetNumber )
        {
        }

        public SheetNumberAnnotationData( string hierarchyPathWithPartUniqueIds, string schematicFileName, string sheetNumber ) : base( hierarchyPathWithPartUniqueIds )
        {
            SchematicFileName = schematicFileName;
            SheetNumber = sheetNumber;
        }

        public string SchematicFileName { get; set; }
        public string SheetNumber { get; set; }
    }
}
