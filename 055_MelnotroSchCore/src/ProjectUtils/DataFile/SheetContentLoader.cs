using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Core.ProjectUtils.DataFile
{
    /// <summary>
    /// Reads a device or managed sheet file and builds its schematic in the basic state, the way
    /// the project watcher reads the project's own sheets. A call without an id generator uses the
    /// project's.
    /// </summary>
    public class SheetContentLoader : ISheetContentLoader
    {
        private readonly IIdGenerator projectIdGenerator;

        public SheetContentLoader(IIdGenerator projectIdGenerator)
        {
            this.projectIdGenerator = projectIdGenerator;
        }

        public DocumentContent LoadSheet(string deviceFilePath, string deviceUniqueId, IIdGenerator idGenerator)
        {
            var schematicBuilder = SchematicUtils.BuildSchematic(deviceFilePath, idGenerator ?? projectIdGenerator, deviceUniqueId, SchematicDataState.eBasic);
            return new DocumentContent(schematicBuilder?.GetSchematicData());
        }
    }
}
