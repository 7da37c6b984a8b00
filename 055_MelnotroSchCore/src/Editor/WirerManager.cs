/*
 * Keeps the line placement mode for schematic wire drawing and drives an auto-wiring routine
 * loaded from a native library. Choosing the AutoWire mode loads the library and calls its create
 * export; AutoWirerExecute and AutoWirerOptions load it on demand, and AutoWirerFinish or the
 * finalizer call its destroy export and free it. Other helpers look at the object under the cursor
 * (pin, port, entry, polyline, bus entry, power object, harness connector) and choose a 90 degree,
 * 45 degree or any-angle mode that suits its direction. The mode is saved to and read from options
 * by name, and timing analytics run from the first auto-wire call until AutoWire mode is left or
 * AutoWirerFinish runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using DXP;
using NLog;
using RT_AnalyticsSch;
using RT_ClientServerInterface;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Editor
{
    public class WirerManager : IWirerManager
    {
        /// <summary>
        /// Set after the create export has been looked up and called, even if that export was not
        /// found; cleared by AutoWirerDestroy and writable through SetState_AutowirerCreated.
        /// </summary>
        private bool autoWirerCreated;
        /// <summary>
        /// Zero while no library is loaded; AutoWirerCreate returns early when it is non-zero, so
        /// the library is loaded at most once until AutoWirerDestroy frees it.
        /// </summary>
        private IntPtr wirerDllHandle;
        private IBasicLogger autoWireLogger;
        /// <summary>
        /// Makes BeginLog run once per session and keeps EndLog from running without a matching
        /// BeginLog.
        /// </summary>
        private bool isCollectingAnalytics;

        /// <summary>
        /// The export's bool result is marshalled as one byte, and the wire is passed to native
        /// code as a COM interface.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        private delegate bool AutoWirer_Execute([MarshalAs(UnmanagedType.Interface)] ISch_Wire handle, int x1, int y1, int x2, int y2);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void AutoWirer_Create();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void AutoWirer_Destroy();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate void AutoWirer_Options();

        /// <summary>
        /// Passed by ref to the file search; the value it holds after the search is what
        /// LoadLibrary receives.
        /// </summary>
        private const string WirerDllName = "SchRouter.dll";
        private const string WirerManagerName = "WirerManager";
        /// <summary>
        /// Key under the WirerManagerName section where the mode name is stored in options.
        /// </summary>
        private const String LinePlaceMode = "LinePlaceMode";
        private TLinePlaceMode placementMode = TLinePlaceMode.c_Line90Start;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps each mode to the name stored in options. Export and Import index it directly with
        /// the current mode, so any mode that can be set must have an entry or a
        /// KeyNotFoundException follows.
        /// </summary>
        private static readonly Dictionary<TLinePlaceMode, string> LinePlaceModes = new Dictionary<TLinePlaceMode, string>()
        {
            {TLinePlaceMode.c_LineAnyAngle, "LineAnyAngle"},
            {TLinePlaceMode.c_Line90Start, "Line90Start"},
            {TLinePlaceMode.c_Line90End, "Line90End"},
            {TLinePlaceMode.c_Line45Start, "Line45Start"},
            {TLinePlaceMode.c_Line45End, "Line45End"},
            {TLinePlaceMode.c_LineArcStart, "LineArcStart"},
            {TLinePlaceMode.c_LineArcEnd, "LineArcEnd"},
            {TLinePlaceMode.c_AutoWire, "AutoWire"},
        };

        /// <summary>
        /// Shared instance, created when the type is first initialised.
        /// </summary>
        public static WirerManager Instance { get; } = new WirerManager();

        public TLinePlaceMode GetState_PlacementMode()
        {
            return placementMode;
        }

        public bool GetState_AutowirerCreated()
        {
            return autoWirerCreated;
        }

        /// <summary>
        /// The new mode is stored before the side effects run. Entering AutoWire loads the library
        /// if needed; setting AutoWire again only repeats that check. Leaving AutoWire ends the
        /// analytics session but keeps the library loaded until AutoWirerFinish.
        /// </summary>
        public void SetState_PlacementMode(TLinePlaceMode placementMode)
        {
            var currentMode = this.placementMode;
            this.placementMode = placementMode;

            if (placementMode == TLinePlaceMode.c_AutoWire)
            {
                if (!autoWirerCreated)
                {
                    AutoWirerCreate();
                }
            }
            else if (currentMode == TLinePlaceMode.c_AutoWire)
            {
                StopCollectAnalytics();
            }
        }

        /// <summary>
        /// Ends, sends and resets the logger so the next BeginLog starts a new session; returns at
        /// once when no session is running.
        /// </summary>
        private void StopCollectAnalytics()
        {
            if (!isCollectingAnalytics)
            {
                return;
            }

            if (autoWireLogger != null)
            {
                autoWireLogger.EndLog();
                autoWireLogger.SendToAnalytics();
                autoWireLogger.Reset();
            }

            isCollectingAnalytics = false;
        }

        /// <summary>
        /// Steps are: find the library file, load it, call its create export, then create the
        /// analytics logger. A missing file or a failed load is logged and leaves the handle at
        /// zero and the flag false, so the next IsWirerDllPresent call tries again.
        /// </summary>
        private void AutoWirerCreate()
        {
            if (wirerDllHandle != IntPtr.Zero)
            {
                return;
            }

            var dllFileName = WirerDllName;
            if (!FileUtils.FindFileAnyWhere(ref dllFileName))
            {
                Logger.Warn($"AutoWirerCreate failed - unable to find dll {dllFileName}");
                return;
            }
            
            wirerDllHandle = WindowsAPI.LoadLibrary(dllFileName);
            if (wirerDllHandle == IntPtr.Zero)
            {
                Logger.Error("AutoWirerCreate failed - unable to load dll - " + WindowsAPI.GetLastErrorString());
                return;
            }

            var create = (AutoWirer_Create)WindowsAPI.GetFunctionAddress(wirerDllHandle, "AutoWirer_Create", typeof(AutoWirer_Create));
            // The null-conditional call skips invocation if no delegate is returned, and the flag
            // is set either way.
            create?.Invoke();
            autoWirerCreated = true;

            // The logger is created once, and only when an IAnalyticsSch service is registered;
            // otherwise analytics stay off.
            if (autoWireLogger == null)
            {
                autoWireLogger = IoCProvider.ResolveOptional<IAnalyticsSch>()?.CreateBaseLogger("SCH.DrawingWireUsed.AutoWire.Time");
            }
        }

        /// <summary>
        /// Changes only the flag. Setting it to false while the library is loaded makes
        /// AutoWirerFinish skip the destroy call. AutoWirerCreate then returns early on the
        /// non-zero handle, so the flag stays false.
        /// </summary>
        public void SetState_AutowirerCreated(bool value)
        {
            autoWirerCreated = value;
        }

        /// <summary>
        /// Returns false when the library can't be loaded or the execute export isn't found;
        /// otherwise returns what the native routine returns. Start and end broadcasts are sent
        /// around the native call, but only if an IRobotManager is registered.
        /// </summary>
        public bool AutoWirerExecute(ISch_Wire wire, int x1, int y1, int x2, int y2)
        {
            if (!IsWirerDllPresent())
            {
                return false;
            }

            StartCollectAnalytics();

            var robotManager = IoCProvider.ResolveOptional<IRobotManager>();
            robotManager?.SendMessage(Consts.c_NoEventData, Consts.c_BroadCast, SERVER_TUNNELLING_EVENT.CLIENT_AUTOWIRE_START, Consts.c_NoEventData);

            // The export is looked up on every call, not cached.
            var execute = (AutoWirer_Execute)WindowsAPI.GetFunctionAddress(wirerDllHandle, "AutoWirer_Execute", typeof(AutoWirer_Execute));
            var result = execute?.Invoke(wire, x1, y1, x2, y2) ?? false;

            robotManager?.SendMessage(Consts.c_NoEventData, Consts.c_BroadCast, SERVER_TUNNELLING_EVENT.CLIENT_AUTOWIRE_END, Consts.c_NoEventData);
            return result;
        }

        /// <summary>
        /// Starts a session only once and only if a logger exists, so repeated executes time a
        /// single session.
        /// </summary>
        private void StartCollectAnalytics()
        {
            if (!isCollectingAnalytics && autoWireLogger != null)
            {
                autoWireLogger.BeginLog();
                isCollectingAnalytics = true;
            }
        }

        /// <summary>
        /// Loads the library on demand like AutoWirerExecute, then calls the options export; does
        /// nothing when the library can't be loaded.
        /// </summary>
        public void AutoWirerOptions()
        {
            if (!IsWirerDllPresent())
            {
                return;
            }

            var options = (AutoWirer_Options)WindowsAPI.GetFunctionAddress(wirerDllHandle, "AutoWirer_Options", typeof(AutoWirer_Options));
            options.Invoke();
        }

        /// <summary>
        /// Destroys the library only when the flag is set, and always ends any running analytics
        /// session, whatever the current mode.
        /// </summary>
        public void AutoWirerFinish()
        {
            if (autoWirerCreated)
            {
                AutoWirerDestroy();
            }

            StopCollectAnalytics();
        }

        /// <summary>
        /// Swaps the Start and End variants within the 90 and 45 degree families, so Line45End
        /// becomes Line45Start. Any other mode is passed back to SetState_PlacementMode unchanged,
        /// which for AutoWire re-checks that the library is loaded.
        /// </summary>
        public void AutoToggleToNextMode()
        {
            TLinePlaceMode newMode = placementMode;

            switch (placementMode)
            {
                case TLinePlaceMode.c_Line90Start:
                    newMode = TLinePlaceMode.c_Line90End;
                    break;
                case TLinePlaceMode.c_Line90End:
                    newMode = TLinePlaceMode.c_Line90Start;
                    break;
                case TLinePlaceMode.c_Line45Start:
                    newMode = TLinePlaceMode.c_Line45End;
                    break;
                case TLinePlaceMode.c_Line45End:
                    newMode = TLinePlaceMode.c_Line45Start;
                    break;
            }

            SetState_PlacementMode(newMode);
        }

        /// <summary>
        /// Like AutoToggleToNextMode, but also swaps LineAnyAngle and AutoWire; the arc modes stay
        /// as they are.
        /// </summary>
        public void ToggleToNextMode()
        {
            TLinePlaceMode newMode = placementMode;

            switch (placementMode)
            {
                case TLinePlaceMode.c_LineAnyAngle:
                    newMode = TLinePlaceMode.c_AutoWire;
                    break;
                case TLinePlaceMode.c_AutoWire:
                    newMode = TLinePlaceMode.c_LineAnyAngle;
                    break;
                case TLinePlaceMode.c_Line90Start:
                    newMode = TLinePlaceMode.c_Line90End;
                    break;
                case TLinePlaceMode.c_Line90End:
                    newMode = TLinePlaceMode.c_Line90Start;
                    break;
                case TLinePlaceMode.c_Line45Start:
                    newMode = TLinePlaceMode.c_Line45End;
                    break;
                case TLinePlaceMode.c_Line45End:
                    newMode = TLinePlaceMode.c_Line45Start;
                    break;
            }

            SetState_PlacementMode(newMode);
        }

        /// <summary>
        /// Cycles through the groups LineAnyAngle, AutoWire, Line90Start, Line45Start and back to
        /// LineAnyAngle; both variants of a family move to the next group, and the arc modes stay
        /// as they are.
        /// </summary>
        public void ToggleToNextModeGroup()
        {
            var newMode = placementMode;
            switch (placementMode)
            {
                case TLinePlaceMode.c_LineAnyAngle:
                    newMode = TLinePlaceMode.c_AutoWire;
                    break;
                case TLinePlaceMode.c_AutoWire:
                    newMode = TLinePlaceMode.c_Line90Start;
                    break;
                case TLinePlaceMode.c_Line90Start:
                case TLinePlaceMode.c_Line90End:
                    newMode = TLinePlaceMode.c_Line45Start;
                    break;
                case TLinePlaceMode.c_Line45Start:
                case TLinePlaceMode.c_Line45End:
                    newMode = TLinePlaceMode.c_LineAnyAngle;
                    break;
            }

            SetState_PlacementMode(newMode);
        }

        /// <summary>
        /// Does nothing in AutoWire mode or when the polyline has no owning document. Otherwise it
        /// hit-tests at the location and picks a mode from the top object there. Object types that
        /// match no case leave the mode unchanged.
        /// </summary>
        public void SetModeFromAdjacentPrimitives(IBasicPolyline polyline, TLocation location)
        {
            if (placementMode == TLinePlaceMode.c_AutoWire)
            {
                return;
            }

            var schDataSch = polyline?.GetOwnerDocumentExt();
            if (schDataSch == null)
            {
                return;
            }

            // The owning document is cast directly, so a document that isn't an ISch_Document
            // throws.
            var hitTest = ((ISch_Document)schDataSch).CreateHitTest(THitTestMode.c_LocationCoarse, location);
            var adjacentPrimitive = hitTest.GetState_HighestPriorityObject();
            // A junction gives way to the second-highest object, so the mode is chosen from the
            // primitive beneath it.
            if (adjacentPrimitive is IJunction)
            {
                adjacentPrimitive = hitTest.GetState_SecondHighestPriorityObject();
            }

            // The first matching case wins, so an object that implements several of these
            // interfaces is handled by the earliest one.
            switch (adjacentPrimitive)
            {
                case ISchPin pin:
                    SetModeFromPin(pin);
                    break;

                case IBasicEntry entry:
                    SetModeFromEntry(entry);
                    break;

                case ISchPort port:
                    SetModeFromPort(port);
                    break;

                case IBasicPolyline adjacentPolyline:
                    SetModeFromPolyLine(adjacentPolyline, location);
                    break;

                case IBusEntry busEntry:
                    SetModeFromBusEntry(busEntry);
                    break;

                case ISchPowerObject powerObject:
                    SetModeFromPowerObject(powerObject);
                    break;

                case ISchHarnessConnector harnessConnector:
                    SetModeFromHarnessConnector(harnessConnector, location);
                    break;
            }
        }

        /// <summary>
        /// Acts only when the location exactly matches the master entry location; otherwise the
        /// current mode is applied again.
        /// </summary>
        private void SetModeFromHarnessConnector(ISchHarnessConnector harnessConnector, TLocation location)
        {
            var nextMode = placementMode;
            var masterEntryLocation = harnessConnector.GetState_MasterEntryLocation();
            if (location.X == masterEntryLocation.X && location.Y == masterEntryLocation.Y)
            {
                if (harnessConnector.IsVertical())
                {
                    // Like every helper of this kind, a 45 degree mode is normalised to
                    // Line45Start, and any other mode, including any-angle and arc, is replaced by
                    // the 90 degree variant. Here that is Line90End for a vertical connector and
                    // Line90Start for any other.
                    nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                        ? TLinePlaceMode.c_Line45Start
                        : TLinePlaceMode.c_Line90End;
                }
                else
                {
                    nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                        ? TLinePlaceMode.c_Line45Start
                        : TLinePlaceMode.c_Line90Start;
                }
            }

            SetState_PlacementMode(nextMode);
        }

        private void SetModeFromPowerObject(ISchPowerObject powerObject)
        {
            var nextMode = placementMode;
            // Orientations of 0 or 180 give Line90Start, and 90 or 270 give Line90End, unless a 45
            // degree mode is active.
            if (powerObject.GetState_Orientation().OneOf(TRotationBy90.c_Rotate0, TRotationBy90.c_Rotate180))
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90Start;
            }
            else
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90End;
            }

            SetState_PlacementMode(nextMode);
        }

        /// <summary>
        /// Chooses Line45End when the location and corner have equal |y-x| or equal |y+x|. For
        /// example, location (0,0) and corner (10,10) give 0 and 0, so Line45End is chosen. For
        /// (0,0) and (10,0) the pairs are 0 against 10 and 0 against 10, so the mode stays the
        /// same.
        /// </summary>
        private void SetModeFromBusEntry(IBusEntry busEntry)
        {
            var nextMode = placementMode;
            var buzEntryCorner = busEntry.GetState_Corner();
            var buzEntryLoc = busEntry.GetState_Location();
            if (Math.Abs(buzEntryLoc.Y - buzEntryLoc.X) == Math.Abs(buzEntryCorner.Y - buzEntryCorner.X) ||
                Math.Abs(buzEntryLoc.Y + buzEntryLoc.X) == Math.Abs(buzEntryCorner.Y + buzEntryCorner.X))
            {
                nextMode = TLinePlaceMode.c_Line45End;
            }

            SetState_PlacementMode(nextMode);
        }

        /// <summary>
        /// Vertices are numbered from 1. A location on the first or last vertex is handed to
        /// SetModeFromAdjacentSegment. Otherwise the hit segment is classified, with segment N
        /// running from vertex N to vertex N+1.
        /// </summary>
        private void SetModeFromPolyLine(IBasicPolyline polyline, TLocation location)
        {
            var count = polyline.GetState_VerticesCount();
            if (count < 2)
            {
                return;
            }

            var nextMode = placementMode;

            if (GeometryUtils.LocationsEqual(location, polyline.GetState_Vertex(1)))
            {
                SetModeFromAdjacentSegment(polyline, 1);
                return;
            }
            if (GeometryUtils.LocationsEqual(location, polyline.GetState_Vertex(count)))
            {
                SetModeFromAdjacentSegment(polyline, count);
                return;
            }

            // Zero means no segment lies within the fixed tolerance, and then the mode stays as it
            // is.
            var hitSegmentNumber = polyline.GetState_HitSegment(location, 300000);
            if (hitSegmentNumber == 0)
            {
                return;
            }

            var segmentStart = polyline.GetState_Vertex(hitSegmentNumber);
            var segmentEnd = polyline.GetState_Vertex(hitSegmentNumber + 1);
            // For a segment hit in its middle, a vertical segment gives Line90Start and a
            // horizontal one gives Line90End, which is the reverse of the mapping at an end point.
            // For example, hitting (0,0)-(0,100) gives Line90Start, or Line45Start when a 45
            // degree mode is active.
            if (segmentStart.X == segmentEnd.X)
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90Start;
            }
            else if (segmentStart.Y == segmentEnd.Y)
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90End;
            }
            else if (Math.Abs(segmentStart.X - segmentEnd.X) == Math.Abs(segmentStart.Y - segmentEnd.Y))
            {
                nextMode = TLinePlaceMode.c_Line45End;
            }
            else
            {
                nextMode = TLinePlaceMode.c_LineAnyAngle;
            }

            SetState_PlacementMode(nextMode);
        }

        /// <summary>
        /// Acts only on the first or last vertex and compares it with its neighbour on the line:
        /// vertex 2 for the first, vertex count-1 for the last. Any other index, or a polyline with
        /// fewer than two vertices, leaves the mode unchanged.
        /// </summary>
        private void SetModeFromAdjacentSegment(IBasicPolyline polyline, int pointIndex)
        {
            var count = polyline.GetState_VerticesCount();
            if (count <= 1 || (pointIndex != 1 && pointIndex != count))
            {
                return;
            }

            var nextMode = placementMode;
            var point = polyline.GetState_Vertex(pointIndex);
            var prevOrNextPoint = polyline.GetState_Vertex(pointIndex == 1 ? 2 : pointIndex - 1);

            // A vertical end segment gives Line90End and a horizontal one gives Line90Start; these
            // tests run before the diagonal test, so an axis-aligned segment is never treated as
            // diagonal.
            if (point.X == prevOrNextPoint.X)
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90End;
            }
            else if (point.Y == prevOrNextPoint.Y)
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90Start;
            }
            else if (Math.Abs(prevOrNextPoint.Y - prevOrNextPoint.X) == Math.Abs(point.Y - point.X) ||
                Math.Abs(prevOrNextPoint.Y + prevOrNextPoint.X) == Math.Abs(point.Y + point.X))
            {
                nextMode = TLinePlaceMode.c_Line45End;
            }
            else
            {
                nextMode = TLinePlaceMode.c_LineAnyAngle;
            }

            SetState_PlacementMode(nextMode);
        }

        /// <summary>
        /// A vertical port gives Line90End and any other gives Line90Start, with 45 degree modes
        /// normalised to Line45Start.
        /// </summary>
        private void SetModeFromPort(ISchPort port)
        {
            var nextMode = placementMode;
            if (port.IsVertical())
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90End;
            }
            else
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90Start;
            }

            SetState_PlacementMode(nextMode);
        }

        /// <summary>
        /// Same mapping as ports: vertical gives Line90End, otherwise Line90Start.
        /// </summary>
        private void SetModeFromEntry(IBasicEntry entry)
        {
            var nextMode = placementMode;
            if (entry.IsVertical())
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90End;
            }
            else
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90Start;
            }

            SetState_PlacementMode(nextMode);
        }

        /// <summary>
        /// Same orientation mapping as power objects: 0 or 180 gives Line90Start, 90 or 270 gives
        /// Line90End.
        /// </summary>
        private void SetModeFromPin(ISchPin pin)
        {
            var nextMode = placementMode;
            if (pin.GetState_Orientation().OneOf(TRotationBy90.c_Rotate0, TRotationBy90.c_Rotate180))
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90Start;
            }
            else
            {
                nextMode = nextMode.OneOf(TLinePlaceMode.c_Line45Start, TLinePlaceMode.c_Line45End)
                    ? TLinePlaceMode.c_Line45Start
                    : TLinePlaceMode.c_Line90End;
            }

            SetState_PlacementMode(nextMode);
        }

        /// <summary>
        /// A jumper with exactly two vertices always switches to LineAnyAngle. Otherwise the edited
        /// vertex is classified as an end point. Unlike SetModeFromAdjacentPrimitives there is no
        /// AutoWire check, so this can move out of AutoWire and end the analytics session.
        /// </summary>
        public void SetModeFromEditedPolylineVertex(IBasicPolyline polyline, Int32 pointIndex)
        {
            if (polyline.GetState_ObjectId() == (TObjectId)TEDAObjectId.c_Jumper && polyline.GetState_VerticesCount() == 2)
            {
                SetState_PlacementMode(TLinePlaceMode.c_LineAnyAngle);
                return;
            }

            SetModeFromAdjacentSegment(polyline, pointIndex);
        }

        public void Export_ToIniFile(IOptionsWriter optionsWriter)
        {
            optionsWriter.WriteString(WirerManagerName, LinePlaceMode, LinePlaceModes[placementMode]);
        }

        /// <summary>
        /// The current mode's name is the default, and names are matched without regard to case; an
        /// unknown name leaves the mode unchanged. The field is assigned directly, skipping
        /// SetState_PlacementMode, so importing AutoWire does not load the library until the first
        /// execute or options call.
        /// </summary>
        public void Import_FromIniFile(IOptionsReader optionsReader)
        {
            var linePlaceModeName = optionsReader.ReadString(WirerManagerName, LinePlaceMode, LinePlaceModes[placementMode]);
            foreach (var linePlaceMode in LinePlaceModes)
            {
                if (String.Equals(linePlaceModeName, linePlaceMode.Value, StringComparison.OrdinalIgnoreCase))
                {
                    placementMode = linePlaceMode.Key;
                    return;
                }
            }
        }

        /// <summary>
        /// Releases the native library at finalization, but only when the flag says it was created.
        /// </summary>
        ~WirerManager()
        {
            if (autoWirerCreated)
            {
                AutoWirerDestroy();
            }
        }

        /// <summary>
        /// The destroy export is called before FreeLibrary because it lives in the library. Zeroing
        /// the handle and clearing the flag let a later AutoWirerCreate load it again.
        /// </summary>
        private void AutoWirerDestroy()
        {
            if (wirerDllHandle == IntPtr.Zero)
            {
                return;
            }

            var destroy = (AutoWirer_Destroy)WindowsAPI.GetFunctionAddress(wirerDllHandle, "AutoWirer_Destroy", typeof(AutoWirer_Destroy));
            destroy?.Invoke();

            WindowsAPI.FreeLibrary(wirerDllHandle);
            wirerDllHandle = IntPtr.Zero;
            autoWirerCreated = false;
        }

        /// <summary>
        /// Tries a load when the flag is clear. Success is judged by the handle alone, so this
        /// returns true even when the create export was missing.
        /// </summary>
        private bool IsWirerDllPresent()
        {
            if (!autoWirerCreated)
            {
                AutoWirerCreate();
            }

            return wirerDllHandle != IntPtr.Zero;
        }
    }
}
