/*
 * Compares an original schematic (schematic1, "SCH (org)") with a new one (schematic2, "SCH
 * (new)") and collects a readable line for each difference. Connections come first: each new
 * connection is matched to an original one by ID, or, for an empty connection whose ID is missing,
 * by type and junction location within the connectivity tolerance. A shared CompareVisitor judges
 * each pair and reports which connection IDs it handled, and those IDs are struck from two pending
 * sets. Whatever is left is reported once per connection link, and then other objects, compile
 * masks and blankets are matched by ID or value. GetDifferencesList returns null until Compare has
 * run.
 */
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Core.DesignUtils
{
    /// <summary>
    /// Holds the two schematics and the results of the last Compare call.
    /// </summary>
    public class SchematicDataComparator
    {
        private readonly SchematicData schematic1;
        private readonly SchematicData schematic2;
        private readonly bool saveComparisonDetails;

        /// <summary>
        /// Rebuilt by each Compare call, so lines from an earlier run never carry over.
        /// </summary>
        private List<string> differencesList;
        /// <summary>
        /// None of the three flags is written by this class's own comparison code, only through the
        /// public setters. Compare hands this instance to CompareVisitor.
        /// </summary>
        private bool foundNetSegmentsDifference;
        private bool foundBusSegmentsDifference;
        private bool foundSignalHarnessSegmentsDifference;


        /// <summary>
        /// saveComparisonDetails asks for full exporter snapshots of each differing item, but only
        /// when a debug access is available.
        /// </summary>
        public SchematicDataComparator(SchematicData schematic1, SchematicData schematic2, bool saveComparisonDetails)
        {
            this.schematic1 = schematic1;
            this.schematic2 = schematic2;
            this.saveComparisonDetails = saveComparisonDetails;
        }

        public List<string> GetDifferencesList()
        {
            return differencesList;
        }

        public bool GetFoundNetSegmentsDifference()
        {
            return foundNetSegmentsDifference;
        }

        public void SetFoundNetSegmentsDifference(bool foundNetSegmentsDifference)
        {
            this.foundNetSegmentsDifference = foundNetSegmentsDifference;
        }

        public bool GetFoundBusSegmentsDifference()
        {
            return foundBusSegmentsDifference;
        }

        public void SetFoundBusSegmentsDifference(bool foundBusSegmentsDifference)
        {
            this.foundBusSegmentsDifference = foundBusSegmentsDifference;
        }

        public bool GetFoundSignalHarnessSegmentsDifference()
        {
            return foundSignalHarnessSegmentsDifference;
        }

        public void SetFoundSignalHarnessSegmentsDifference(bool foundSignalHarnessSegmentsDifference)
        {
            this.foundSignalHarnessSegmentsDifference = foundSignalHarnessSegmentsDifference;
        }

        /// <summary>
        /// Returns true only when the connection, object, compile mask and blanket checks all added
        /// no lines.
        /// </summary>
        public bool Compare()
        {
            differencesList = new List<string>();
            CompareVisitor visitor = new CompareVisitor(this);
            visitor.SetSchematics(schematic1, schematic2);

            // Iterates the new schematic's connections. The two ID sets act as pending lists that
            // shrink as the visitor reports the connections it has processed.
            List<Connection> connectionModels = schematic2.GetObjectsByType<Connection>().ToList();

            HashSet<Layer2Id> connectionIds = new HashSet<Layer2Id>(
                    schematic1.GetObjectsByType<Connection>().Select(obj => obj.Id));
            HashSet<Layer2Id> connectionModelsIds = new HashSet<Layer2Id>(
                    connectionModels.Select(obj => obj.Id));

            // Only schematic1's tolerance is used, even though locations from both schematics are
            // compared.
            int connectionTolerance = schematic1.GetConnectivityTolerance();
            foreach (Connection connectionModel in connectionModels)
            {
                Layer2Id connectionModelId = connectionModel.Id;

                if (!connectionIds.Contains(connectionModelId))
                {
                    // Only empty connections can be matched by location. Any other connection with
                    // an unknown ID stays in connectionModelsIds and is later reported as existing
                    // only in the new schematic.
                    if (!(connectionModel is IConnectionEmpty))
                        continue;

                    Point connectionModelLocation = connectionModel.GetJunctions().First().Location;
                    // Scans only original connections still pending and takes the first match, so
                    // a connection already consumed by the visitor cannot be paired twice.
                    foreach (Layer2Id connectionId in connectionIds)
                    {
                        Connection connection = schematic1.GetObject<Connection>(connectionId);
                        if (connection is IConnectionEmpty
                            && connection.GetConnectionType() == connectionModel.GetConnectionType()
                            && GeometryExtensions.AreConnected(connection.GetJunctions().First().Location, connectionModelLocation, connectionTolerance))
                        {
                            connectionModelId = connectionId;
                            break;
                        }
                    }

                    // The ID is unchanged when no original connection matched, so this connection
                    // is skipped and left to the extra-connection report below.
                    if (connectionModelId == connectionModel.Id)
                        continue;
                }

                // The visitor is loaded with the original object and then accepted by the new one.
                // That sets EqualsObjects and the processed ID lists read below.
                visitor.SetObject(schematic1.GetObject(connectionModelId));
                connectionModel.Accept(visitor);

                if (!visitor.EqualsObjects)
                {
                    // The two lookups use different IDs: the matched original ID and the new
                    // connection's own ID, which differ when the pair was found by location.
                    ConnectionLink comparedConnectionLink = schematic1.GetConnectionLink(connectionModelId);
                    ConnectionLink connectionModelLink = schematic2.GetConnectionLink(connectionModel.Id);

                    // Without both the flag and a debug access, only the one-line summary in the
                    // else branch is written.
                    if (saveComparisonDetails && DebugAdapter.Instance.Access != null)
                    {
                        differencesList.Add(new string('-', 120));
                        differencesList.Add(string.Format("ConnectionLink ({0}) with ID = {1} ({2} in SCH (new)) has differences between SCH (org) & SCH (new)",
                            comparedConnectionLink.GetConnectionsType(), comparedConnectionLink.Id.ToString(), connectionModelLink.Id.ToString()));
                        differencesList.Add(new string('-', 120));

                        IModelExporter comparedExporter = DebugAdapter.Instance.Access?.CreateModelExporter(schematic1.GetCoreObject);
                        differencesList.Add(string.Format("ConnectionLink (ID:{0}) in SCH (org):", comparedConnectionLink.Id.ToString()));
                        // Connection IDs are sorted so the snapshot order does not depend on the
                        // order the link stores them in.
                        foreach (var id in comparedConnectionLink.GetConnectionsIds().OrderBy(x => x))
                            schematic1.GetObject(id)?.Accept(comparedExporter);
                        differencesList.AddRange(comparedExporter.GetModelSnapshot());

                        differencesList.Add(new string('-', 120));

                        IModelExporter modelExporter = DebugAdapter.Instance.Access?.CreateModelExporter(schematic2.GetCoreObject);
                        differencesList.Add(string.Format("ConnectionLink (ID:{0}) in SCH (new):", connectionModelLink.Id.ToString()));
                        foreach (var id in connectionModelLink.GetConnectionsIds().OrderBy(x => x))
                            schematic2.GetObject(id)?.Accept(modelExporter);
                        differencesList.AddRange(modelExporter.GetModelSnapshot());
                    }
                    else
                    {
                        differencesList.Add(string.Format("ConnectionLink ({0}) with ID = {1} ({2} in SCH (new)) has differences between SCH (org) & SCH (new)",
                            comparedConnectionLink.GetConnectionsType(), comparedConnectionLink.Id.ToString(), connectionModelLink.Id.ToString()));
                    }
                }

                // Removal changes only the later leftover reports and the location scan. The loop
                // itself still visits every new connection, including others in the same link.
                foreach (var compareConnectionId in visitor.ProcessedConnectionsIds1)
                    connectionIds.Remove(compareConnectionId);

                foreach (var connectionModelId2 in visitor.ProcessedConnectionsIds2)
                    connectionModelsIds.Remove(connectionModelId2);
            }

            // Leftover original connections are grouped by link, and Add returns false for a link
            // already reported. For example, three unmatched connections in one link produce one
            // line.
            var connectionLinkIds1Set = new HashSet<Layer2Id>();
            foreach (Layer2Id connectionId in connectionIds)
            {
                Layer2Id connectionLinkId = schematic1.GetConnectionLink(connectionId).Id;
                if (!connectionLinkIds1Set.Add(connectionLinkId))
                    continue;

                differencesList.Add(string.Format("SCH (org) has ConnectionLink ({0}) that doesn't occur in SCH (new) ({1})",
                    (schematic1.GetObject(connectionId) as Connection)?.GetConnectionType().ToString(), connectionLinkId.ToString()));
            }

            var connectionLinkIds2Set = new HashSet<Layer2Id>();
            foreach (Layer2Id connectionModelId in connectionModelsIds)
            {
                Layer2Id connectionLinkId = schematic2.GetConnectionLink(connectionModelId).Id;
                if (!connectionLinkIds2Set.Add(connectionLinkId))
                    continue;

                differencesList.Add(string.Format("SCH (new) has ConnectionLink ({0}) that doesn't occur in SCH (org) ({1})",
                    (schematic2.GetObject(connectionModelId) as Connection)?.GetConnectionType().ToString(), connectionLinkId.ToString()));
            }

            // Remove both tests membership and consumes the ID, so after the loop the set holds
            // only IDs found solely in the original.
            HashSet<Layer2Id> schematicObjectIds = new HashSet<Layer2Id>(
                    schematic1.GetObjects().Where(obj => !(obj is Connection)).Select(obj => obj.Id));
            foreach (SchematicObject schematicObject in schematic2.GetObjects().Where(obj => !(obj is Connection)))
            {
                if (!schematicObjectIds.Remove(schematicObject.Id))
                {
                    differencesList.Add(string.Format("SCH (new) has object ({0}) with ID that doesn't occur in SCH (org) ({1})",
                        schematicObject.GetType().Name, schematicObject.Id.ToString()));
                    continue;
                }

                // The same visitor is reused, and SetObject swaps in the original object with the
                // same ID before each comparison.
                visitor.SetObject(schematic1.GetObject(schematicObject.Id));
                schematicObject.Accept(visitor);
                if (!visitor.EqualsObjects)
                {
                    SchematicObject comparedObject = schematic1.GetObject(schematicObject.Id);

                    if (saveComparisonDetails && DebugAdapter.Instance.Access != null)
                    {
                        differencesList.Add(new string('-', 120));
                        differencesList.Add(string.Format("Object ({0}) with ID = {1} has differences between SCH (org) & SCH (new)",
                            comparedObject.GetType().Name, comparedObject.Id.ToString()));
                        differencesList.Add(new string('-', 120));

                        IModelExporter modelExporter = DebugAdapter.Instance.Access?.CreateModelExporter(schematic1.GetCoreObject);
                        comparedObject.Accept(modelExporter);
                        differencesList.Add(string.Format("{0} (ID:{1}) in SCH (org):", comparedObject.GetType().Name, comparedObject.Id.ToString()));
                        differencesList.AddRange(modelExporter.GetModelSnapshot());

                        differencesList.Add(new string('-', 120));

                        IModelExporter modelInstance2exporter = DebugAdapter.Instance.Access?.CreateModelExporter(schematic2.GetCoreObject);
                        schematicObject.Accept(modelInstance2exporter);
                        differencesList.Add(string.Format("{0} (ID:{1}) in SCH (new):", schematicObject.GetType().Name, schematicObject.Id.ToString()));
                        differencesList.AddRange(modelInstance2exporter.GetModelSnapshot());
                    }
                    else
                    {
                        differencesList.Add(string.Format("Object ({0}) with ID = {1} has differences between SCH (org) & SCH (new)",
                            comparedObject.GetType().Name, comparedObject.Id.ToString()));
                    }
                }
            }

            // IDs left over were never matched by any new object.
            foreach (Layer2Id schematicObjectId in schematicObjectIds)
            {
                differencesList.Add(string.Format("SCH (org) has object ({0}) with ID that doesn't occur in SCH (new) ({1})",
                    schematic1.GetObject(schematicObjectId).GetType().Name, schematicObjectId.ToString()));
            }

            // Compile-mask and blanket differences are appended last and also count toward the
            // return value.
            CheckCompileMasksList();
            CheckBlanketsList();

            return (differencesList.Count == 0);
        }

        private void CheckCompileMasksList()
        {
            // Boxes are compared by value through the HashSet, and duplicates in the original
            // collapse into one entry. For example, with org {A} and new {A, A}, the second A
            // finds nothing to remove and is reported as extra.
            var compileMasksSet = new HashSet<Box2>(schematic1.GetCompileMasksCollector().GetCompileMasks());
            var compileMasks2 = schematic2.GetCompileMasksCollector().GetCompileMasks();
            foreach (var box in compileMasks2)
            {
                if (!compileMasksSet.Remove(box))
                {
                    differencesList.Add(string.Format("SCH (new) has extra compile mask on compile masks list that doesn't occur in SCH (org) ({0}, {1})",
                        box.Min, box.Max));
                }
            }

            foreach (var box in compileMasksSet)
            {
                differencesList.Add(string.Format("SCH (org) has extra compile mask on compile masks list that doesn't occur in SCH (new) ({0}, {1})",
                    box.Min, box.Max));
            }
        }

        private void CheckBlanketsList()
        {
            // Blankets are matched by ID only; their contents are not compared here.
            var blanketIdsSet = new HashSet<Layer2Id>(schematic1.GetBlankets().Select(b => b.Id));
            var blankets2 = schematic2.GetBlankets();
            foreach (var blanket in blankets2)
            {
                if (!blanketIdsSet.Remove(blanket.Id))
                {
                    differencesList.Add(string.Format("SCH (new) has extra blanket on blankets list with ID that doesn't occur in SCH (org) ({0})",
                        blanket.Id));
                }
            }

            foreach (var blanketId in blanketIdsSet)
            {
                differencesList.Add(string.Format("SCH (org) has extra blanket on blankets list with ID that doesn't occur in SCH (new) ({0})",
                    blanketId));
            }
        }
    }
}
