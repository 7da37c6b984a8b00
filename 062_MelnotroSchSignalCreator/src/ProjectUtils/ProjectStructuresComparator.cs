/*
 * Compares two project builds and reports their differences as combined flags of
 * ProjectStructuresDifferences. The public Compare runs two independent checks and ORs their flags
 * together. One check walks the parent and child link lists of every schematic entry; the other
 * compares the sets of schematic ids and, for shared ids, their sheet data instance ids. Within
 * the entry check, the first mismatch ends the scan, so the result says that entries differ but
 * not how many.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.SignalCreator.ProjectUtils {

	/// <summary>
	/// The class that is able to find and compare differences between two instances of the same type.
	/// It is not able to find all types of differences, but it can be quite useful at the development to assure that changes were implemented correctly.
	/// Typically, it is not used at the runtime of the Preprocessor.
	///
	/// Following classes are supported for comparison:
	/// - ProjectStructure
	/// - ISchematicsCollection
	/// </summary>
	public static class ProjectStructuresComparator
	{
		/// <summary>
		/// Returns eNone when both checks pass; for example, one changed link plus an id present
		/// only in schematics2 gives eDifferentSchematicEntries | eSchematicsRemoved.
		/// </summary>
		public static ProjectStructuresDifferences Compare( ProjectStructure projectStructure1, ProjectStructure projectStructure2, ISchematicsCollection schematics1, ISchematicsCollection schematics2)
		{
			ProjectStructuresDifferences differences = ProjectStructuresDifferences.eNone;
			if( !Compare( projectStructure1, projectStructure2, out var structureDiffs) ) {
				differences |= structureDiffs;
			}
			if( !Compare( schematics1, schematics2, out var schematicDiffs) ) {
				differences |= schematicDiffs;
			}
			return differences;
		}
		
		private static bool Compare( ProjectStructure projectStructure1, ProjectStructure projectStructure2, out ProjectStructuresDifferences differences)
		{
			differences = ProjectStructuresDifferences.eNone;
			bool bSame = true;
			// Only SchematicEntriesWithIgnores is read, so no other member of ProjectStructure
			// affects the result.
			if( !Compare( projectStructure1.SchematicEntriesWithIgnores, projectStructure2.SchematicEntriesWithIgnores ) ) {
				bSame = false;
				differences |= ProjectStructuresDifferences.eDifferentSchematicEntries;
			}
			return bSame;
		}
		
		private static bool Compare( IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntriesWithIgnores1, IReadOnlyDictionary<Layer2Id, SchematicEntry> schematicEntriesWithIgnores2) {
			bool bSame = true;
			// With equal counts, finding every key of the first dictionary in the second is enough
			// to prove both key sets are equal, because dictionary keys are unique.
			if( schematicEntriesWithIgnores1.Count != schematicEntriesWithIgnores2.Count) {
				bSame = false;
			} else {
				foreach (KeyValuePair<Layer2Id, SchematicEntry> e1 in schematicEntriesWithIgnores1) {
					if( !schematicEntriesWithIgnores2.TryGetValue( e1.Key, out var schematicEntry2) ) {
						bSame = false;
						break;
					}
					if( !Compare(e1.Value, schematicEntry2) ) {
						bSame = false;
						break;
					}
				}
			}
			return bSame;
		}
		
		private static bool Compare( SchematicEntry schematicEntry1, SchematicEntry schematicEntry2) {
			bool bSame = true;
				
			var parentInfos1 = schematicEntry1.GetParentSchematicsInfos();
			var parentInfos2 = schematicEntry2.GetParentSchematicsInfos();
			// Child infos are checked only when the parent infos match, since a mismatch in either
			// gives the same false result.
			if( !Compare( parentInfos1, parentInfos2 ) ) {
				bSame = false;
			} else {
				var childInfos1 = schematicEntry1.GetChildSchematicsInfos();
				var childInfos2 = schematicEntry2.GetChildSchematicsInfos();
				if( !Compare( childInfos1, childInfos2 ) ) {
					bSame = false;
				}
			}
			return bSame;
		}
		
		private static bool Compare( IReadOnlyList<SchematicEntryInfo> schematicsInfos1, IReadOnlyList<SchematicEntryInfo> schematicsInfos2) {
			bool bSame = true;
			if( schematicsInfos1.Count != schematicsInfos2.Count) {
				bSame = false;
			} else {
				// Infos are paired by position, so the same infos in a different order count as a
				// difference.
				for (int i = 0; i < schematicsInfos1.Count; i++) {
					SchematicEntryInfo info1 = schematicsInfos1[i];
					SchematicEntryInfo info2 = schematicsInfos2[i];
					if( info1.ParentSchematicId != info2.ParentSchematicId
					    || info1.ChildSchematicId != info2.ChildSchematicId
					    || info1.ParentSheetSymbolId != info2.ParentSheetSymbolId
					    || !string.Equals( info1.InstanceName, info2.InstanceName)
					    || info1.ChannelIndex != info2.ChannelIndex
					    || info1.ChannelValue != info2.ChannelValue
					) {
						bSame = false;
						break;
					}
				}
				
			}
			return bSame;
		}
		
		private static bool Compare( ISchematicsCollection schematics1, ISchematicsCollection schematics2, out ProjectStructuresDifferences differences) {
			differences = ProjectStructuresDifferences.eNone;
			
			// Each direction is checked on its own, so eSchematicsAdded and eSchematicsRemoved can
			// both be set when each collection has ids the other lacks.
			if( schematics1.Ids.Except( schematics2.Ids ).Any()) {
				differences |= ProjectStructuresDifferences.eSchematicsAdded;
			}
			if( schematics2.Ids.Except( schematics1.Ids ).Any()) {
				differences |= ProjectStructuresDifferences.eSchematicsRemoved;
			}
			// Only ids present in both collections are checked here, so a schematic whose links
			// are unchanged is still flagged when its SchDataInstanceId differs.
			foreach (Layer2Id id in schematics1.Ids.Intersect( schematics2.Ids ) ) {
				var id1 = schematics1.Get(id).SchDataInstanceId;
				var id2 = schematics2.Get(id).SchDataInstanceId;
				if (id1 != id2) {
					differences |= ProjectStructuresDifferences.eDifferentSchDataSheets;
				}
			}
			// The out flags are filled either way; the bool is true only when no flag was set.
			return differences == ProjectStructuresDifferences.eNone;
		}
	}

}
