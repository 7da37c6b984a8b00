using System.Linq;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public partial class SchematicData
    {
        /// <summary>
        /// A new, empty model of the sheet: the objects are added afterwards by the builder. Without
        /// given harness definitions the sheet reads those of its own harness file.
        /// </summary>
        protected SchematicData(Layer2Id id, ISchDataSheet schData, IIdGenerator idGenerator, string filePath,
            SchematicHarnessDefinitionsStatic harnessDefinitions) : base(id)
        {
            SchData = schData;
            IdGenerator = idGenerator;

            connectionLinker = new ConnectionLinker(this);
            netLabelsCollector = new NetLabelsCollector(id);
            crossSheetConnectorsCollector = new CrossSheetConnectorsCollector(id);
            portsCollector = new PortsCollector(id);
            powerObjectsCollector = new PowerObjectsCollector(id);
            compileMasksCollector = new CompileMasksCollector();
            hiddenPinsCollector = new HiddenPinsCollector(id);

            SetFilePath(filePath);
            HarnessDefinitions = harnessDefinitions ?? new SchematicHarnessDefinitions(this);
            SetParameters(schData != null ? DataModelUtils.CollectParameters(schData).ToList() : new System.Collections.Generic.List<Parameter>());
        }
    }
}
