/*
 * Reports two schematics that clash by name within a project. Only the first schematic is read for
 * the message and path. Its project file name, reduced to the bare file name, and its own name
 * appear in the text. Both schematics are returned as affected objects.
 */
using System.Collections.Generic;
using System.IO;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Documents
{
    public class SheetNamesClash : BaseViolation
    {
        private readonly SchematicData schematic1;
        private readonly SchematicData schematic2;

        public SheetNamesClash(TErrorKind errorKind, SchematicData schematic1, SchematicData schematic2)
            : base(errorKind, TConnectionCode.Link)
        {
            this.schematic1 = schematic1;
            this.schematic2 = schematic2;
        }

        public override string Description()
        {
            // Path.GetFileName drops the directories, so a path such as C:\Work\Board.prj becomes
            // Board.prj.
            var projectFileName = Path.GetFileName(schematic1.GetProject().ProjectFilePath);
            var schFileName = schematic1.GetName();
            return "Project " + projectFileName + " contains several documents named " + schFileName;
        }

        public override string DocumentPath()
        {
            return schematic1.GetFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { return new[] { schematic1, schematic2 }; }
        }
    }
}
