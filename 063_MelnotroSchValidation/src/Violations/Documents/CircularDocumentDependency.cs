/*
 * Reports a circular dependency between two schematic documents. The constructor passes both file
 * names and both schematics to GetObjectsInCorrectOrder and stores the two objects it returns in
 * that order. The first stored schematic supplies the document path and leads both the message and
 * the affected objects.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Documents
{
    public class CircularDocumentDependency : BaseViolation
    {
        private readonly SchematicData schematic1;
        private readonly SchematicData schematic2;

        public CircularDocumentDependency(SchematicData schematic1, SchematicData schematic2)
            : base(TErrorKind.CircularDocumentDependency, TConnectionCode.Link)
        {
            var fileName1 = schematic1.GetFileName();
            var fileName2 = schematic2.GetFileName();
            // Only the first two entries of the returned list are read. schematic1 becomes
            // whichever document the helper places first, which decides the document path.
            var objectsList = GetObjectsInCorrectOrder(fileName1, fileName2, schematic1, schematic2);
            this.schematic1 = objectsList[0];
            this.schematic2 = objectsList[1];
        }

        public override string Description()
        {
            var fileName1 = schematic1.GetFileName();
            var fileName2 = schematic2.GetFileName();
            return "Circular dependency between document \"" + fileName1 + "\" and document \"" + fileName2 + "\"";
        }

        public override string DocumentPath()
        {
            return schematic1.GetFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                yield return schematic1;
                yield return schematic2;
            }
        }
    }
}
