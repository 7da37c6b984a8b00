/*
 * Recomputes harness display state (harness type, its inferred flag, the harness-object flag and,
 * for ports and sheet entries, a color) on ports, sheet entries and harness entries after an edit,
 * and reports each object whose stored state actually changed. Candidates come from changed ports,
 * from every entry of changed sheet symbols and harness connectors, and from objects reached
 * through the connection links of changed signal harnesses and of the compile-mask affected ids.
 * The enumerators are lazy iterators, so collecting candidates and updating them interleave in a
 * single pass. Two lists local to one enumeration drop duplicate objects and stop any connection
 * link from being walked twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Layer2Base.Design;
using RT_SchDataModel;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Model.ScrapCompile
{
    public static class HarnessPropertiesUpdater
    {
        /// <summary>
        /// The callback is invoked only for objects whose Update overload returned true. Because
        /// the candidate sequence removes duplicate ids, each object is reported at most once per
        /// call.
        /// </summary>
        public static void Update(SchematicData schematic, CommandExecutor executor, IReadOnlyList<Layer2Id> compileMasksAffectedObjectsIds, ConnectionLinker oldConnectionLinker, Action<Layer2Id> addUpdatedObjectId)
        {
            foreach (CoreObject item in GetObjectsToAnalyze(schematic, executor, compileMasksAffectedObjectsIds, oldConnectionLinker))
            {
                if (item == null)
                {
                    continue;
                }
                // Only these three types are updated; any other object reaching the switch is
                // ignored.
                switch (item)
                {
                    case Port port:
                        {
                            if (Update(port, schematic))
                            {
                                addUpdatedObjectId(port.Id);
                            }

                            break;
                        }
                    case SheetEntry sheetEntry:
                        {
                            if (Update(sheetEntry, schematic))
                            {
                                addUpdatedObjectId(sheetEntry.Id);
                            }

                            break;
                        }
                    case HarnessEntry harnessEntry:
                        {
                            if (Update(harnessEntry, schematic))
                            {
                                addUpdatedObjectId(harnessEntry.Id);
                            }

                            break;
                        }
                }
            }
        }

        private static IEnumerable<CoreObject> GetObjectsToAnalyze(SchematicData schematic, CommandExecutor executor, IReadOnlyList<Layer2Id> compileMasksAffectedObjectsIds, ConnectionLinker oldConnectionLinker)
        {
            // Created on first use and captured by shouldObjectBeReturned, so a single list
            // removes duplicates across all the sources below.
            List<Layer2Id> returnedObjectsIds = null;
            // The filter is typed on ChangeModel<SchematicObject>, and only port changes survive
            // the projection; deleted ports are skipped.
            foreach (Port changedPort in executor.GetChanges<Port>((ChangeModel<SchematicObject> change) => !change.IsDeleted).Select((ChangeModel<Port> change) => change.GetObject()))
            {
                if (shouldObjectBeReturned(changedPort.Id))
                {
                    yield return changedPort;
                }
            }

            // Every entry of a changed sheet symbol becomes a candidate, not only the entries that
            // changed.
            foreach (SheetEntry changedSheetEntry in executor.GetChanges<SheetSymbol>((ChangeModel<SchematicObject> change) => !change.IsDeleted).SelectMany((ChangeModel<SheetSymbol> change) => change.GetObject().GetSheetEntries()))
            {
                if (shouldObjectBeReturned(changedSheetEntry.Id))
                {
                    yield return changedSheetEntry;
                }
            }

            foreach (HarnessEntry changedHarnessEntry in executor.GetChanges<HarnessConnector>((ChangeModel<SchematicObject> change) => !change.IsDeleted).SelectMany((ChangeModel<HarnessConnector> change) => change.GetObject().GetHarnessEntries()))
            {
                if (shouldObjectBeReturned(changedHarnessEntry.Id))
                {
                    yield return changedHarnessEntry;
                }
            }

            // Shared by the harness walks here and by the compile-mask walk further down, so a
            // link reached from both is expanded only once.
            List<Layer2Id> processedSignalHarnessLinksIds = null;
            foreach (ChangeModel<SignalHarness> signalHarnessChange in executor.GetChanges<SignalHarness>())
            {
                SignalHarness signalHarness = signalHarnessChange.GetObject();
                // A deleted harness is looked up in the old linker, since that holds the link it
                // belonged to; the other harnesses from that link are then walked in the current
                // schematic. For example, if the old link held A, B and C and A was deleted, B and
                // C are walked. If B and C still share one link, the walk from C is refused by
                // shouldSignalHarnessLinkBeProcessed and yields nothing.
                if (signalHarnessChange.IsDeleted)
                {
                    foreach (Layer2Id changedSignalHarnessId in oldConnectionLinker.GetConnectionLink(signalHarness.Id).GetConnectionsIds().Where((Layer2Id signalHarnessId) => signalHarnessId != signalHarness.Id))
                    {
                        foreach (CoreObject connectedObject in GetObjectsToAnalyze(changedSignalHarnessId, schematic, shouldSignalHarnessLinkBeProcessed).Where((CoreObject coreObject) => shouldObjectBeReturned(coreObject.Id)))
                        {
                            yield return connectedObject;
                        }
                    }

                    // Skips the live-link walk below, which applies only to harnesses that still
                    // exist.
                    continue;
                }

                foreach (CoreObject item in GetObjectsToAnalyze(signalHarness.Id, schematic, shouldSignalHarnessLinkBeProcessed).Where((CoreObject coreObject) => shouldObjectBeReturned(coreObject.Id)))
                {
                    yield return item;
                }
            }

            foreach (CoreObject compileMasksAffectedObject in GetObjectsToAnalyze(schematic, compileMasksAffectedObjectsIds, shouldSignalHarnessLinkBeProcessed))
            {
                if (shouldObjectBeReturned(compileMasksAffectedObject.Id))
                {
                    yield return compileMasksAffectedObject;
                }
            }

            // This check has a side effect: the first call for an id records it and returns true,
            // and every later call returns false. Each candidate therefore has to be tested
            // exactly once before it is yielded.
            bool shouldObjectBeReturned(Layer2Id objectId)
            {
                if (returnedObjectsIds == null)
                {
                    returnedObjectsIds = new List<Layer2Id>();
                }

                if (!returnedObjectsIds.Contains(objectId))
                {
                    returnedObjectsIds.Add(objectId);
                    return true;
                }

                return false;
            }

            // Same first-call-wins rule as shouldObjectBeReturned, applied to connection link ids
            // instead of object ids.
            bool shouldSignalHarnessLinkBeProcessed(Layer2Id signalHarnessLinkId)
            {
                if (processedSignalHarnessLinksIds == null)
                {
                    processedSignalHarnessLinksIds = new List<Layer2Id>();
                }

                if (!processedSignalHarnessLinksIds.Contains(signalHarnessLinkId))
                {
                    processedSignalHarnessLinksIds.Add(signalHarnessLinkId);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Resolves each compile-mask id to an object. A signal harness expands to the objects on
        /// its link. A harness connector output expands through the signal harness it connects to.
        /// A port or entry yields itself. Ids that resolve to nothing, or to any other type, are
        /// skipped.
        /// </summary>
        private static IEnumerable<CoreObject> GetObjectsToAnalyze(SchematicData schematic, IReadOnlyList<Layer2Id> compileMasksAffectedObjectsIds, Func<Layer2Id, bool> shouldSignalHarnessLinkBeProcessed)
        {
            foreach (CoreObject coreObject in compileMasksAffectedObjectsIds.Select((Layer2Id compileMasksAffectedObjectId) => schematic.GetCoreObject(compileMasksAffectedObjectId)))
            {
                if (coreObject == null)
                {
                    continue;
                }
                switch (coreObject)
                {
                    case SignalHarness signalHarness:
                        {
                            foreach (CoreObject item in GetObjectsToAnalyze(signalHarness.Id, schematic, shouldSignalHarnessLinkBeProcessed))
                            {
                                yield return item;
                            }

                            break;
                        }
                    case HarnessConnectorOutput harnessConnectorOutput:
                        {
                            Layer2Id connectionId = harnessConnectorOutput.GetConnectionId();
                            // An empty id means the output has no connection, so there is nothing
                            // to follow.
                            if (!(connectionId != Layer2Id.Empty))
                            {
                                break;
                            }

                            // If the connected object is not a signal harness, the cast gives null
                            // and nothing is yielded for this output.
                            SignalHarness connectedSignalHarness = schematic.GetObject(connectionId) as SignalHarness;
                            if (connectedSignalHarness != null)
                            {
                                foreach (CoreObject connectedObject in GetObjectsToAnalyze(connectedSignalHarness.Id, schematic, shouldSignalHarnessLinkBeProcessed))
                                {
                                    yield return connectedObject;
                                }
                            }

                            break;
                        }
                    case Port _:
                    case SheetEntry _:
                    case HarnessEntry _:
                        yield return coreObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Yields nothing if the harness has no link in the current linker, or if its link was
        /// already expanded. The link is marked as processed before any pin is yielded.
        /// </summary>
        private static IEnumerable<CoreObject> GetObjectsToAnalyze(Layer2Id signalHarnessId, SchematicData schematic, Func<Layer2Id, bool> shouldSignalHarnessLinkBeProcessed)
        {
            if (!schematic.GetConnectionLinker().TryGetConnectionLink(signalHarnessId, out var connectionLink) || !shouldSignalHarnessLinkBeProcessed(connectionLink.Id))
            {
                yield break;
            }

            foreach (PinBase connectedPin in connectionLink.GetConnectedPins(schematic))
            {
                // A pin owned by a port yields the port. Any other pin is yielded only if it is
                // itself a BasicEntry and not a HarnessConnectorOutput. Masked ports and entries
                // are left out in both cases.
                Port port;
                if ((port = connectedPin.OwnerObject as Port) != null)
                {
                    if (!schematic.IsMasked(port))
                    {
                        yield return port;
                    }
                }
                else if (connectedPin is BasicEntry basicEntry && !(basicEntry is HarnessConnectorOutput) && !schematic.IsMasked(basicEntry))
                {
                    yield return basicEntry;
                }
            }
        }

        /// <summary>
        /// Returns false without any change if the port's data owner is not an ISchPort. Otherwise
        /// each calculated value is compared with the stored state, and only the fields that differ
        /// are written.
        /// </summary>
        private static bool Update(Port port, SchematicData schematic)
        {
            if (!(((ISchDataObject)port.SchData).GetOwner() is ISchPort schPort))
            {
                return false;
            }

            bool updated = false;
            (string harnessType, bool harnessTypeInferred, bool isHarnessObject, uint harnessColor) tuple = HarnessPropertiesCalculator.Calculate(port, schematic);
            // The harness type is compared without regard to case. A stored "Bus" against a
            // calculated "BUS" is neither rewritten nor reported.
            if (!tuple.harnessType.Equals(schPort.GetState_HarnessType(), StringComparison.OrdinalIgnoreCase))
            {
                schPort.SetState_HarnessType(tuple.harnessType);
                updated = true;
            }

            if (tuple.harnessTypeInferred != schPort.GetState_HarnessTypeInferred())
            {
                schPort.SetState_HarnessTypeInferred(tuple.harnessTypeInferred);
                updated = true;
            }

            if (tuple.isHarnessObject != schPort.GetState_IsHarnessObject())
            {
                schPort.SetState_IsHarnessObject(tuple.isHarnessObject);
                updated = true;
            }

            if (tuple.harnessColor != schPort.GetState_HarnessColor())
            {
                schPort.SetState_HarnessColor(tuple.harnessColor);
                updated = true;
            }

            // Invalidates the graphics once, however many fields changed.
            if (updated)
            {
                schPort.GraphicallyInvalidate();
            }

            return updated;
        }

        /// <summary>
        /// Follows the same compare-then-write logic as the port overload, using the sheet entry's
        /// ISchSheetEntry owner.
        /// </summary>
        private static bool Update(SheetEntry sheetEntry, SchematicData schematic)
        {
            if (!(((ISchDataObject)sheetEntry.SchData).GetOwner() is ISchSheetEntry schSheetEntry))
            {
                return false;
            }

            bool updated = false;
            (string harnessType, bool harnessTypeInferred, bool isHarnessObject, uint harnessColor) tuple = HarnessPropertiesCalculator.Calculate(sheetEntry, schematic);
            if (!tuple.harnessType.Equals(schSheetEntry.GetState_HarnessType(), StringComparison.OrdinalIgnoreCase))
            {
                schSheetEntry.SetState_HarnessType(tuple.harnessType);
                updated = true;
            }

            if (tuple.harnessTypeInferred != schSheetEntry.GetState_HarnessTypeInferred())
            {
                schSheetEntry.SetState_HarnessTypeInferred(tuple.harnessTypeInferred);
                updated = true;
            }

            if (tuple.isHarnessObject != schSheetEntry.GetState_IsHarnessObject())
            {
                schSheetEntry.SetState_IsHarnessObject(tuple.isHarnessObject);
                updated = true;
            }

            if (tuple.harnessColor != schSheetEntry.GetState_HarnessColor())
            {
                schSheetEntry.SetState_HarnessColor(tuple.harnessColor);
                updated = true;
            }

            if (updated)
            {
                schSheetEntry.GraphicallyInvalidate();
            }

            return updated;
        }

        /// <summary>
        /// Follows the same logic as the other overloads, but the harness entry's calculation has
        /// no color, so only three fields are compared.
        /// </summary>
        private static bool Update(HarnessEntry harnessEntry, SchematicData schematic)
        {
            if (!(((ISchDataObject)harnessEntry.SchData).GetOwner() is ISchHarnessEntry schHarnessEntry))
            {
                return false;
            }

            bool updated = false;
            (string harnessType, bool harnessTypeInferred, bool isHarnessObject) tuple = HarnessPropertiesCalculator.Calculate(harnessEntry, schematic);
            if (!tuple.harnessType.Equals(schHarnessEntry.GetState_HarnessType(), StringComparison.OrdinalIgnoreCase))
            {
                schHarnessEntry.SetState_HarnessType(tuple.harnessType);
                updated = true;
            }

            if (tuple.harnessTypeInferred != schHarnessEntry.GetState_HarnessTypeInferred())
            {
                schHarnessEntry.SetState_HarnessTypeInferred(tuple.harnessTypeInferred);
                updated = true;
            }

            if (tuple.isHarnessObject != schHarnessEntry.GetState_IsHarnessObject())
            {
                schHarnessEntry.SetState_IsHarnessObject(tuple.isHarnessObject);
                updated = true;
            }

            if (updated)
            {
                schHarnessEntry.GraphicallyInvalidate();
            }

            return updated;
        }
    }
}
