/*
 * Extends SignalInfo with the sheet data and hierarchy path of the one sheet instance the signal
 * piece lies on, and always reports its range as local.
 */
namespace Melnotro.Sch.SignalCreator.Model
{
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.SignalCreator.Project;

    /// <summary>
    /// The piece of a global signal that lies on one sheet instance.
    /// </summary>
    public class LocalSignalInfo : SignalInfo
    {
        public LocalSignalInfo(Layer3Id id, SignalFullNameInfo fullNameInfo, SignalContext context, SchematicData schematicData, HierarchyPath hierarchyPath)
            : base(id, fullNameInfo, context)
        {
            this.SchematicData = schematicData;
            // Together with the sheet data, this path fixes which sheet instance the piece belongs
            // to.
            this.HierarchyPath = hierarchyPath;
        }

        public SchematicData SchematicData { get; }

        public HierarchyPath HierarchyPath { get; }

        public override SignalRange GetRange() => SignalRange.eLocal;
    }
}
