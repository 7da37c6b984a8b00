/*
 * Refreshes the compilation-masked display state of schematic objects after an editing command.
 * The calculator only asks SchematicData whether an object or a wire segment is masked. The
 * updater compares that answer with the state stored on each object's graphical owner, and only
 * when they differ does it write the state back, invalidate the drawing and report the object's id
 * through the callback. ComponentsAllPinCountsUpdater follows the same report-on-change pattern
 * for the pin counts of parts changed by the command.
 */
using System;
using System.Linq;

using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Utils;

using RT_SchDataModel;

using SCHInterfaces;

namespace Melnotro.Sch.Core.Model.ScrapCompile
{
    public static class CompileMaskPropertiesCalculator
    {
        public static bool CalculateCompilationMasked(CoreObject coreObject, SchematicData schematic)
        {
            return schematic.IsMasked(coreObject);
        }

        public static bool CalculateCompilationMaskedSegment(Segment segment, SchematicData schematic)
        {
            return schematic.IsMasked(segment);
        }
    }

    public static class CompileMaskPropertiesUpdater
    {
        public static void Update(SchematicData schematic, Editor.CommandExecutor executor, Action<Layer2Id> addUpdatedObjectId)
        {
            // A change to any compile mask can alter the masked state of objects the command never
            // touched, so in that case every object is re-checked; otherwise only objects changed
            // and not deleted by the command are checked.
            if (executor.GetChanges<CompileMask>().Any() || executor.GetChanges<CompileMaskCollapsed>().Any())
            {
                foreach (var schematicObject in schematic.GetObjects())
                {
                    Update(schematicObject, schematic, addUpdatedObjectId);
                }
            }
            else
            {
                foreach (var schematicObject in executor.GetChanges(change => !change.IsDeleted).Select(change => change.GetObject()))
                {
                    Update(schematicObject, schematic, addUpdatedObjectId);
                }
            }
        }

        private static void Update(SchematicObject schematicObject, SchematicData schematic, Action<Layer2Id> addUpdatedObjectId)
        {
            if (schematicObject is Connection connection)
            {
                Update(connection, schematic, addUpdatedObjectId);
                return;
            }

            // Objects with no SchData, or whose owner is not a graphical object, have no masked
            // state to keep in sync and are skipped.
            if (!(((ISchDataObject)schematicObject.SchData)?.GetOwner() is IGraphicalObject schCoreObject))
            {
                return;
            }

            var part = schematicObject as PartBase;

            var isMasked = CompileMaskPropertiesCalculator.CalculateCompilationMasked(schematicObject, schematic);
            if (isMasked != schCoreObject.GetState_CompilationMasked())
            {
                schCoreObject.SetState_CompilationMasked(isMasked);
                schCoreObject.GraphicallyInvalidate();
                addUpdatedObjectId.Invoke(schematicObject.Id);
                // When a part's own state flips, its pins are reported too if they carry SchData
                // or are harness connector outputs, although their own state is not recomputed in
                // this branch.
                if (part != null)
                {
                    part.GetPinsBase(false).Where(pinBase => pinBase.GetSchData() != null || pinBase is HarnessConnectorOutput).ForEach(pinBase => addUpdatedObjectId.Invoke(pinBase.Id));
                }
            }

            // A pin can be masked while its part is not, so the pins of an unmasked part are
            // checked one by one; for a masked part this loop is skipped.
            if (part != null && !isMasked)
            {
                foreach (PinBase pinBase in part.GetPinsBase(true))
                {
                    if (!(((ISchDataObject)pinBase.GetSchData())?.GetOwner() is IGraphicalObject schCoreObjectPin))
                    {
                        // A harness connector output with no graphical owner is still reported on
                        // every pass, while other pins of that kind are skipped.
                        if (pinBase is HarnessConnectorOutput)
                        {
                            addUpdatedObjectId.Invoke(pinBase.Id);
                        }

                        continue;
                    }

                    isMasked = CompileMaskPropertiesCalculator.CalculateCompilationMasked(pinBase, schematic);
                    if (isMasked != schCoreObjectPin.GetState_CompilationMasked())
                    {
                        schCoreObjectPin.SetState_CompilationMasked(isMasked);
                        schCoreObjectPin.GraphicallyInvalidate();
                        addUpdatedObjectId.Invoke(pinBase.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Each wire segment keeps its own masked flag, but the wire is invalidated and reported
        /// only once, however many segments changed.
        /// </summary>
        private static void Update(Connection connection, SchematicData schematic, Action<Layer2Id> addUpdatedObjectId)
        {
            if (!(((ISchDataObject)connection.SchData)?.GetOwner() is IWire schWire))
            {
                return;
            }

            var segmentIndex = 0;
            var modified = false;

            foreach (Segment segment in connection.GetSegments(true))
            {
                // The index is incremented before use, so segment numbering handed to the wire
                // starts at 1 and the third segment gets index 3.
                segmentIndex++;

                var isMasked = CompileMaskPropertiesCalculator.CalculateCompilationMaskedSegment(segment, schematic);
                if (isMasked != schWire.GetState_CompilationMaskedSegment(segmentIndex))
                {
                    schWire.SetState_CompilationMaskedSegment(segmentIndex, isMasked);
                    modified = true;
                }
            }

            if (modified)
            {
                schWire.GraphicallyInvalidate();
                addUpdatedObjectId.Invoke(connection.Id);
            }
        }
    }

    public static class ComponentsAllPinCountsUpdater
    {
        public static void Update(Editor.CommandExecutor executor, Action<Layer2Id> addUpdatedObjectId)
        {
            // Only parts changed and not deleted by the command are considered.
            foreach (Part part in executor.GetChanges<Part>(change => !change.IsDeleted).Select(change => change.GetObject()))
            {
                SchComponent schComponent = ((ISchDataObject)part.SchData).GetOwner() as SchComponent;
                var component = schComponent;
                // Only components whose raw count is zero are recomputed. The part is reported
                // only when the recomputed count is nonzero, so a count that stays zero is
                // recomputed on every call but never reported.
                if (component != null && component.GetAllPinCountRaw() == 0)
                {
                    component.UpdateAllPinCount();
                    if (component.GetAllPinCountRaw() != 0)
                    {
                        addUpdatedObjectId.Invoke(part.Id);
                    }
                }
            }
        }
    }
}
