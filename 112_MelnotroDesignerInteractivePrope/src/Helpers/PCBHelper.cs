/*
 * Static helper that lets the interactive property providers drive the PCB editor without holding
 * editor state of their own. Commands go to the PCB module of the current view through the message
 * router as "key=value|key=value" parameter strings. Feature switches are read from the client's
 * internal options or from the PCB server's system options. All navigation calls go through
 * CanNavigateToPcbNavigator, which also opens the navigator panel. Two flags are cached in static
 * nullable fields on their first read, and nothing in this class resets them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using static RT_PCB.PCB_Constants;
using Melnotro.Edp.Classes.Utils;
using Basic;
using PCB;
using static PCB.ImpedanceConstants;
using DXP;
using static Melnotro.Edp.Interfaces.EDP_EnumTypes;
using RT_PCB;
using RT_SafeInterfaceList;
using PCBInterfaces;
using GlobalVars = DXP.GlobalVars;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class PcbHelper
    {
        /// <summary>
        /// Option keys read by the Is... methods below. Each of those methods checks OptionExists
        /// before reading, so a key absent from the internal options gives false instead of a read
        /// of a missing value.
        /// </summary>
        public const string PcbHealthCheckMonitorParameter = "PCB.HealthCheckMonitor";
        private const string PcbComponentLockPrimitivesParameter = "PCB.Component.LockPrimitives";
        private const string PcbPasteMaskPercentageParameter = "PCB.PasteMask.Percentage";
        private const string PcbPasteMaskNoPasteParameter = "PCB.PasteMask.NoPaste";
        private const string PcbIpc4761SupportParameter = "PCB.IPC4761Support";
        private const string PcbCounterHolesParameter = "PCB.CounterHoles";
        private const string PcbSplitPlanesPouringParameter = "PCB.SplitPlanes.Pouring";
        private const string LegacyPcbRouterPushAndShoveParameter = "Legacy.PCB.Router.PushAndShove";

        /// <summary>
        /// Only the NetName key is read in this class: SelectNetForObject looks it up in the reply
        /// of the PickNet command.
        /// </summary>
        public const string NetNameObjectNavigationKey = "NetName";
        public const string NetClassNameObjectNavigationKey = "NetClass";
        public const string NetDetailObjectNavigationKey = "NetDetail";
        public const string DiffPairObjectNavigationKey = "DiffPair";
        public const string DiffPairObjectClassNavigationKey = "DiffPairClass";
        public const string SignalObjectNavigationKey = "xSignal";
        public const string SignalObjectClassNavigationKey = "xSignalClass";

        /// <summary>
        /// Sends the command to the PCB module of the current view and returns at once. Nothing is
        /// returned or checked, so a command the module does not handle fails silently here.
        /// </summary>
        public static void RepourSelectedPolygons()
        {
            Utils.MessageRouterSendCommandToModule("PCB:ChangeObject", "ContextObject=Polygon|Action=RepourPolygon",
                GlobalVars.Client.GetCurrentView());
        }

        public static string? SelectNetForObject()
        {
            // The PickNet command writes its reply into this buffer; 1024 is only the starting
            // capacity.
            var stringBuilder = new System.Text.StringBuilder(1024);
            Utils.MessageRouterSendCommandToModule("PCB:PickNet", stringBuilder, GlobalVars.Client.GetCurrentView());
            var message = stringBuilder?.ToString();

            // An empty reply means no net came back, so null is returned without parsing.
            // Otherwise ParameterList parses the reply, and a reply with no NetName entry also
            // gives null.
            if (string.IsNullOrEmpty(message))
            {
                return null;
            }
            var parameterList = new ParameterList(message);
            return parameterList.GetParameter(NetNameObjectNavigationKey)?.Value;
        }

        public static void ShelfSelectedPolygons()
        {
            // Same pattern as RepourSelectedPolygons: the context object and action are packed
            // into one parameter string for the shelve command.
            Utils.MessageRouterSendCommandToModule("PCB:ShelvePolygons", "ContextObject=Polygon|Action=ShelveSelectedPolygons",
                GlobalVars.Client.GetCurrentView());
        }

        public static void BringSelectedPolygonsToFront()
        {
            Utils.MessageRouterSendCommandToModule("PCB:BringSelectedObjectsToFront", "ContextObject=Polygon",
                GlobalVars.Client.GetCurrentView());
        }

        public static void SendSelectedPolygonsToBack()
        {
            Utils.MessageRouterSendCommandToModule("PCB:SendSelectedObjectsToBack", "ContextObject=Polygon",
                GlobalVars.Client.GetCurrentView());
        }

        /// <summary>
        /// ReadFeatureBoolean falls back to its second argument. With false, auto-necking counts as
        /// unavailable unless the feature flag is set.
        /// </summary>
        public static bool IsAutoNeckingAvaliable()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Routing.EnableAutoShrinking", false);
        }

        public static void ModifyPolygonBorder ( )
        {
            Utils.MessageRouterSendCommandToModule("PCB:ModifyPolygonBorder", "ContextObject=Polygon", GlobalVars.Client.GetCurrentView());
        }

        /// <summary>
        /// Needs a board, a class name and a net name; if any is null or empty the call returns
        /// without doing anything. The class name "N/A" is sent as an empty string, so navigating
        /// with class "N/A" and net "GND" asks the navigator for net GND with no class.
        /// </summary>
        public static void NavigateToNet(IPCB_Board2? currentBoard, string? netClassName, string? netName, bool highlight = false)
        {
            if (currentBoard is null || string.IsNullOrEmpty(netClassName) || string.IsNullOrEmpty(netName))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToNet(netClassName == "N/A" ? string.Empty : netClassName, netName, highlight);
            }
        }

        /// <summary>
        /// Same guard and "N/A" mapping as NavigateToNet, applied to xSignals.
        /// </summary>
        public static void NavigateToxSignal(IPCB_Board2? currentBoard, string? xsignalClassName, string? xsignalName, bool highlight = false)
        {
            if (currentBoard is null || string.IsNullOrEmpty(xsignalClassName) || string.IsNullOrEmpty(xsignalName))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToxSignal(xsignalClassName == "N/A" ? string.Empty : xsignalClassName, xsignalName, highlight);
            }
        }

        /// <summary>
        /// The from-to net and both end names are passed unchanged. There is no "N/A" mapping here.
        /// </summary>
        public static void NavigateToFromTo(IPCB_Board2? currentBoard, string? fromToNet, string? from, string? to, bool highlight = false)
        {
            if (currentBoard is null || string.IsNullOrEmpty(fromToNet) || string.IsNullOrEmpty(from) || string.IsNullOrEmpty(to))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToFromTo(fromToNet, from, to, highlight);
            }
        }

        /// <summary>
        /// Selects a whole xSignal class by passing "N/A" as the signal name, with highlighting
        /// always on.
        /// </summary>
        public static void NavigateToxSignalClass(IPCB_Board2? currentBoard, string? xsignalClassName)
        {
            if (currentBoard is null || string.IsNullOrEmpty(xsignalClassName))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToxSignal(xsignalClassName == "N/A" ? string.Empty : xsignalClassName, "N/A", true);
            }
        }

        /// <summary>
        /// Same guard and "N/A" class mapping as NavigateToNet, applied to differential pairs.
        /// </summary>
        public static void NavigateToDiffPair(IPCB_Board2? currentBoard, string? diffPairClassName, string? diffPairName, bool highlight = false)
        {
            if (currentBoard is null || string.IsNullOrEmpty(diffPairClassName) || string.IsNullOrEmpty(diffPairName))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToDiffPair(diffPairClassName == "N/A" ? string.Empty : diffPairClassName, diffPairName, highlight);
            }
        }

        /// <summary>
        /// Class-level version of NavigateToDiffPair. A class named "N/A" is sent as an empty
        /// string.
        /// </summary>
        public static void NavigateToDiffPairClass(IPCB_Board2? currentBoard, string? diffPairClassName)
        {
            if (currentBoard is null || string.IsNullOrEmpty(diffPairClassName))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToDiffPairClass(diffPairClassName == "N/A" ? string.Empty : diffPairClassName);
            }
        }

        /// <summary>
        /// Finds the open document whose path equals the board's file name and takes its view named
        /// "PCBNavigator" as an IPCBNavigatable. If that view exists, the panel is made visible as
        /// a side effect before true is returned, so every successful navigation also shows the
        /// navigator. If the document or view is missing, navigable is null and the result is
        /// false.
        /// </summary>
        private static bool CanNavigateToPcbNavigator(IPCB_Board2 currentBoard, out IPCBNavigatable? navigable)
        {
            var document = GlobalVars.Client.GetDocumentByPath(currentBoard.GetState_FileName());
            navigable = document?.GetViewByName("PCBNavigator") as IPCBNavigatable;
            if (navigable is not null)
            {
                // Makes the panel visible only when it is hidden, so a panel that is already
                // visible is left as it is.
                if (!GlobalVars.Client.GetGUIManager().IsPanelVisibleInCurrentForm("PCBNavigator"))
                {
                    GlobalVars.Client.GetGUIManager().SetPanelVisibleInCurrentForm("PCBNavigator", true);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the other navigation methods, the class name is passed through as is, without any
        /// "N/A" mapping.
        /// </summary>
        public static void NavigateToNetClass(IPCB_Board2? currentBoard, string? netClassName)
        {
            if (currentBoard is null || string.IsNullOrEmpty(netClassName))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToNetClass(netClassName);
            }
        }

        /// <summary>
        /// Same guard and "N/A" class mapping as NavigateToNet, but opens the net's details in the
        /// navigator.
        /// </summary>
        public static void NavigateToNetDetails(IPCB_Board2? currentBoard, string? netClassName, string? netName, bool highlight = false)
        {
            if (currentBoard is null || string.IsNullOrEmpty(netClassName) || string.IsNullOrEmpty(netName))
            {
                return;
            }

            if (CanNavigateToPcbNavigator(currentBoard, out var navigable))
            {
                navigable?.NavigateToNetDetails(netClassName == "N/A" ? string.Empty : netClassName, netName, highlight);
            }
        }

        /// <summary>
        /// True only when the legacy push-and-shove option exists and reads true. The same
        /// exists-then-read pattern is used by the option checks that follow.
        /// </summary>
        public static bool IsRouterLegacyMode()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();
            return options.OptionExists(LegacyPcbRouterPushAndShoveParameter) && options.ReadBoolean(LegacyPcbRouterPushAndShoveParameter);
        }

        public static bool IsSplitPlanePourable()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();
            return options.OptionExists(PcbSplitPlanesPouringParameter) && options.ReadBoolean(PcbSplitPlanesPouringParameter);
        }

        /// <summary>
        /// Returns true if the current board is a rigid flex board.
        /// </summary>
        public static bool IsRigidFlex2()
        {
            // A missing PCB server, no current board, or a board that is not an IPCB_BoardEx2 all
            // give false.
            var board = global::PCB.GlobalVars.PCBServer?.GetCurrentPCBBoard();
            if (board is not RT_PCB.IPCB_BoardEx2 boardEx)
            {
                return false;
            }

            return boardEx.GetState_RigidFlexAdvanced();
        }

        public static bool IsCounterHoles()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();

            return options.OptionExists(PcbCounterHolesParameter) && options.ReadBoolean(PcbCounterHolesParameter);
        }

        public static bool IsIPC4761Support()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();

            return options.OptionExists(PcbIpc4761SupportParameter) && options.ReadBoolean(PcbIpc4761SupportParameter);
        }

        public static bool IsPad_NoPasteMask()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();

            return options.OptionExists(PcbPasteMaskNoPasteParameter) && options.ReadBoolean(PcbPasteMaskNoPasteParameter);
        }

        public static bool IsPad_PasteMask_Percentage()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();

            return options.OptionExists(PcbPasteMaskPercentageParameter) && options.ReadBoolean(PcbPasteMaskPercentageParameter);
        }

        public static bool IsComponentLockPrimitives()
        {
            // Reads from the PCB server's system options rather than the client's internal
            // options. With no server or no options the result is false.
            var systemOptions = global::PCB.GlobalVars.PCBServer?.GetState_SystemOptions();
            if (systemOptions is null)
            {
                return false;
            }
            return systemOptions.GetState_ComponentLockPrimitives();
        }

        public static bool IsEnabledHealthCheckMonitor()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();

            // This option is stored as an integer: any non-zero value, for example 2, counts as
            // enabled, and a missing option counts as disabled.
            return options.OptionExists(PcbHealthCheckMonitorParameter) && options.ReadInteger(PcbHealthCheckMonitorParameter) != 0;
        }

        public static void PlaceString(string name)
        {
            // The name becomes the Text value of the PlaceString command, and caption updating is
            // switched off.
            Utils.MessageRouterSendCommandToModule("PCB:PlaceString", "UpdateCaption=False|Text=" + name,
                GlobalVars.Client.GetCurrentView());
        }

        /// <summary>
        /// Resolves the workspace document for the path and asks it for its project. Every step
        /// propagates null, so an empty path, an unknown document or a project that is not an
        /// RT_Workspace.IProject all give null.
        /// </summary>
        internal static RT_Workspace.IProject? GetProjectByFilePath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            var workspace = GlobalVars.Client.GetDXPWorkspace();
            var document = workspace?.DM_GetDocumentFromPath(filePath);
            var project = document?.DM_Project();
            return project as RT_Workspace.IProject;
        }

        /// <summary>
        /// Returns true on every call and reads no option.
        /// </summary>
        public static bool IsReuseBlock()
        {
            return true;
        }

        public static bool IsCustomPadShapeSupported()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Pad.CustomShape", false);
        }
        /// <summary>
        /// Requires both the general custom pad shape flag and its own corners flag.
        /// IsPadCustomShapeDonut, by contrast, reads only its own flag.
        /// </summary>
        public static bool IsPadCustomShapeRectanglesCorners()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();

            return IsCustomPadShapeSupported() && options.ReadFeatureBoolean("PCB.Pad.CustomShape.RectanglesCorners", false);
        }

        public static bool IsPadCustomShapeDonut()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Pad.CustomShape.Donut", false);
        }

        public static bool IsCustomPadPasteMaskSupported()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Pad.CustomMasks", false);
        }

        public static bool IsCustomPadShapeSnapPointsSupported()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Pad.CustomShape.SnapPoints", false);
        }

        public static bool IsCustomThermalReliefSupported()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.CustomThermalRelief", false);
        }

        /// <summary>
        /// Upper bound used by ComputePrimitiveClasses. It is 40 when the feature integer is not
        /// set.
        /// </summary>
        public static int MaximumAmountOfObjectToComputeClasses()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureInteger("PCB.MaximumAmountOfObjectToComputeClasses", 40);
        }

        /// <summary>
        /// Builds a sorted list of the global special string names followed by the board's own
        /// special strings. A null board, or a null board-specific list, gives an empty list, and
        /// in that case the global names are not returned either.
        /// </summary>
        public static IEnumerable<string> GetSpecialStrings(RT_PCB.IPCB_Board? board)
        {
            var list = new List<string>();
            if (board is null)
            {
                return list;
            }

            var specialStringConverter = global::PCB.GlobalVars.PCBServer.GetState_SpecialStringConverter();
            var boardSpecialStrings = specialStringConverter.GetBoardSpecificSpecialStrings(board);
            if (boardSpecialStrings is null)
            {
                return list;
            }

            // Global names come from a First/Next pair. The loop stops at the first null or empty
            // name.
            var name = specialStringConverter.FirstSpecialStringName();
            while (!string.IsNullOrEmpty(name))
            {
                list.Add(name);
                name = specialStringConverter.NextSpecialStringName();
            }

            for (var j = 0; j < boardSpecialStrings.GetCount(); j++)
            {
                list.Add(boardSpecialStrings.Get(j));
            }
            // Sorting uses the default string comparer. Duplicates between the global and board
            // lists are kept.
            list.Sort();
            return list;
        }

        public static IPCB_PrimitiveParameters? GetPrimitiveParameters(IPCB_Primitive sourcePrimitive)
        {
            // With no PCB server or no factory the result is null. The second argument is passed
            // as null.
            var parametersFactory = global::PCB.GlobalVars.PCBServer?.GetParametersFactory();
            return parametersFactory?.CreatePrimitiveParameters(sourcePrimitive, null);
        }

        /// <summary>
        /// ToList runs the lazy EnumerateParameters to the end, so its ComObjectReleaser is
        /// disposed before this method returns. Each parameter is wrapped together with its source
        /// primitive, data object and appurtenance.
        /// </summary>
        public static IReadOnlyList<PcbParameterInterfaceWrapper> GetParameters(IPCB_Primitive sourcePrimitive, IDataObject? sourceDataObject, TParameterAppurtenance parameterAppurtenance)
        {
            return EnumerateParameters(sourcePrimitive, parameterAppurtenance)
                .Select(p => new PcbParameterInterfaceWrapper(p, sourceDataObject, parameterAppurtenance, sourcePrimitive)).ToList();
        }

        /// <summary>
        /// Lazy iterator: none of this runs until the caller enumerates. A primitive that does not
        /// implement IPCB_PrimitiveParameters yields nothing.
        /// </summary>
        public static IEnumerable<IPCB_Parameter> EnumerateParameters(IPCB_Primitive sourcePrimitive, TParameterAppurtenance parameterAppurtenance)
        {
            if (sourcePrimitive is not IPCB_PrimitiveParameters primitiveParameters)
            {
                yield break;
            }

            // The variant and appurtenance are switched on the primitive itself before export, so
            // the exported list reflects the default variant and the requested appurtenance. This
            // state change is visible to other users of the primitive.
            primitiveParameters.SwitchToDefaultVariant();
            primitiveParameters.SwitchAppurtenance(parameterAppurtenance);

            var paramList = primitiveParameters.ExportToList();
            // The exported list is released when the iteration completes or the enumerator is
            // disposed. A partial enumeration therefore has to dispose its enumerator, which
            // foreach and ToList do.
            using var releaser = new ComObjectReleaser(paramList);

            var paramCount = paramList.GetCount();
            for (var i = 0; i < paramCount; i++)
            {
                yield return paramList.GetByIndex(i);
            }
        }

        public static bool IsSupportFootprintParameters()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.FootprintParameters", false);
        }

        public static bool IsAngleDiffPairRouterAvailable()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Routing.AnyAngleDiffPairRouter", false);
        }

        public static bool IsOptionPcbTextTrueTypeFontSavingSupported()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Text.TTFontSaving", false);
        }

        /// <summary>
        /// Returns the default TrueType font from the system options, or null when the server or
        /// its options are missing.
        /// </summary>
        public static string? GetSubstitudeFontName()
        {
            return global::PCB.GlobalVars.PCBServer?.GetState_SystemOptions()?.GetState_DefaultTTFont();
        }

        public static bool IsTraceCenteringAvailable()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.EnableTraceCentering", false);
        }

        public static bool IsCornerRadiusAbsAvailable()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.Pad.CustomShape.CornerRadiusAbsolute", false);
        }

        public static bool IsOptioncPCBComponentMirroredFootprintSupported()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();
            return options.ReadFeatureBoolean("PCB.Component.MirroredFootprint", false);
        }

        public static bool IsPCBLiveDrillSymbolsAvailable()
        {
            // The only feature flag here that defaults to true: live drill symbols stay available
            // unless the flag turns them off.
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.LiveDrillSymbols", true);
        }

        public static bool IsPhaseTuningEnabled()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("PCB.TraceTuning.PhaseTuning", false);
        }

        /// <summary>
        /// Queries and switches the edit state of a primitive's shared union on one layer. A union
        /// is treated as unlocked on a layer while its active layer is that layer.
        /// </summary>
        public static class Pad
        {
            /// <summary>
            /// True when the primitive's shared union exists and its active layer has the same ID
            /// as the given layer. A null primitive or a primitive with no union gives false.
            /// </summary>
            public static bool IsCustomMaskInEditMode(IPCB_Primitive? primitive, TV7_Layer layer)
            {
                if (primitive is null)
                {
                    return false;
                }

                var primitive2 = (IPCB_Primitive2)primitive;
                var union = primitive2.GetState_SharedUnion();
                if (union is null)
                {
                    return false;
                }

                return union.GetState_ActiveLayer().ID == layer.ID;
            }

            /// <summary>
            /// Locking (value true) cancels any union editing, and unlocking starts editing on the
            /// given layer. Primitives that are not IPCB_Primitive2 are ignored.
            /// </summary>
            public static void SetSharedUnionLocked(IPCB_Primitive? primitive, TV7_Layer layer, bool value)
            {
                if (primitive is not IPCB_Primitive2 primitive2)
                {
                    return;
                }

                // SharedUnion is available for 3D Pads starting with AD23.
                // To not allow going back in history, forbid to manage SharedUnion for 3D pads prior to AD23
                if (primitive2.GetState_Board() is not RT_PCB.IPCB_Board4)
                {
                    return;
                }

                var union = primitive2.GetState_SharedUnion();
                // With no union both branches do nothing, because of the null-conditional calls.
                if (value)
                {
                    union?.CancelEditing();
                }
                else
                {
                    union?.EditPrimitiveOnLayer(layer);
                }
            }

            /// <summary>
            /// Opposite of IsCustomMaskInEditMode when a union exists. For example, with the active
            /// layer at top paste, asking about top solder returns true (locked) and asking about
            /// top paste returns false. With no union it reports unlocked.
            /// </summary>
            public static bool GetSharedUnionLocked(IPCB_Primitive? primitive, TV7_Layer layer)
            {
                if (primitive is IPCB_Primitive2 primitive2)
                {
                    var union = primitive2.GetState_SharedUnion();
                    if (union is not null)
                    {
                        return union.GetState_ActiveLayer().ID != layer.ID;
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns an empty string unless the group has an owner that is a pad. Otherwise the
            /// text is a prefix, a dash and the pad name, for example "U1-3".
            /// </summary>
            public static string GetSharedGroupDescription(IPCB_SharedUnion? group, string parentDesignator)
            {
                if (group is null || group.GetState_OwnerPrimitive() is null)
                {
                    return string.Empty;
                }

                if (group.GetState_OwnerPrimitive() is not IPCB_Pad pad)
                {
                    return string.Empty;
                }

                var component = group.GetState_OwnerPrimitive()?.GetState_Component();
                // The caller's designator is used only when the owning pad belongs to a component.
                // A free pad gets the localized Free resource text instead.
                var condition = component is not null ? parentDesignator : Properties.Resources.Free;
                return condition + "-" + pad.GetState_Name();
            }

        }

        /// <summary>
        /// The four mask layers searched for an active shared union, in this order: top solder,
        /// bottom solder, top paste, bottom paste. They are converted from V6 to V7 layers once,
        /// when the class is initialized.
        /// </summary>
        private static readonly IReadOnlyList<TV7_Layer> PasteAndSolderLayers = new List<TV7_Layer>()
        {
            global::PCB.V7_Layer.V6ToV7(TV6_Layer.eTopSolder),
            global::PCB.V7_Layer.V6ToV7(TV6_Layer.eBottomSolder),
            global::PCB.V7_Layer.V6ToV7(TV6_Layer.eTopPaste),
            global::PCB.V7_Layer.V6ToV7(TV6_Layer.eBottomPaste)
        };

        /// <summary>
        /// Returns the first layer in PasteAndSolderLayers order whose union is being edited. If
        /// none is, editingLayer is the default TV7_Layer and the result is false.
        /// </summary>
        public static bool IsCustomMaskInEditMode(IPCB_Primitive primitive, out TV7_Layer editingLayer)
        {
            foreach (var layer in PasteAndSolderLayers)
            {
                if (PcbHelper.Pad.IsCustomMaskInEditMode(primitive, layer))
                {
                    editingLayer = layer;
                    return true;
                }
            }

            editingLayer = default(TV7_Layer);
            return false;
        }

        public static bool CanShowQrModeProperties()
        {
            // Any missing link in the product feature chain gives false.
            return EDP.GlobalVars.ProductFeatures?.GetPCBFeatures()?.QRCodes() ?? false;
        }

        public static bool IsAnyRegionOfKind(IEnumerable<IDataObject> dataObjects, TRegionKind kind)
        {
            // Only PcbRegionDataObject entries are tested and other kinds are skipped. An empty
            // sequence gives false.
            return dataObjects.Any(primitive =>
            {
                var serializable = primitive as PcbRegionDataObject;
                return serializable is not null && serializable.Kind == kind;
            });
        }

        public static bool Is3DLayoutLayersEnabled()
        {
            return GlobalVars.Client.GetInternalOptions().ReadFeatureBoolean("3DLayout.Layers", false);
        }

        public static bool IsAnyAccordionDiffPair(IEnumerable<IDataObject> primitives)
        {
            return primitives.Any(primitive =>
            {
                // Objects that are not IAccordionDataObject count as false. The == true comparison
                // also maps null to false.
                var accordion = primitive as IAccordionDataObject;
                return accordion?.IsDiffPairAccordion == true;
            });
        }

        /// <summary>
        /// True only when the selection holds at least one component and at least one other object.
        /// An empty selection, all components, or no components all give false.
        /// </summary>
        public static bool IsMixedSelectionWithComponents(IEnumerable<PcbPrimitiveDataObject> dataObjects)
        {
            var onlyComponents = true;
            var containsComponent = false;
            foreach (var primitive in dataObjects)
            {
                if (primitive is PcbComponentDataObject)
                {
                    containsComponent = true;
                }
                else
                {
                    onlyComponents = false;
                }

            }

            return containsComponent && !onlyComponents;
        }

        /// <summary>
        /// Lazy iterator that yields nothing unless isDiffPairAccordion is true and settings is not
        /// null. When it is true, settings must also be an IPCB_AccordionDiffPairMakerSettings,
        /// because its diff pair feeds the classifier.
        /// </summary>
        public static IEnumerable<IPCB_DifferentialPair> EnumerateSourceDiffPairs(IPCB_AccordionMakerSettings? settings, bool isDiffPairAccordion, RT_PCB.IPCB_Board? board)
        {
            if (!isDiffPairAccordion)
            {
                yield break;
            }

            if (settings is null)
            {
                yield break;
            }

            var diffPairAccordionSettings = settings as IPCB_AccordionDiffPairMakerSettings;
            // The classifier must run before its categories are read, since the counts and objects
            // below come from this run.
            settings.DiffPairClassifier_Run(diffPairAccordionSettings!.GetState_DiffPair(), board);
            // The <= count - 1 bounds are the same as < count, so zero categories or zero items
            // mean no passes. Items that are not routed length infos, or whose primitive is not a
            // differential pair, are skipped.
            for (var i = 0; i <= settings.DiffPairClassifier_CategoriesCount() - 1; i++)
            {
                var classifierCategory = settings.DiffPairClassifier_CategoryObjects(i);
                for (var j = 0; j <= classifierCategory.GetCount_ISafeInterfaceList() - 1; j++)
                {
                    var routedLengthInfo = classifierCategory.Get_ISafeInterfaceList(j) as IRoutedLengthInfo;
                    var diffPair = routedLengthInfo?.GetState_Primitive() as IPCB_DifferentialPair;
                    if (diffPair is not null)
                    {
                        yield return diffPair;
                    }
                }
            }
        }

        public static bool ComputePrimitiveClasses(IEnumerable<PcbPrimitiveDataObject> dataObjects)
        {
            // The whole sequence is counted first and compared with the cap (40 by default). With
            // 41 objects nothing is computed and false is returned; with 40 the classes are
            // computed. Because the sequence is enumerated twice, a lazy sequence runs twice.
            var dataObjectsCount = dataObjects.Count();
            var computeClasses = dataObjectsCount <= MaximumAmountOfObjectToComputeClasses();
            if (!computeClasses)
            {
                return false;
            }

            // Unavailable objects are skipped, yet the result is still true even when none of them
            // is available.
            var availableDataObjects = dataObjects.Where(primitive => primitive.IsAvailable);
            foreach (var primitive in availableDataObjects)
            {
                primitive.ComputePrimitiveClasses();
            }

            return true;
        }

        /// <summary>
        /// Cache for IsPolygonArcPourAvailable. It is filled on the first call and kept for the
        /// rest of the process.
        /// </summary>
        private static bool? isPolygonArcPourAvailable;

        public static bool IsPolygonArcPourAvailable()
        {
            if (!isPolygonArcPourAvailable.HasValue)
            {
                var client = GlobalVars.Client;
                var options = client.GetInternalOptions();
                isPolygonArcPourAvailable = options.ReadFeatureBoolean("PCB.Polygon.AdvancedPour", false);
            }

            return isPolygonArcPourAvailable.Value;
        }

        public static bool IsPcbWirebondingImprovementsEnabled()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions();
            return options.ReadFeatureBoolean("PCB.Wirebonding.3DImprovements", false);
        }

        public static bool IsPcbAdvancedViaFencingAvailable()
        {
            var client = GlobalVars.Client;
            var options = client.GetInternalOptions(); ;
            return options.ReadFeatureBoolean("PCB.AdvancedViaFencing", false);
        }

        /// <summary>
        /// A stitching union gets the stitching command, and every other union type gets the
        /// shielding command. The union index is sent as TargetObject. A null union sends nothing.
        /// </summary>
        public static void ApplyViaFencing(IPCB_SmartUnionObject? smartUnion)
        {
            if (smartUnion is null)
            {
                return;
            }

            var path = smartUnion.GetState_UnionType() == TSmartUnionObjectType.eSmartUnionObjectTypeStitching
                ? "PCB:ApplyViaFencingStitching"
                : "PCB:ApplyViaFencingShielding";
            Utils.MessageRouterSendCommandToModule(path, $"TargetObject={smartUnion.GetState_UnionIndex()}", GlobalVars.Client.GetCurrentView());
        }

        /// <summary>
        /// Same type dispatch and TargetObject format as ApplyViaFencing, using the cancel
        /// commands.
        /// </summary>
        public static void CancelViaFencing(IPCB_SmartUnionObject? smartUnion)
        {
            if (smartUnion is null)
            {
                return;
            }

            var path = smartUnion.GetState_UnionType() == TSmartUnionObjectType.eSmartUnionObjectTypeStitching
                ? "PCB:CancelViaFencingStitching"
                : "PCB:CancelViaFencingShielding";
            Utils.MessageRouterSendCommandToModule(path, $"TargetObject={smartUnion.GetState_UnionIndex()}", GlobalVars.Client.GetCurrentView());
        }

        public static bool GetStitchingApplicableRule(IPCB_ViaStitchingSU2 stitching, out IPCB_ClearanceConstraint? rule)
        {
            // Looks up the clearance rule that applies to the stitching template via.
            var template = stitching.GetState_Options2().GetState_TemplateVia();
            var first = RuleHelper.GetUnaryRuleForPrimitive(template, TRuleKind.eRule_Clearance) as IPCB_ClearanceConstraint;
            // The rule is rejected only when its net scope is not NamedNetOrNetClass and its first
            // scope is not "IsStitchingVia"; meeting either condition is enough to accept it. A
            // null rule makes both lifted comparisons true, so it is rejected with rule set to
            // null.
            if (first?.GetState_NetScope() != TNetScope.eNetScope_NamedNetOrNetClass
                     && first?.GetState_Scope1Expression() != "IsStitchingVia")
            {
                rule = null;
                return false;
            }

            rule = first;
            return rule is not null;
        }

        /// <summary>
        /// Creates a clearance constraint that is applied to
        /// Via stitching in order to avoid overlapping vias.
        ///
        /// The rule should look like:
        /// => Scope 1: IsStitchingVia
        /// => Scope 2: (IsVia And (Not IsStitchingVia)) Or IsPad
        /// </summary>
        public static IPCB_ClearanceConstraint CreateStitchingApplicableRule(RT_PCB.IPCB_Board? board)
        {
            // Its first scope is "IsStitchingVia", the expression GetStitchingApplicableRule
            // accepts. A board that is not an IPCB_Board2 reaches RuleHelper as null.
            var ruleName = "Via Stitching Default Constraint";
            var scope1 = "IsStitchingVia";
            var scope2 = "(IsVia And (Not IsStitchingVia)) Or IsPad";
            return RuleHelper.CreateClearanceRule(board as IPCB_Board2, ruleName, scope1, scope2);
        }

        /// <summary>
        /// Cache for IsAutomaticRepourOnChange. It is filled on the first call and never refreshed,
        /// so later changes to the repour mode are not seen.
        /// </summary>
        private static bool? isAutomaticRepourOnChange = null;

        public static bool IsAutomaticRepourOnChange()
        {
            if (!isAutomaticRepourOnChange.HasValue)
            {
                // True only when the repour mode is ThresholdOnly. A missing server or missing
                // options compare as not equal, and false is cached.
                isAutomaticRepourOnChange = global::PCB.GlobalVars.PCBServer?.GetState_SystemOptions()?.GetState_PolygonRepour() == TPolygonRepourMode.ePolygonRepour_ThresholdOnly;
            }
            return isAutomaticRepourOnChange.HasValue && isAutomaticRepourOnChange.Value;
        }
    }
}
