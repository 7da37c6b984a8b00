/*
 * Edits graphical objects in place: the objects behind the chosen data objects are moved, rotated,
 * mirrored or snapped directly, and a replica taken when each object first joins the edit is what
 * RevertChanges restores from. SetObjects fills two collections: originalObjects, the current
 * target list rebuilt on every call, and modifiedObjects, which maps each object to its snapshot
 * and grows across calls until StoreChanges or RevertChanges empties both. Robot messages mark the
 * start, end or silent cancel of each object's edit and are sent only while robots are enabled and
 * a robot manager was resolved.
 */
using RT_SchDataModel;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects.Utils.HotSpot;
using Basic;
using NLog;
using NLog.Fluent;
using rt_basic;
using RT_CommonInterfaces;
using Rt_Schematic;
using SCHInterfaces;
using System;
using System.Collections.Generic;
using ISchDocument = SCHInterfaces.ISchDocument;

namespace Melnotro.Sch.DataModel.Editor
{
    public class EngineObjectsCommandManager : BaseCommandManager
    {
        /// <summary>
        /// Event codes passed to the robot manager at edit start, at store and at revert.
        /// </summary>
        private const ushort BeginEditEvent = 2;
        private const ushort EndEditEvent = 3;
        private const ushort SilentCancelEditEvent = 5;

        private readonly IRobotManager robotManager;
        /// <summary>
        /// Live objects that the edit operations act on; replaced by a new list on each SetObjects
        /// call.
        /// </summary>
        private List<IGraphicalObject> originalObjects = new List<IGraphicalObject>();
        /// <summary>
        /// Keyed by live object, valued by the replica taken before its first change; an object
        /// keeps its first snapshot here even when a later SetObjects call leaves it out of
        /// originalObjects.
        /// </summary>
        private Dictionary<IGraphicalObject, IGraphicalObject> modifiedObjects = new Dictionary<IGraphicalObject, IGraphicalObject>();
        private bool robotsEnabled;

        public EngineObjectsCommandManager()
        {
            // Resolved as optional, so robotManager may be null and each send checks for that.
            robotManager = IoCProvider.ResolveOptional<IRobotManager>();
            robotsEnabled = true;
        }

        public override void SetObjects(IReadOnlyList<ISchDataObject> dataObjects)
        {
            base.SetObjects(dataObjects);
            var schDataObjects = GetObjects();
            originalObjects = new List<IGraphicalObject>(schDataObjects.Count);
            foreach (var schObject in GetObjects())
            {
                if (schObject.GetOwner() is IGraphicalObject graphicalObject)
                {
                    originalObjects.Add(graphicalObject);
                    // Only the first appearance of an object takes a snapshot and sends the begin
                    // event, so calling SetObjects again mid-edit keeps the pre-edit state as the
                    // revert point.
                    if (!modifiedObjects.ContainsKey(graphicalObject))
                    {
                        var duplicateObj = graphicalObject.I_Replicate_SetOriginal() as IGraphicalObject;
                        modifiedObjects.Add(graphicalObject, duplicateObj);
                        if (robotsEnabled)
                        {
                            robotManager?.SendMessage(graphicalObject, Consts.c_BroadCast, BeginEditEvent, Consts.c_NoEventData);
                        }

                        graphicalObject.GraphicallyInvalidate();
                    }
                }
            }
        }

        public override void ForwardChanges(IGraphicalObject argObject)
        {
            foreach (var modifiedObject in originalObjects)
            {
                // argObject is the source; each current target receives its state through
                // I_CopyTo_KeepOriginal.
                argObject.I_CopyTo_KeepOriginal(modifiedObject);
            }
        }

        public override void UpdateSchData()
        {
            // document is changed directly
        }

        public override void EnableRobots(bool argEnable)
        {
            robotsEnabled = argEnable;
        }

        public override void UpdatePinsAndReroute()
        {
        }

        public override void Move(int argDx,
                                  int argDy)
        {
            foreach (var modifiedObject in originalObjects)
            {
                modifiedObject.MoveByXY(argDx, argDy);
            }
        }

        public override void Rotate(TLocation argCenter,
                                    Rt_Schematic.TRotationBy90 argRotation)
        {
            foreach (var modifiedObject in originalObjects)
            {
                modifiedObject.RotateBy90(argCenter, argRotation);
            }
        }

        public override void Mirror(TLocation argAxis)
        {
            foreach (var modifiedObject in originalObjects)
            {
                modifiedObject.Mirror(argAxis);
            }
        }

        public override void AlignToGrid()
        {
            foreach (var modifiedObject in originalObjects)
            {
                var document = modifiedObject.GetDocument();
                // Objects with no document, or whose document has the snap grid off, stay where
                // they are.
                if (document != null && document.GetState_SnapGridOn())
                {
                    HotSpotUtils.AlignToGrid(modifiedObject, document.GetState_SnapGridSize());
                }
            }
        }

        public override void RevertChanges()
        {
            // Restores every object captured since the last store or revert, not only the latest
            // target list.
            foreach (var modPair in modifiedObjects)
            {
                var modifiedObject = modPair.Key;
                var dupObj = modPair.Value;
                modifiedObject.I_RestoreFromCopy(dupObj);
                if (robotsEnabled)
                {
                    robotManager?.SendMessage(modifiedObject, Consts.c_BroadCast, SilentCancelEditEvent, Consts.c_NoEventData);
                }
            }

            // Both collections are emptied so the next SetObjects takes fresh snapshots.
            originalObjects.Clear();
            modifiedObjects.Clear();

            base.RevertChanges();
        }

        public override void StoreChanges()
        {
            if (robotsEnabled && robotManager != null)
            {
                // Iterates the keys rather than originalObjects, so every captured object gets the
                // end event.
                foreach (var modifiedObject in modifiedObjects.Keys)
                {
                    robotManager.SendMessage(modifiedObject, Consts.c_BroadCast, EndEditEvent, Consts.c_NoEventData);
                }
            }

            originalObjects.Clear();
            modifiedObjects.Clear();

            base.StoreChanges();
        }
    }
}
