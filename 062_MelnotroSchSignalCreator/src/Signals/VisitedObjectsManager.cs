using System.Collections.Generic;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Rt_Schematic;
using Melnotro.Sch.SignalCreator.Project;
using System;

namespace Melnotro.Sch.SignalCreator.Signals
{
    /// <summary>
    /// Tracks visited objects for the current enumeration and keeps global maps that persist across
    /// Clear, so an equal object met later resolves to the first instance seen.
    /// </summary>
    public class VisitedObjectsManager
    {
        /// <summary>
        /// Maps each object to the first equal instance ever visited; it is never cleared, so it
        /// lasts for the whole lifetime of the manager.
        /// </summary>
        private readonly Dictionary<ObjectInfo, ObjectInfo> globalVisitedObjectsMap = new Dictionary<ObjectInfo, ObjectInfo>();
        /// <summary>
        /// Keyed by the Layer3Id of a replaced duplicate, holding the canonical object that
        /// replaced it.
        /// </summary>
        private readonly Dictionary<Layer3Id, ObjectInfo> globalUpdatedObjectsMap = new Dictionary<Layer3Id, ObjectInfo>();
        private HashSet<ObjectInfo> visitedObjects = new HashSet<ObjectInfo>();

        public void Clear()
        {
            // A set that has grown past 16 entries is replaced rather than cleared, so a large
            // internal array is not kept for later, smaller passes.
            if (visitedObjects.Count > 16)
            {
                visitedObjects = new HashSet<ObjectInfo>();
            }
            else
            {
                visitedObjects.Clear();
            }
        }

        /// <summary>Match <see cref="ObjectInfo"/> instances in the current enumeration tracking the already visited objects</summary>
        /// <param name="objectToVisit">the object to be visited</param>
        /// <returns><value>true</value> if the given object does not exist in the already visited objects otherwise return <value>false</value></returns>
        public bool Visit(ObjectInfo objectToVisit)
        {
            return VisitInternal(objectToVisit);
        }

        /// <summary>Match <see cref="ObjectInfo"/> instances in the current enumeration tracking the already visited objects</summary>
        /// <param name="type">type of visited object</param>
        /// <param name="value">the object to be visited</param>
        /// <param name="hierarchyPath">Hierarchy path of <paramref name="value"/></param>
        /// <returns><value>true</value> if the given object does not exist in the already visited objects otherwise return <value>false</value></returns>
        public bool Visit(TObjectId type, CoreObject value, HierarchyPath hierarchyPath, int? busSignalIndex = null, HarnessEntriesPath harnessEntriesPath = null, int? repeatValue = null)
        {
            // Each call builds a fresh ObjectInfo with a new Layer3Id, so a match depends on
            // ObjectInfo equality and not on the id.
            return VisitInternal(new ObjectInfo(Layer3Id.Create(), type, value, hierarchyPath, busSignalIndex, harnessEntriesPath, repeatValue));
        }

        private bool VisitInternal(ObjectInfo objectToVisit)
        {
            // Add returns false when an equal object is already in the set, so a repeat visit in
            // the same pass returns false.
            if (visitedObjects.Add(objectToVisit))
            {
                // An equal object seen in an earlier pass is swapped in, so the current set holds
                // the canonical instance and not the new copy.
                if (globalVisitedObjectsMap.TryGetValue(objectToVisit, out var globalReplacedObject))
                {
                    // Remove matches by equality, so it drops the new copy before the canonical
                    // instance is added.
                    visitedObjects.Remove(objectToVisit);
                    visitedObjects.Add(globalReplacedObject);
                }
                else
                {
                    globalVisitedObjectsMap.Add(objectToVisit, objectToVisit);
                }

                // Returns true for a new visit in this pass even when the stored instance came
                // from an earlier pass.
                return true;
            }

            return false;
        }

        /// <summary>
        ///     For Ports ObjectInfos that we matched with a Sheetentry ObjectInfo, we link the Port directly to the SheetEntry's
        ///     parent Port.
        ///     We also link the SheetEntry to a LinkPort which only holds a Layer3ID and then is updated after the Match is done.
        /// </summary>
        /// <param name="objectToUse"></param>
        public void UpdateIfNeeded(ObjectInfo objectToUse)
        {
            switch (objectToUse)
            {
                // Runs only when this port is a duplicate whose canonical port has no sheet-entry
                // link yet, so each canonical port is linked at most once.
                case PortInfo portInfo when portInfo.LinkSheetEntry != null && globalVisitedObjectsMap.TryGetValue(portInfo, out var matchedObject) && matchedObject is PortInfo portInfoMatched && portInfoMatched.LinkSheetEntry == null:
                    // Dictionary.Add throws if the same duplicate id is processed twice.
                    globalUpdatedObjectsMap.Add(portInfo.Id, portInfoMatched);
                    // When the linked sheet entry was itself replaced earlier, the link points at
                    // its canonical instance instead.
                    portInfoMatched.SetLinkSheetEntry(globalUpdatedObjectsMap.TryGetValue(portInfo.LinkSheetEntry.Id, out var parentSheetEntry) && parentSheetEntry is SheetEntryInfo linkSheetEntry ? linkSheetEntry : portInfo.LinkSheetEntry);
                    // Redirects the back-link only when the sheet entry still points at the
                    // duplicate port, which keeps the pair symmetric.
                    if (portInfoMatched.LinkSheetEntry.LinkPort.Id.Equals(portInfo.Id))
                    {
                        portInfoMatched.LinkSheetEntry.SetLinkPort(portInfoMatched);
                    }

                    break;

                // Mirror of the port case, with the roles of port and sheet entry swapped.
                case SheetEntryInfo sheetEntryInfo when sheetEntryInfo.LinkPort != null && globalVisitedObjectsMap.TryGetValue(sheetEntryInfo, out var matchedSheetEntry) && matchedSheetEntry is SheetEntryInfo { LinkPort: null } sheetEntry:
                    globalUpdatedObjectsMap.Add(sheetEntryInfo.Id, sheetEntry);
                    sheetEntry.SetLinkPort(globalUpdatedObjectsMap.TryGetValue(sheetEntryInfo.LinkPort.Id, out var parentPort) && parentPort is PortInfo linkPort ? linkPort : sheetEntryInfo.LinkPort);
                    // This dereferences the sheet entry's LinkPort.LinkSheetEntry, so that link
                    // must be set by this point.
                    if (sheetEntry.LinkPort.LinkSheetEntry.Id.Equals(sheetEntryInfo.Id))
                    {
                        sheetEntry.LinkPort.SetLinkSheetEntry(sheetEntry);
                    }

                    break;
            }
        }

        public bool Contains(ObjectInfo objectToCheck)
        {
            return visitedObjects.Contains(objectToCheck);
        }

        public IEnumerable<ObjectInfo> GetVisitedObjects()
        {
            return visitedObjects;
        }
    }
}
