using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Project;
using RT_Workspace;

namespace Melnotro.Sch.SignalCreator.ProjectUtils {
    
    /// <summary>
    /// The class whose responsibility is to create a structure of project sheets to be placed within a generated sheet. 
    /// </summary>
    public class ProjectStructureBuilder{
	    /// <summary>
	    /// Key of the synthetic root entry that collects every sheet without a parent. It is
	    /// Layer2Id.Empty, so a schematic whose Id is also Empty would collide with it in the
	    /// entries dictionary.
	    /// </summary>
	    private static readonly Layer2Id RootEntryId = Layer2Id.Empty;
	    
	    private readonly ISchematicsCollection schematics;
	    private readonly TFlattenMode        hierarchyMode;
		private readonly IChannelsDetailsUpdater channelsDetailsUpdater;


	    // Constructors --------------------------------
		
		/// <summary>
		/// Creates an instance of a project structure builder.
		/// </summary>
		/// <param name="schematics">List of all sheets of the project.</param>
		/// <param name="projectOptions">Project options from the PRJPCB file.</param>
		public ProjectStructureBuilder( ISchematicsCollection schematics, ProjectOptions projectOptions) {
			this.schematics       = schematics;
			hierarchyMode         = DetectHierarchyMode(projectOptions.HierarchyMode);
			channelsDetailsUpdater = CreateChannelsDetailsUpdater( projectOptions);
		}

		private static IChannelsDetailsUpdater CreateChannelsDetailsUpdater(ProjectOptions projectOptions)
		{
			if (projectOptions.NewIndexingOfSheetSymbols) {
				return new ChannelsDetailsUpdaterNewIndexing();
			}
			return new ChannelsDetailsUpdaterOldIndexing();
		}

		private static Dictionary<Layer2Id, SchematicEntry> CreateEmptySchematicEntries()
		{
			return new Dictionary<Layer2Id, SchematicEntry> { { RootEntryId, new SchematicEntry(Layer2Id.Empty) } };
		}
		
		// Public API ----------------------------------
		
		/// <summary>
		/// Builds the structure composed of schematic sheets and ready for further using to create the SignalCreator's sheet.
		/// </summary>
		/// <returns>The project structure based on the details provided at the creation of this builder.</returns>
		public ProjectStructure Build(){
			// The dictionary starts with the synthetic root entry, so adding a schematic whose Id
			// equals RootEntryId throws on the duplicate key.
			Dictionary<Layer2Id, SchematicEntry> schematicEntries = CreateEmptySchematicEntries();
			IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntriesWithIgnores;
			Layer2Id rootSchematicId;
			IReadOnlyList<Layer2Id> notConnectedSchematicsIds;
			
			// Every schematic gets an entry before any links are made, because
			// AnalyzeSchematicChildren indexes both parent and child entries directly and would
			// throw on a missing key.
			foreach (SchematicData schematic in schematics.Values) {
				schematicEntries.Add(schematic.Id, new SchematicEntry(schematic.Id));
			}

			// Sheets are visited in alphanumeric name order, so child and parent infos are added
			// in a stable order regardless of how the collection enumerates.
			foreach (var schematic in schematics.Values.OrderBy( sch => sch.GetName(),  AlphaNumericComparatorFast.Instance) ) {
			    AnalyzeSchematicChildren(schematic, schematicEntries);
			}
			
			// Any sheet that no sheet symbol instantiates becomes a child of the root entry, so
			// the root lists every candidate for the top sheet.
			foreach (KeyValuePair<Layer2Id, SchematicEntry> schematicEntry in schematicEntries) {
				if( schematicEntry.Key == RootEntryId ) {
					continue;
				}
				if( schematicEntry.Value.GetParentSchematicsInfos().Count == 0 ) {
					string name = schematics.Get( schematicEntry.Key).GetName();
					schematicEntries[RootEntryId].AddChildSchematicInfo( new SchematicEntryInfo( RootEntryId, schematicEntry.Key, Layer2Id.Empty, name));
				} 
			}
			
			// Channel details are updated before sorting and before the copy is taken, so both the
			// copy and the pruned entries carry the same channel data.
			channelsDetailsUpdater.Run( schematicEntries.Values);

			foreach (var schematicEntry in schematicEntries.Values) {
				schematicEntry.SortSchematicsInfos();
			}
			
			// The copy is taken before pruning, so SchematicEntriesWithIgnores keeps the sheets
			// outside the main path that RemoveObsoleteHierarchyEntries drops below.
			schematicEntriesWithIgnores = GetSchematicEntriesCopy(schematicEntries);
			rootSchematicId = GetTopSchematicId(schematicEntries);
			if (rootSchematicId != Layer2Id.Empty) {
				notConnectedSchematicsIds = GetNoMainPathSchematicsIds(schematicEntries, rootSchematicId);
				// Sheets off the main path are removed only in hierarchical scopes; in other modes
				// they stay in the entries and are only reported.
				if( Melnotro.Sch.Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes( hierarchyMode)) {
					RemoveObsoleteHierarchyEntries(notConnectedSchematicsIds , schematicEntries);
				}
			} else {
				// With no top sheet nothing is reported as off the main path and nothing is
				// pruned.
				notConnectedSchematicsIds = new List<Layer2Id>();
			}
			
			return new ProjectStructure( hierarchyMode, schematicEntries, schematicEntriesWithIgnores, rootSchematicId, notConnectedSchematicsIds);
		}


	    // Non-Public API ------------------------------
	    
		/// <summary>
		/// Detects the appropriate hierarchy mode.
		/// It can use the already set option from the PRJPCB file or it can guess it from the actual sheets.
		/// </summary>
		/// <param name="rawHierarchyMode">The current option from the PRJPCB file.</param>
		/// <returns></returns>
		private TFlattenMode DetectHierarchyMode( TFlattenMode rawHierarchyMode) {
			// An explicit project option wins; guessing happens only when the option is
			// FlattenMode_NONE.
			if( rawHierarchyMode != TFlattenMode.FlattenMode_NONE ) {
				return rawHierarchyMode;
			}
			// Sheet entries on any sheet symbol take priority over ports, so a project with both
			// is treated as FlattenMode_UNIQUELY.
			foreach ( SchematicData schematic in schematics.Values) {
				if( schematic.GetSheetSymbols( true).Any( ss => ss.GetSheetEntries().Any() ) ) {
					return TFlattenMode.FlattenMode_UNIQUELY;
				}
			}
			foreach (SchematicData schematicData in schematics.Values) {
				if (schematicData.GetPortsCollector().Occurrences.Values.Any( list => list.Count > 0 )) {
					return TFlattenMode.FlattenMode_BY_SHEET_SYMBOL_PATH;
				}
			}
			return TFlattenMode.FlattenMode_FULL; 
		}

		/// <summary>
		/// Analyzes the schematic children that are being instantiated via a sheet symbol.
		/// </summary>
		/// <param name="schematic">The schematic to get children of.</param>
		/// <param name="schematicEntries">List of entries to update with the analyzed children.</param>
		private void AnalyzeSchematicChildren( SchematicData schematic, Dictionary<Layer2Id, SchematicEntry> schematicEntries)
		{
			// Symbols are processed by index, so the child infos of one sheet keep the order of
			// its sheet symbols.
			foreach (var symbol in schematic.GetSheetSymbols( true).OrderBy( symbol => symbol.GetIndex() ) ) {
			    foreach (var childSchName in symbol.GetSymbolSchematicNames()) {
				    // Unknown sheet names and a symbol pointing at its own sheet are skipped, so a
				    // sheet never becomes its own parent.
				    if( !schematics.TryGetId( childSchName, out Layer2Id childSchematicId )
				        || childSchematicId.Equals( schematic.Id ) ) {
					    continue;
				    }

				    // A repeated designator yields one info per channel, each with its index and
				    // value, and the same info object is stored on both the parent and the child
				    // entry.
				    RepeatsNames repeats = RepeatsNames.Create(symbol.GetDesignator());
				    if( repeats.IsRepeat ) {
					    for (int i = 0; i < repeats.Count; i++) {
						    SchematicEntryInfo schematicEntryInfo = new SchematicEntryInfo( schematic.Id, childSchematicId, symbol.Id, repeats.Designator, i, repeats.GetValue(i) );
						    schematicEntries[schematic.Id].AddChildSchematicInfo(schematicEntryInfo);
						    schematicEntries[childSchematicId].AddParentSchematicInfo(schematicEntryInfo);
					    }
				    } else {
					    SchematicEntryInfo schematicEntryInfo = new SchematicEntryInfo( schematic.Id, childSchematicId, symbol.Id, symbol.GetDesignator());
					    schematicEntries[schematic.Id].AddChildSchematicInfo(schematicEntryInfo);
					    schematicEntries[childSchematicId].AddParentSchematicInfo(schematicEntryInfo);
				    }
			    }
		    }
	    }
	    
	    /// <summary>
	    /// Makes a deep copy of the given entries of schematics.
	    /// </summary>
	    /// <param name="schematicEntries">List of entries to deep-copy.</param>
	    /// <returns>Deep copy of the input entries.</returns>
	    private IReadOnlyDictionary<Layer2Id, SchematicEntry> GetSchematicEntriesCopy( Dictionary<Layer2Id, SchematicEntry> schematicEntries){
		    Dictionary<Layer2Id, SchematicEntry> list = new Dictionary<Layer2Id, SchematicEntry>();
		    foreach (KeyValuePair<Layer2Id, SchematicEntry> schematicEntry in schematicEntries) {
			    list.Add( schematicEntry.Key, new SchematicEntry( schematicEntry.Value));
		    }
		    return list;
	    }
	    
	    /// <summary>
	    /// Gets a single schematic from within the given schematic entries which is going to be located at the root (i.e. top) of the project sheets hierarchy - the top schematic. 
	    /// </summary>
	    /// <param name="schematicEntries">List of schematic entries to get the top schematic from.</param>
	    /// <returns>Schematic entry of the top schematic.
	    /// If there are multiple candidates for the top schematic, then only one is returned.
	    /// In that case a selection is made of a sheet with the highest number of sub-schematics, and in the situation where multiple sheets have the same amounts of sub-schematics, the one is selected where the schematic name in lexicographical order comes first.
	    /// </returns>
	    private Layer2Id GetTopSchematicId( Dictionary<Layer2Id, SchematicEntry> schematicEntries) {
		    // Top sheet selection works on the root entry's children, which are the sheets with no
		    // parent.
		    if( TryGetRootEntry( schematicEntries, out SchematicEntry rootEntry)) {
			    IReadOnlyList<SchematicEntryInfo> childInfos = rootEntry.GetChildSchematicsInfos();
			    if( childInfos.Count > 1) {
				    // more options for a top schematic existing within a design
				    // we are going to pick a schematic that does not exist within some other one and has the highest count of children schematics
				    SchematicEntryInfo topSchematicInfo = childInfos[0];
				    // The most children wins; on a tie the name that comes first in alphanumeric
				    // order wins, and on an exact tie the earlier candidate stays.
				    int topSchematicChildrenCount = schematicEntries[ topSchematicInfo.ChildSchematicId].GetChildSchematicsInfos().Count;
				    schematics.TryGet( topSchematicInfo.ChildSchematicId, out var topSchematic );
				    for (int i = 1; i < childInfos.Count; i++) {
					    SchematicEntryInfo schematicEntry = childInfos[i];
					    int childrenCount = schematicEntries[ schematicEntry.ChildSchematicId].GetChildSchematicsInfos().Count;
					    if( topSchematicChildrenCount < childrenCount) {
						    topSchematicInfo = schematicEntry;
						    topSchematicChildrenCount = childrenCount;
						    schematics.TryGet( schematicEntry.ChildSchematicId, out topSchematic );
						    continue;
					    }

					    if( topSchematicChildrenCount == childrenCount ) {
						    schematics.TryGet( schematicEntry.ChildSchematicId, out var newPossibleTopSchematic );
						    // Names are read through ?. because TryGet may leave the sheet null;
						    // the comparer then receives null.
						    if( AlphaNumericComparatorFast.Instance.Compare( topSchematic?.GetName(), newPossibleTopSchematic?.GetName()) > 0) {
							    topSchematicInfo = schematicEntry;
							    topSchematic = newPossibleTopSchematic;
							    continue;
						    }
					    }
				    }
				    return topSchematicInfo.ChildSchematicId;
			    } 
				
			    // Zero or one candidate: the single one, or Layer2Id.Empty when there is none.
			    return childInfos.FirstOrDefault()?.ChildSchematicId ?? Layer2Id.Empty;
		    }
		    return Layer2Id.Empty;
	    }

	    /// <summary>
	    /// Gets schematics which are not located within the main path made of the given schematic entries.
	    /// </summary>
	    /// <param name="schematicEntries">List of schematic entries from wich to get the main path from.</param>
	    /// <param name="topSchematicId">The top schematic identifier.</param>
	    /// <returns>List of identifiers of schematics which are not part of the the main path between schematics</returns>
	    private IReadOnlyList<Layer2Id> GetNoMainPathSchematicsIds( Dictionary<Layer2Id, SchematicEntry> schematicEntries, Layer2Id topSchematicId) {
		    List<Layer2Id> noMainPathSchematicsIds = new List<Layer2Id>();
		    // The root entry is seeded as visited, so it is never reported as off the main path.
		    HashSet<Layer2Id> pathIdsSet = new HashSet<Layer2Id>() { RootEntryId };
		    Queue<SchematicEntry> entriesQueue = new Queue<SchematicEntry>();

		    if (schematicEntries.TryGetValue(topSchematicId, out var topEntry)) {
			    entriesQueue.Enqueue(topEntry);
		    }

		    while (entriesQueue.Count != 0) {
			    SchematicEntry currentEntry = entriesQueue.Dequeue();
			    // Add fails for an already visited sheet, which stops cycles and repeated
			    // instances from being walked twice.
			    if (!pathIdsSet.Add(currentEntry.SchematicId)) continue;
			    foreach (var childInfo in currentEntry.GetChildSchematicsInfos()) {
				    if (schematicEntries.TryGetValue(childInfo.ChildSchematicId, out var childEntry)) {
					    entriesQueue.Enqueue(childEntry);
				    }
			    }
		    }
		    
		    // Every entry not reached from the top sheet is reported, including sibling top
		    // candidates and anything they alone instantiate.
		    foreach (var id in schematicEntries.Keys.ToList()) {
			    if (!pathIdsSet.Contains(id)) {
				    noMainPathSchematicsIds.Add(id);
			    }
		    }
		    return noMainPathSchematicsIds;
	    }

	    /// <summary>
	    /// Removes obsolete schematic entries which stem from the multi-instantiating schematics.
	    /// </summary>
	    /// <param name="noMainPathSchematicsIds">List of schematic IDs which are not located on a main path between schematics.</param>
	    /// <param name="schematicEntries">Schematic entries to prune the obsolete entries from.</param>
	    private void RemoveObsoleteHierarchyEntries( IReadOnlyList<Layer2Id> noMainPathSchematicsIds, Dictionary<Layer2Id, SchematicEntry> schematicEntries) {
		    foreach (Layer2Id noMainPathSchematicId in noMainPathSchematicsIds) {
			    RemoveSchematicEntry( noMainPathSchematicId, schematicEntries);
		    }
	    }
	    
	    /// <summary>
	    /// Removes the given schematic from the given schematic entries.
	    /// It prunes all parent and child entries of that schematic as well, and updates involved schematic entries accordingly. 
	    /// </summary>
	    /// <param name="schematicId">The ID of schematic to remove.</param>
	    /// <param name="schematicEntries">List of schematic entries to remove the schematic from.</param>
	    private void RemoveSchematicEntry( Layer2Id schematicId, Dictionary<Layer2Id, SchematicEntry> schematicEntries) {
		    if (!schematicEntries.TryGetValue(schematicId, out var removedEntry)) {
			    return;
		    }

		    foreach (var childInfo in removedEntry.GetChildSchematicsInfos()) {
			    if (schematicEntries.TryGetValue(childInfo.ChildSchematicId, out var childEntry)) {
				    var infos = childEntry.GetParentSchematicsInfos();
				    // The loop runs backwards because removing an item could shift the later items
				    // of the list being iterated.
				    for (int i = infos.Count-1; i >= 0; i--) {
					    if (infos[i].ParentSchematicId.Equals(schematicId)) {
						    childEntry.RemoveParentSchematicInfo(infos[i]);
					    }
				    }
			    }
		    }
		    
		    foreach (var parentInfo in removedEntry.GetParentSchematicsInfos()) {
			    // ChildSchematicId is read on purpose: in the parent infos of the removed entry
			    // that field holds the removed sheet itself, so this looks up the removed entry,
			    // not its parents.
			    if (schematicEntries.TryGetValue(parentInfo.ChildSchematicId, out var parentEntry)) {
				    var infos = parentEntry.GetChildSchematicsInfos();
				    for (int i = infos.Count-1; i >= 0; i--) {
					    if (infos[i].ChildSchematicId.Equals(schematicId)) {
						    parentEntry.RemoveChildSchematicInfo(infos[i]);
					    }
				    }
			    }
		    }

		    // The entry is removed only after links have been pruned, because the loops above
		    // still read removedEntry.
		    schematicEntries.Remove(schematicId);
	    }

	    /// <summary>
	    /// Tries to get an entry from within the given schematic entries which is considered the root.
	    /// </summary>
	    /// <param name="schematicEntries">Schematic entries to get the root one from.</param>
	    /// <param name="rootEntry">The entry considered the root.</param>
	    /// <returns>Returns false, if the none of the schematics was considered a root.</returns>
	    private bool TryGetRootEntry( IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntries, out SchematicEntry rootEntry) {
		    return schematicEntries.TryGetValue( RootEntryId, out rootEntry);
	    }
    }
}
