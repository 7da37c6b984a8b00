using System;
using System.Linq;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Adapters.Collectors;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>
    /// Builds the unified data model (the DDM adapters) of one compilation: the components with
    /// their pins, the sheet symbols, harness connectors and net items, then the nets that join
    /// them and the blankets that hold them.
    /// </summary>
    public class UDMModelBuilder
    {
        private readonly IProjectAdapter projectAdapter;
        private readonly DocumentBaseAdapter ownerDocument;
        private readonly Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider;

        /// <param name="projectAdapter">The project the model is built for.</param>
        /// <param name="compiledData">The compilation the model is built from.</param>
        /// <param name="ownerDocument">The document that owns the model: the flattened document of a project, or a sheet compiled on its own.</param>
        /// <param name="documentsProvider">Gives the document of a sheet at a hierarchy path.</param>
        public UDMModelBuilder(IProjectAdapter projectAdapter, CompiledData compiledData, DocumentBaseAdapter ownerDocument,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider)
        {
            this.projectAdapter = projectAdapter;
            CompiledData = compiledData;
            this.ownerDocument = ownerDocument;
            this.documentsProvider = documentsProvider;
        }

        public CompiledData CompiledData { get; }

        public ComponentAdaptersCollector ComponentAdaptersCollector { get; private set; }

        public SheetSymbolAdaptersCollector SheetSymbolAdaptersCollector { get; private set; }

        public HarnessConnectorAdaptersCollector HarnessConnectorAdaptersCollector { get; private set; }

        public NetItemAdaptersCollector NetItemAdaptersCollector { get; private set; }

        public NetAdaptersCollector NetAdaptersCollector { get; private set; }

        public BlanketAdaptersCollector BlanketAdaptersCollector { get; private set; }

        /// <summary>Runs the collectors in order; each later one reads what the earlier ones made.</summary>
        public void Build()
        {
            ComponentAdaptersCollector = new ComponentAdaptersCollector(projectAdapter, CompiledData, ownerDocument, documentsProvider);
            ComponentAdaptersCollector.CollectComponentAdapters(CompiledData.GetParts().Values);

            SheetSymbolAdaptersCollector = new SheetSymbolAdaptersCollector(projectAdapter, CompiledData, documentsProvider);
            SheetSymbolAdaptersCollector.CollectSheetSymbolAdapters();

            HarnessConnectorAdaptersCollector = new HarnessConnectorAdaptersCollector(CompiledData, documentsProvider);
            HarnessConnectorAdaptersCollector.CollectHarnessConnectorAdapters();

            NetItemAdaptersCollector = new NetItemAdaptersCollector(projectAdapter, CompiledData, documentsProvider);
            NetItemAdaptersCollector.CollectNetItemAdapters(SheetSymbolAdaptersCollector.GetSheetSymbolAdapters());

            NetAdaptersCollector = new NetAdaptersCollector(projectAdapter, CompiledData, ownerDocument, documentsProvider);
            NetAdaptersCollector.CollectNetAdapters(ComponentAdaptersCollector.GetPinAdapters(),
                NetItemAdaptersCollector.GetNetItemAdapters(), NetItemAdaptersCollector.GetRemovedNetItemAdapters());

            BlanketAdaptersCollector = new BlanketAdaptersCollector(CompiledData, documentsProvider);
            BlanketAdaptersCollector.CollectBlanketAdapters(SheetSymbolAdaptersCollector.GetSheetSymbolAdapters(),
                NetAdaptersCollector.GetConnectionHIdToLines(), ComponentAdaptersCollector.GetBlanketHIdToNetItems(),
                NetItemAdaptersCollector.GetBlanketHIdToNetItems());
        }
    }
}
