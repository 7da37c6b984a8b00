/*
 * Collects the designator and sheet-number records read from an annotation file. Both lists start
 * empty and are filled in place, and IsEmpty is true only when neither holds a record.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Data.Project.Annotation
{
    public class AnnotationDataContainer
    {
        public List<DesignatorAnnotationData> DesignatorAnnotations { get; } = new List<DesignatorAnnotationData>();

        public List<SheetNumberAnnotationData> SheetNumberAnnotations { get; } = new List<SheetNumberAnnotationData>();

        public bool IsEmpty() => DesignatorAnnotations.Count == 0 && SheetNumberAnnotations.Count == 0;
    }
}
