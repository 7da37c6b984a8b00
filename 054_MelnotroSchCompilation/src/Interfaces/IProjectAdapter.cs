using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.Data.Project.Project;
using Rt_UnifiedDataModel;
using RT_Workspace;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Adapters;

namespace Melnotro.Sch.Compilation.Interfaces
{
    /// <summary>
    /// An interface of the project adapter that helps to decouple the project compiler from minor components.
    /// </summary>
    /// <seealso cref="CompiledData"/>
    /// <seealso cref="IProjectRepository"/>
    public interface IProjectAdapter
    {
        /// <summary>
        /// Gets compiled data.
        /// </summary>
        /// <remarks>
        /// The corresponding class has a lot of the fields that are determined by a compiling stage.
        /// That is, this information should be a valid output result for a downstream tasks.
        /// </remarks>
        CompiledData CompiledData { get; }

        /// <summary>
        /// Gets a project data model.
        /// </summary>
        /// <seealso cref="ProjectData"/>
        ProjectData ProjectData { get; }

        /// <summary>
        /// Gets a physical project structure.
        /// </summary>
        ProjectStructure ProjectStructure { get; }

        /// <summary>
        /// Gets logical project structure.
        /// </summary>
        ProjectHierarchies ProjectHierarchies { get; }

        /// <summary>
        /// Gets the project options, the source of the net colors and the net scope checked by
        /// IsOneOfHierarchicalScopes.
        /// </summary>
        ProjectOptions ProjectOptions { get; }

        /// <summary>
        /// Gets a project annotations.
        /// </summary>
        /// <seealso cref="Annotations"/>
        Annotations Annotations { get; }

        /// <summary>
        /// Gets a project schematics.
        /// </summary>
        /// <seealso cref="ISchematicsCollection"/>
        ISchematicsCollection Schematics { get; }

        /// <summary>
        /// Gets a project violations manager.
        /// </summary>
        /// <seealso cref="IViolationManager"/>
        IViolationManager ViolationManager { get; }

        /// <summary>
        /// Gets an original project provider that helps synchronize the original and compiled projects.
        /// </summary>
        /// <seealso cref="IOriginalProjectProvider"/>
        IOriginalProjectProvider OrigProjectProvider { get; }

        /// <summary>
        /// Gets a data model of underlying workspace.
        /// </summary>
        /// <seealso cref="IUnifiedDataModel"/>
        IUnifiedDataModel GetDataModel();

        /// <summary>
        /// Gets the document stored at the given path in the underlying workspace.
        /// </summary>
        IDocument GetDocumentByPath(string documentPath);

        /// <summary>
        /// Gets a list of logical adapters for all schematic documents in the underlying workspace.
        /// </summary>
        /// <returns> a list citing all logical parts in the underlying workspace. </returns>
        /// <seealso cref="DocumentLogicalAdapter"/>
        /// <seealso cref="GetDocumentLogicalAdapter"/>
        IReadOnlyList<DocumentLogicalAdapter> GetDocumentLogicalAdapters();

        /// <summary>
        /// Gets a list of physical adapters for all schematic documents in the underlying workspace.
        /// </summary>
        /// <returns> a list citing all physical parts in the underlying workspace. </returns>
        /// <seealso cref="DocumentPhysicalAdapter"/>
        /// <seealso cref="GetDocumentPhysicalAdapter(HierarchyObjId)"/>
        /// <seealso cref="GetDocumentPhysicalAdapter(Layer2Id, HierarchyPath)"/>
        /// <seealso cref="GetDocumentPhysicalAdapter(string, string)"/>
        IReadOnlyList<DocumentPhysicalAdapter> GetDocumentPhysicalAdapters();

        /// <summary>
        /// Gets a logical document adapter for the given <paramref name="docLogicalAdapterId"/>.
        /// </summary>
        /// <param name="docLogicalAdapterId"> a logical document adapter unique id. </param>
        /// <returns> a document logical adapter for the given <paramref name="docLogicalAdapterId"/>. </returns>
        DocumentLogicalAdapter GetDocumentLogicalAdapter(Layer2Id docLogicalAdapterId);

        /// <summary>
        /// Gets a physical document adapter for the given <paramref name="docPhysicalAdapterHId"/>.
        /// </summary>
        /// <param name="docPhysicalAdapterHId"> a physical document adapter unique id. </param>
        /// <returns> a document physical adapter for the given <paramref name="docPhysicalAdapterHId"/>. </returns>
        DocumentPhysicalAdapter GetDocumentPhysicalAdapter(HierarchyObjId docPhysicalAdapterHId);

        /// <summary>
        /// Gets a physical document adapter for the given <paramref name="docPhysicalAdapterId"/>
        /// and <paramref name="docPhysicalAdapterHierarchyPath"/>.
        /// </summary>
        /// <param name="docPhysicalAdapterId"> a physical document logical adapter unique id. </param>
        /// <param name="docPhysicalAdapterHierarchyPath"> a physical document hierarchy path. </param>
        /// <returns> a document physical adapter for the given <paramref name="docPhysicalAdapterId"/> and <paramref name="docPhysicalAdapterHierarchyPath"/>. </returns>
        DocumentPhysicalAdapter GetDocumentPhysicalAdapter(Layer2Id docPhysicalAdapterId, HierarchyPath docPhysicalAdapterHierarchyPath);

        /// <summary>
        /// Gets a physical document adapter for the given <paramref name="docPhysicalAdapterPath"/>
        /// and <paramref name="docPhysicalAdapterPhysicalRoomName"/>.
        /// </summary>
        /// <param name="docPhysicalAdapterPath"> a physical document path. </param>
        /// <param name="docPhysicalAdapterPhysicalRoomName"> a physical document physical room name where the given document is placed. </param>
        /// <returns> a document physical adapter for the given <paramref name="docPhysicalAdapterPath"/> and <paramref name="docPhysicalAdapterPhysicalRoomName"/>. </returns>
        DocumentPhysicalAdapter GetDocumentPhysicalAdapter(string docPhysicalAdapterPath, string docPhysicalAdapterPhysicalRoomName);

        /// <summary>
        /// Gets the physical documents for evaluating the <see cref="ISchLongOperation.Progress"/>.
        /// </summary>
        /// <returns> a count of physical documents. </returns>
        int GetPhysicalDocumentsCount();

        /// <summary>
        /// Gets design items adapter wrapper class for all components within schematic documents of the underlying workspace.
        /// </summary>
        /// <returns> a list for the wrapper class objects. </returns>
        /// <seealso cref="PartAdapter"/>
        IReadOnlyList<PartAdapter> GetPartAdapters();

        /// <summary>
        /// Gets design items adapter wrapper class for a net by given <paramref name="netAdapterId"/> object.
        /// </summary>
        /// <returns> a <see cref="NetAdapter"/> object for the given net. </returns>
        /// <seealso cref="NetAdapter"/>
        NetAdapter GetNetAdapter(Layer3Id netAdapterId);

        /// <summary>
        /// Enumerates net adapters.
        /// </summary>
        /// <returns> an enumeration of net adapters. </returns>
        /// <seealso cref="NetAdapter.Enumerator"/>
        IEnumerable<NetAdapter> GetNetAdapters();

        /// <summary>
        /// Gets design items adapter wrapper class for all buses within schematic documents of the underlying workspace.
        /// </summary>
        /// <returns> a list for the wrapper class objects. </returns>
        IReadOnlyList<BusAdapter> GetBusAdapters();

        /// <summary>
        /// Gets design items adapter wrapper class for all harness nets within schematic documents of the underlying workspace.
        /// </summary>
        /// <returns> a list for the wrapper class objects. </returns>
        /// <seealso cref="HarnessNetAdapter"/>
        IReadOnlyList<HarnessNetAdapter> GetHarnessNetAdapters();

        /// <summary>
        /// Gets a dictionary of design item net adapters. 
        /// The dictionary key is Layer3 id (to access and compare the nets) and value is an object of NetAdapter type, that 
        /// provides the wrapper class around the Layer1 (Abstract model) and Layer2 (Design (logical) model) objects to navigate 
        /// easily through data model and get access to the Layer3 circuit model, related to the net.              
        /// </summary>
        /// <returns> a list for the wrapper class objects. </returns>
        /// <seealso cref="NetAdapter"/>
        /// <seealso cref="GetNetColorsProvider"/>
        IReadOnlyDictionary<Layer3Id, NetAdapter> GetNetsDictionary();

        /// <summary>
        /// Obsolete, use <see cref="GetNetsDictionary()"/>.
        /// The same as <see cref="GetNetsDictionary()"/> but explicitly for one document only.
        /// </summary>
        /// <param name="schematicHId"></param>
        /// <returns> schematic nets dictionary. </returns>
        /// <seealso cref="NetAdapter"/>
        IReadOnlyDictionary<Layer3Id, NetAdapter> GetNetsDictionary(HierarchyObjId schematicHId);

        /// <summary>
        /// Gets net items list for the particular document.
        /// </summary>
        /// <param name="schematicHId"> a hierarchical physical document unique id. </param>
        /// <returns> an instance of <see cref="IDMObjectsList"/>. </returns>
        IDMObjectsList GetNetItemsList(HierarchyObjId schematicHId);

        /// <summary>
        /// Enumerates net item adapters across all documents, unlike GetNetItemsList, which covers
        /// one physical document.
        /// </summary>
        IEnumerable<NetItemAdapter> GetNetItemAdapters();

        /// <summary>
        /// Gets an objects list that can be potentially removed from the net list of the particular document.
        /// </summary>
        /// <param name="schematicHId"> a hierarchical physical document unique id. </param>
        /// <returns> an instance of <see cref="IDMObjectsList"/>. </returns>
        IDMObjectsList GetRemovedNetItemsList(HierarchyObjId schematicHId);

        /// <summary>
        /// Gets buses list for the particular document.
        /// </summary>
        /// <param name="schematicHId"> a hierarchical physical document unique id. </param>
        /// <returns> a list of adapters for buses; see <see cref="BusAdapter"/>. </returns>
        IReadOnlyList<BusAdapter> GetBusesList(HierarchyObjId schematicHId);

        /// <summary>
        /// Gets harness nets list for the particular document.
        /// </summary>
        /// <param name="schematicHId"> a hierarchical physical document unique id. </param>
        /// <returns> a list of adapters for harness nets; see <see cref="HarnessNetAdapter"/>. </returns>
        IReadOnlyList<HarnessNetAdapter> GetHarnessNetsList(HierarchyObjId schematicHId);

        /// <summary>
        /// Gets sheet symbols list for the particular document.
        /// </summary>
        /// <param name="schematicHId"> a hierarchical physical document unique id. </param>
        /// <returns> a list of adapters for sheet symbols; see <see cref="SheetSymbolAdapter"/>. </returns>
        IReadOnlyList<SheetSymbolAdapter> GetSheetSymbolsList(HierarchyObjId schematicHId);

        /// <summary>
        /// Enumerates sheet symbol adapters across all documents; GetSheetSymbolsList gives those
        /// of one physical document.
        /// </summary>
        IEnumerable<SheetSymbolAdapter> GetSheetSymbolAdapters();

        /// <summary>
        /// Gets harness connector list for the particular document.
        /// </summary>
        /// <param name="schematicHId"> a hierarchical physical document unique id. </param>
        /// <returns> a list of adapters for harness connectors; see <see cref="HarnessConnectorAdapter"/>. </returns>
        IReadOnlyList<HarnessConnectorAdapter> GetHarnessConnectorsList(HierarchyObjId schematicHId);

        /// <summary>
        /// Enumerates harness connector adapters across all documents; GetHarnessConnectorsList
        /// gives those of one physical document.
        /// </summary>
        IEnumerable<HarnessConnectorAdapter> GetHarnessConnectorAdapters();

        /// <summary>
        /// Gets blankets list for the particular document.
        /// </summary>
        /// <param name="schematicHId"> a hierarchical physical document unique id. </param>
        /// <returns> a list of adapters for blankets; see <see cref="BlanketAdapter"/>. </returns>
        IReadOnlyList<BlanketAdapter> GetBlanketsList(HierarchyObjId schematicHId);

        /// <summary>
        /// Gets blanket adapters for every document, where GetBlanketsList covers only the given
        /// physical document.
        /// </summary>
        IReadOnlyList<BlanketAdapter> GetBlanketAdapters();

        /// <summary>
        /// Gets component adapters for the whole project; unlike GetPartAdapters, the name and
        /// return type refer to components rather than parts.
        /// </summary>
        IReadOnlyList<ComponentAdapter> GetComponentAdapters();

        /// <summary>
        /// Checks whether the current project uses one of the hierarchical scopes per documents.
        /// For the scopes see <see cref="NetScopeEnum"/>.
        /// </summary>
        bool IsOneOfHierarchicalScopes();

        /// <summary>
        /// Gets net colors provided from the project options.
        /// </summary>
        /// <returns> a func that maps a net name to the integer representation of a color. </returns>
        /// <seealso cref="GetNetsDictionary()"/>
        System.Func<string, uint> GetNetColorsProvider();

        /// <summary>
        /// Gets connection object residing on connection links occurring on the specified connection line.
        /// </summary>
        /// <param name="connectionLinkId"> a connection line unique id. </param>
        /// <returns> an enumerator that returns connection occurrences. </returns>
        IEnumerable<ObjectInfo> GetConnectionLinkOccurrences(Layer2Id connectionLinkId);
    }
}
