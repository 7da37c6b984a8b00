/*
 * Extension helpers for the PCB comparison code. They format board coordinates and areas as mil or
 * millimetre text and turn layers and layer partitions into display names. They start the PCB and
 * layer stack servers, open or create documents, and enumerate layers, board objects, group
 * objects and layer stack entries as lazy sequences. Board and group enumeration wraps the native
 * iterator's create/destroy pair in an iterator block, so the iterator is released only when the
 * caller's loop ends or is abandoned. The colour helpers convert between the stored blue-green-red
 * value and the ARGB layout used by Color.
 */
namespace Melnotro.Comparison.Pcb
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using PCB = Melnotro.PCB;
    using RT_ClientServerInterface;
    using RT_PCB;
    using RT_Workspace;

    #region Global Helper

    /// <summary>
    /// Definition of general helper extensions.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Compares two strings case-insensitively under invariant culture rules. The call is made
        /// on s1, so a null s1 throws NullReferenceException, while a null s2 just gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Boolean SameWith(this String s1, String s2)
        {
            return s1.Equals(s2, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// One internal coordinate unit is 1/10000 mil. For example, 100000 coords gives 10 mil.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Double ToMil(Double v)
        {
            // convert from coords to mils
            const Double MilConversionRate = 0.0001;
            return v*MilConversionRate;
        }

        /// <summary>
        /// Goes through mils and then scales by 0.0254 mm per mil. Tracing 100000 coords: 10 mil,
        /// then 0.254 mm.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Double ToMillimeters(Double v)
        {
            // convert from coords to millimeters
            const Double MillimeterConversionRate = 0.0254;

            return ToMil(v)*MillimeterConversionRate;
        }

        /// <summary>
        /// The "0.##" format keeps at most two decimals and drops trailing zeros. With invariant
        /// culture the separator is always a dot: 0.254 gives "0.25", 10.0 gives "10", 1.005 gives
        /// "1" or "1.01" depending on binary rounding.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static String ToStringRounded(this Double v)
        {
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a raw coordinate to text with a unit suffix. For example, 100000 with
        /// Millimeters gives "0.25mm" and with Mils gives "10mil".
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static String ToCoordStr(this Double v,
                                        LengthUnit lengthUnit)
        {
            switch (lengthUnit)
            {
                case LengthUnit.Mils:
                    return ToMil(v).ToStringRounded() + "mil";
                case LengthUnit.Millimeters:
                    return ToMillimeters(v).ToStringRounded() + "mm";
                default:
                    // Any LengthUnit value other than the two handled ones falls back to mils
                    // rather than throwing.
                    return ToMil(v).ToStringRounded() + "mil";
            }
        }

        /// <summary>
        /// Widens the integer to Double, so results match the Double overload exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static String ToCoordStr(this Int32 v,
                                        LengthUnit lengthUnit)
        {
            return ((Double) v).ToCoordStr(lengthUnit);
        }

        /// <summary>
        /// The area arrives in square coords. The method takes the side length, converts that
        /// length with the linear helpers and squares it again. This gives the same result as
        /// scaling by the square of the conversion rate. A negative area makes Math.Sqrt return
        /// NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static String ToAreaStr(this Double v,
                                       LengthUnit lengthUnit)
        {
            // use length for computation
            v = Math.Sqrt(v);

            switch (lengthUnit)
            {
                case LengthUnit.Mils:
                    // Worked example: 1e10 square coords, then a side of 100000 coords, then 10
                    // mil, then "100sq. mil".
                    return (ToMil(v)*ToMil(v)).ToStringRounded() + "sq. mil";
                case LengthUnit.Millimeters:
                    // With the same 1e10 input, the side is 0.254 mm, the square is 0.064516, and
                    // the text is "0.06sq. mm".
                    return (ToMillimeters(v)*ToMillimeters(v)).ToStringRounded() + "sq. mm";
                default:
                    return (ToMil(v)*ToMil(v)).ToStringRounded() + "sq. mil";
            }
        }

        /// <summary>
        /// The cast to Double can lose precision for values above 2^53, though board areas stay
        /// well below that.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static String ToAreaStr(this Int64 v,
                                       LengthUnit lengthUnit)
        {
            return ((Double) v).ToAreaStr(lengthUnit);
        }

        /// <summary>
        /// C# % keeps the sign of the dividend, so the result lies strictly between -360 and 360.
        /// For example, 370 gives 10, 720 gives 0, -90 stays -90 and -450 gives -90.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Double NormalizeAngle(Double v)
        {
            return v%360;
        }

        /// <summary>
        /// Wraps the V6 layer in a PCB.V7_Layer and returns that object's own ToString text.
        /// </summary>
        public static String ToStringLong(this RT_PCB.TV6_Layer layer)
        {
            PCB.V7_Layer v7Layer = new PCB.V7_Layer(layer);
            return v7Layer.ToString();
        }

        /// <summary>
        /// Same as the V6 overload, but for a layer already in V7 form.
        /// </summary>
        public static String ToStringLong(this Basic.TV7_Layer layer)
        {
            PCB.V7_Layer v7Layer = new PCB.V7_Layer(layer);
            return v7Layer.ToString();
        }

        /// <summary>
        /// Uses LayerToString with this class's partition names and the layer's own constant
        /// formatter. So the partition part of the text comes from LayerPartitionToDisplayString
        /// below.
        /// </summary>
        public static String ToStringShort(this Basic.TV7_Layer layer)
        {
            PCB.V7_Layer v7Layer = new PCB.V7_Layer(layer);
            return PCB.V7_Layer.LayerToString(v7Layer, LayerPartitionToDisplayString, v7Layer.LayerConstantToString);
        }

        /// <summary>
        /// Maps each layer partition to a fixed display name. Some names end with a space
        /// (Mid-Layer, Mechanical, Dielectric and both Coverlay entries), and any caller that
        /// compares or trims these strings must allow for it. Any partition not listed throws, so
        /// adding a new partition value requires adding a case here.
        /// </summary>
        public static String LayerPartitionToDisplayString(RT_PCB.TLayerPartition l)
        {
            switch (l)
            {
                case TLayerPartition.eNoLayer:
                    return "NoLayer";
                case TLayerPartition.eTopLayer:
                    return "Top Layer";
                case TLayerPartition.eMidLayer:
                    return "Mid-Layer ";
                case TLayerPartition.eBottomLayer:
                    return "Bottom Layer";
                case TLayerPartition.eTopOverlay:
                    return "Top Overlay";
                case TLayerPartition.eBottomOverlay:
                    return "Bottom Overlay";
                case TLayerPartition.eTopPaste:
                    return "Top Paste";
                case TLayerPartition.eBottomPaste:
                    return "Bottom Paste";
                case TLayerPartition.eTopSolder:
                    return "Top Solder";
                case TLayerPartition.eBottomSolder:
                    return "Bottom Solder";
                case TLayerPartition.eInternalPlane:
                    return "Internal Plane";
                case TLayerPartition.eDrillGuide:
                    return "Drill Guide";
                case TLayerPartition.eKeepOutLayer:
                    return "Keep-Out Layer";
                case TLayerPartition.eMechanicalLayer:
                    return "Mechanical ";
                case TLayerPartition.eDrillDrawing:
                    return "Drill Drawing";
                case TLayerPartition.eMultiLayer:
                    return "Multi-Layer";
                case TLayerPartition.eConnectionsLayer:
                    return "Connections";
                case TLayerPartition.eBackgroundLayer:
                    return "Background";
                case TLayerPartition.eDRCErrorMarkers:
                    return "DRC Error Markers";
                case TLayerPartition.eDRCDetailMarkers:
                    return "DRC Detail Markers";
                case TLayerPartition.eSelectionsLayer:
                    return "Selections";
                case TLayerPartition.eVisibleGrid1:
                    return "Visible Grid 1";
                case TLayerPartition.eVisibleGrid2:
                    return "Visible Grid 2";
                case TLayerPartition.ePadHoles:
                    return "Pad Holes";
                case TLayerPartition.eViaHoles:
                    return "Via Holes";
                case TLayerPartition.eTopPadMaster:
                    return "Top Pad Master";
                case TLayerPartition.eBottomPadMaster:
                    return "Bottom Pad Master";
                case TLayerPartition.eDielectricLayer:
                    return "Dielectric ";
                case TLayerPartition.eTopCoverlayLayer:
                    return "Top Coverlay ";
                case TLayerPartition.eBottomCoverlayLayer:
                    return "Bottom Coverlay ";
                default:
                    throw new Exception($"Unknown layer partition {l}");
            }
        }


        /// <summary>
        /// Builds a HashSet from the sequence. A null comparer makes HashSet use the type's default
        /// equality, and duplicates in source are silently collapsed.
        /// </summary>
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source,
                                              IEqualityComparer<T> comparer = null)
        {
            return new HashSet<T>(source, comparer);
        }

        /// <summary>
        /// Asks the client to start the server named "PCB" on every call and then looks it up by
        /// the same name. A module that is missing or is not an IPCB_ServerInterface ends in an
        /// exception, never a null return.
        /// </summary>
        public static IPCB_ServerInterface GetPcbServer(this IClient client)
        {
            // Start the PCB server
            client.StartServer("PCB");

            // cast to the PCB server
            var serverAsPcbServer = client.GetServerModuleByName("PCB") as IPCB_ServerInterface;
            if (serverAsPcbServer != null)
            {
                return serverAsPcbServer;
            }

            throw new Exception("Failed to get PCB server");
        }

        /// <summary>
        /// Its result is discarded; the call is made only for the side effect of starting the PCB
        /// server first.
        /// </summary>
        public static Rt_LayerStackManager.Interfaces.ILayerStackManager GetLsmServer(this IClient client)
        {
            // for work properly LsmServer must not start before PCB
            // start server in this sequence
            client.GetPcbServer();

            // Start the LayerStackManager server
            client.StartServer("LayerStackManager");

            // cast to the LayerStackManager server
            var serverAsLsmServer = client.GetServerModuleByName("LayerStackManager") as Rt_LayerStackManager.Interfaces.ILayerStackManager;
            if (serverAsLsmServer != null)
            {
                return serverAsLsmServer;
            }

            throw new Exception("Failed to get LSM server");
        }

        /// <summary>
        /// Works out the document kind from the path and opens the document. A null result from the
        /// client is turned into an exception naming the path, so callers never receive null.
        /// </summary>
        public static IServerDocument OpenDocument(this IClient client,
                                                   String documentPath)
        {
            var docKind = client.GetDocumentKindFromDocumentPath(documentPath);
            var document = client.OpenDocumentShowOrHide(docKind, documentPath, true);
            if (document == null)
            {
                throw new Exception("Could not open document \"" + documentPath + "\"");
            }
            return document;
        }

        /// <summary>
        /// Builds a layer stack document from a new, empty board. A temporary PCB document is
        /// created only so that LoadFromPcb has a file to read. The finally block looks that
        /// document up by its file name and closes it even when loading fails. The returned layer
        /// stack document stays open and belongs to the caller.
        /// </summary>
        public static Rt_LayerStackManager.Interfaces.ILayerStackDocument GetNewLsmDocument(this IClient client)
        {
            var lsmDoc = client.GetLsmServer().CreateDocument();
            var pcbBoard = client.CreatePcbBoardWithDocument();
            try
            {
                lsmDoc.LoadFromPcb(pcbBoard.GetState_FileName());
            }
            finally
            {
                // close the temporary board document
                var nestedDoc = client.GetDocumentByPath(pcbBoard.GetState_FileName());
                client.CloseDocument(nestedDoc);
            }
            return lsmDoc;
        }

        /// <summary>
        /// Loads the layer stack straight from an existing PCB path. Unlike GetNewLsmDocument, no
        /// document is created or closed here.
        /// </summary>
        public static Rt_LayerStackManager.Interfaces.ILayerStackDocument GetLsmDocumentFromPcb(this IClient client,
                                                                                                String pcbPath)
        {
            var lsmDoc = client.GetLsmServer().CreateDocument();
            lsmDoc.LoadFromPcb(pcbPath);
            return lsmDoc;
        }

        /// <summary>
        /// A fresh GUID is used for both name arguments, so repeated calls never collide with an
        /// open document. The result is null when the new document does not expose a board.
        /// </summary>
        public static IPCB_Board CreatePcbBoardWithDocument(this IClient client)
        {
            var guid = Guid.NewGuid().ToString();
            var serverDocument = client.OpenNewDocument("PCB", guid, guid, false);
            return serverDocument.GetBoard();
        }

        /// <summary>
        /// Null-conditional chaining returns null when the document is null or its server document
        /// is not a PCB document, instead of throwing.
        /// </summary>
        public static PCBInterfaces.IPCB_Board2 GetBoard(this IDocument document)
        {
            return (document?.DM_ServerDocument() as PCBInterfaces.IPCBDocumentInterface)?.GetIBoard();
        }

        public static PCBInterfaces.IPCB_Board2 GetBoard(this IServerDocument document)
        {
            return (document as PCBInterfaces.IPCBDocumentInterface)?.GetIBoard();
        }

        /// <summary>
        /// Solder mask layer objects can also be dielectric layers. They are excluded from this
        /// test so that GetLayerObjects keeps them while dropping ordinary dielectrics.
        /// </summary>
        private static Boolean IsInnerDielectricLayer(this IPCB_LayerObject layerObj)
        {
            return layerObj is IPCB_DielectricLayer && !(layerObj is IPCB_SolderMaskLayer);
        }

        /// <summary>
        /// Lazy enumeration: nothing runs until the caller iterates, and each new enumeration walks
        /// the stack again and creates fresh layer objects. The order is: stack layers top-down
        /// minus inner dielectrics, then the optional multi-layer, then the optional service
        /// layers, then enabled mechanical layers.
        /// </summary>
        public static IEnumerable<IPCB_LayerObject> GetLayerObjects(this IPCB_Board pcbBoard,
                                                                    Boolean includeMechanical,
                                                                    Boolean includeMultiLayer,
                                                                    Boolean includeServiceLayers)
        {
            // A board whose master stack is not an IPCB_MasterLayerStack2 gives null here, and the
            // Iterator call then throws.
            var layerStack = pcbBoard.GetState_MasterStack() as IPCB_MasterLayerStack2;
            var layerIterator = layerStack.Iterator();
            while (layerIterator.Next())
            {
                var layerObj = layerIterator.LayerObject();
                if (!layerObj.IsInnerDielectricLayer())
                {
                    yield return layerObj;
                }
            }

            if (includeMultiLayer)
            {
                yield return layerStack.CreateLayer(new Basic.TV7_Layer {ID = 74u});
            }
            if (includeServiceLayers)
            {
                yield return layerStack.CreateLayer(new Basic.TV7_Layer {ID = 81u});
                yield return layerStack.CreateLayer(new Basic.TV7_Layer {ID = 82u});
                yield return layerStack.CreateLayer(new Basic.TV7_Layer {ID = 76u});
            }

            // Mechanical layers come last, so stopping here leaves the earlier groups intact.
            if (!includeMechanical)
            {
                yield break;
            }

            // Probes each mechanical slot from 1 to 1024 and yields only the slots marked as
            // enabled.
            for (Int32 i = 1; i <= 1024; i++)
            {
                var layerObj = layerStack.GetMechanicalLayer(i);
                if (layerObj.GetState_MechLayerEnabled())
                {
                    yield return layerObj;
                }
            }
        }

        /// <summary>
        /// Lazily yields board objects that pass the object-type filter, the optional layer set and
        /// the optional predicate. Because this is an iterator block, the finally clause that
        /// destroys the native iterator runs when enumeration completes or when a consuming foreach
        /// exits early.
        /// </summary>
        public static IEnumerable<IPCB_Primitive> GetBoardObjects(this IPCB_Board pcbBoard,
                                                                  IPCB_LayerSet layerSet,
                                                                  Predicate<IPCB_Primitive> acceptPrimCallback,
                                                                  params TObjectId[] objectIds)
        {
            // create iterator for all objects on the board
            var boardIterator = pcbBoard.BoardIterator_Create();
            try
            {
                // Without object ids every object type is accepted, and the board outline is then
                // not added at the end.
                if (objectIds.Count() == 0)
                {
                    boardIterator.SetState_FilterAll();
                }
                else
                {
                    boardIterator.AddFilter_ObjectSet(new TObjectSet(objectIds));
                }

                if (layerSet != null)
                {
                    boardIterator.AddFilter_IPCB_LayerSet(layerSet);
                }

                // add objects to the list
                var pcbObj = boardIterator.FirstPCBObject();
                while (pcbObj != null)
                {
                    if (acceptPrimCallback == null || acceptPrimCallback(pcbObj))
                    {
                        yield return pcbObj;
                    }

                    pcbObj = boardIterator.NextPCBObject();
                }
            }
            finally
            {
                pcbBoard.BoardIterator_Destroy(ref boardIterator);
            }

            // The board outline is yielded only when its id was asked for explicitly. It is added
            // after the iterator has been destroyed and ignores layerSet, though the predicate
            // still applies.
            if (objectIds.Contains(TObjectId.eBoardOutlineObject))
            {
                var boardOutlline = pcbBoard.GetState_BoardOutline();
                if (acceptPrimCallback == null || acceptPrimCallback(boardOutlline))
                {
                    yield return boardOutlline;
                }
            }
        }

        /// <summary>
        /// Same pattern as GetBoardObjects, but iterates a group such as a net or component and has
        /// no layer filter. The iterator is destroyed when enumeration stops.
        /// </summary>
        public static IEnumerable<IPCB_Primitive> GetGroupObjects(this IPCB_Group pcbGroup,
                                                                  Predicate<IPCB_Primitive> acceptPrimitiveFunc = null,
                                                                  params TObjectId[] objectIds)
        {
            // create iterator for all objects in the group
            var boardIterator = pcbGroup.GroupIterator_Create();
            try
            {
                if (objectIds.Count() == 0)
                {
                    boardIterator.SetState_FilterAll();
                }
                else
                {
                    boardIterator.AddFilter_ObjectSet(new TObjectSet(objectIds));
                }

                // add objects to the list
                var pcbObj = boardIterator.FirstPCBObject();
                while (pcbObj != null)
                {
                    if (acceptPrimitiveFunc == null || acceptPrimitiveFunc(pcbObj))
                    {
                        yield return pcbObj;
                    }
                    pcbObj = boardIterator.NextPCBObject();
                }
            }
            finally
            {
                pcbGroup.GroupIterator_Destroy(ref boardIterator);
            }
        }

        /// <summary>
        /// ToList drains the lazy sequence first, which also runs the iterator's finally and
        /// destroys it. Only then are objects removed, so the group is never changed while it is
        /// being iterated.
        /// </summary>
        public static void ClearGroup(this IPCB_Group pcbGroup,
                                      Predicate<IPCB_Primitive> acceptPrimitiveFunc = null)
        {
            foreach (var pcbObj in pcbGroup.GetGroupObjects(acceptPrimitiveFunc).ToList())
            {
                pcbGroup.RemovePCBObject(pcbObj);
            }
        }

        /// <summary>
        /// Passes no object ids, so every object type is collected, but the board outline is not
        /// among the objects removed. The list is materialised before removal for the same reason
        /// as in ClearGroup.
        /// </summary>
        public static void ClearBoard(this IPCB_Board pcbBoard,
                                      Predicate<IPCB_Primitive> acceptPrimitiveFunc = null)
        {
            foreach (var pcbObj in pcbBoard.GetBoardObjects(null, acceptPrimitiveFunc).ToList())
            {
                pcbBoard.RemovePCBObject(pcbObj);
            }
        }

        /// <summary>
        /// Arcs report their line width and tracks their width. Any other object type counts as
        /// width 0.
        /// </summary>
        private static Int32 GetPrimWidth(this IPCB_Primitive prim)
        {
            switch (prim.GetState_ObjectID())
            {
                case TObjectId.eArcObject:
                    return ((IPCB_Arc) prim).GetState_LineWidth();
                case TObjectId.eTrackObject:
                    return ((IPCB_Track) prim).GetState_Width();
            }

            return 0;
        }

        /// <summary>
        /// The narrowest and widest track or arc of a net; a net without any gives 0.
        /// </summary>
        public static Int32 GetMinTrackArcWidth(this IPCB_Net net)
        {
            // Takes only track and arc objects from the net group and maps each to its width.
            // DefaultIfEmpty(0) keeps Min from throwing on an empty net. For example, widths 8, 10
            // and 12 give 8.
            return net.GetGroupObjects(null, TObjectId.eTrackObject, TObjectId.eArcObject).Select(GetPrimWidth).DefaultIfEmpty(0).Min();
        }

        public static Int32 GetMaxTrackArcWidth(this IPCB_Net net)
        {
            // Uses the same selection as GetMinTrackArcWidth, so widths 8, 10 and 12 give 12, and
            // an empty net gives 0.
            return net.GetGroupObjects(null, TObjectId.eTrackObject, TObjectId.eArcObject).Select(GetPrimWidth).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Width of the outline's bounding rectangle in internal coords. For example, Left 0 and
        /// Right 50000 gives 50000, which is 5 mil through ToMil.
        /// </summary>
        public static Int32 GetSizeX(this IPCB_BoardOutline pcbBoardOutline)
        {
            var boundRect = pcbBoardOutline.BoundingRectangle();
            return boundRect.Right - boundRect.Left;
        }

        public static Int32 GetSizeY(this IPCB_BoardOutline pcbBoardOutline)
        {
            // Subtracts Bottom from Top because Top holds the larger y value in this rectangle. A
            // positive height therefore needs Top to be greater than Bottom.
            var boundRect = pcbBoardOutline.BoundingRectangle();
            return boundRect.Top - boundRect.Bottom;
        }

        /// <summary>
        /// A primitive counts as free only when it belongs to neither a component nor a polygon.
        /// </summary>
        public static Boolean IsFreePrimitive(this IPCB_Primitive prim)
        {
            return !prim.GetState_InComponent() && !prim.GetState_InPolygon();
        }

        /// <summary>
        /// Yields every stack of the document's stackup by index, lazily. The count is read again
        /// on each loop pass.
        /// </summary>
        public static IEnumerable<Rt_LayerStackManager.Interfaces.ILsmSdkLayerStack> GetLayerStacks(this Rt_LayerStackManager.Interfaces.ILayerStackDocument lsmDoc)
        {
            var stackup = lsmDoc.GetState_Stackup();
            var stacks = stackup.GetState_Stacks();

            for (Int32 index = 0; index < stacks.GetCount(); index++)
            {
                var stack = stacks.GetItem(index);
                yield return stack;
            }
        }

        /// <summary>
        /// This is a plain static method, not an extension. String.Equals is ordinal and
        /// case-sensitive, and the first stack with that exact name wins. A missing name, or a
        /// document with no stacks, throws instead of returning null.
        /// </summary>
        public static Rt_LayerStackManager.Interfaces.ILsmSdkLayerStack GetLayerStackByName(Rt_LayerStackManager.Interfaces.ILayerStackDocument lsmDoc,
                                                                                            String stackName)
        {
            var stack = lsmDoc.GetLayerStacks().Where(s => stackName.Equals(s.GetState_Name())).FirstOrDefault();
            if (stack == null)
            {
                throw new Exception("The layer stack \"" + stackName + "\" not found");
            }

            return stack;
        }

        /// <summary>
        /// An empty layerTypeIds array yields every layer. Otherwise a layer is kept only if its
        /// type id exactly matches one of the given ids.
        /// </summary>
        public static IEnumerable<Rt_LayerStackManager.Interfaces.ILsmSdkLayer> GetLayers(this Rt_LayerStackManager.Interfaces.ILsmSdkLayerStack stack,
                                                                                          params String[] layerTypeIds)
        {
            var layers = stack.GetState_Layers();

            for (Int32 index = 0; index < layers.GetCount(); index++)
            {
                var layer = layers.GetItem(index);
                var layerTypeId = layer.GetState_TypeId();
                if (layerTypeIds.Length == 0 || layerTypeIds.Contains(layerTypeId))
                {
                    yield return layer;
                }
            }
        }

        /// <summary>
        /// Concatenates the layers of every stack in stack order without removing duplicates. A
        /// layer returned by more than one stack appears once per stack.
        /// </summary>
        public static IEnumerable<Rt_LayerStackManager.Interfaces.ILsmSdkLayer> GetAllLayers(this Rt_LayerStackManager.Interfaces.ILayerStackDocument lsmDoc)
        {
            var stackup = lsmDoc.GetState_Stackup();
            var stacks = stackup.GetState_Stacks();

            for (Int32 stackIdx = 0; stackIdx < stacks.GetCount(); stackIdx++)
            {
                var stack = stacks.GetItem(stackIdx);
                foreach (var layer in stack.GetLayers())
                {
                    yield return layer;
                }
            }
        }

        /// <summary>
        /// Returns the property as text for the two value kinds handled here. It returns null when
        /// the key is absent or the value is some other kind. Localised strings are read using the
        /// invariant culture's name as the language key.
        /// </summary>
        public static String GetPropertyByName(this Rt_LayerStackManager.Interfaces.ILsmSdkLayer layer,
                                               String propertyName)
        {
            var properties = layer.GetState_Properties();
            if (properties.ContainsKey(propertyName))
            {
                var prop = properties.GetValue(propertyName);
                if (prop is RT_XLibrariesInterfaces.IXLibValue)
                {
                    return ((RT_XLibrariesInterfaces.IXLibValue) prop).GetState_StrVal();
                }

                if (prop is RT_XLibrariesInterfaces.IXLibLString)
                {
                    return ((RT_XLibrariesInterfaces.IXLibLString) prop).GetValue(CultureInfo.InvariantCulture.ToString());
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the primitive and, for a group, adds a copy of each direct child to the copied
        /// group. Children are copied with Replicate, not DeepReplicate, so children of nested
        /// groups are not copied by this method.
        /// </summary>
        public static IPCB_Primitive DeepReplicate(this IPCB_Primitive prim)
        {
            var repPrim = prim.Replicate();

            var group = prim as IPCB_Group;
            if (group != null)
            {
                var repGroup = repPrim as IPCB_Group;

                foreach (var subprim in group.GetGroupObjects())
                {
                    repGroup.AddPCBObject(subprim.Replicate());
                }
            }

            return repPrim;
        }

        /// <summary>
        /// Flattens one level: the primitive itself (unless excluded), then the children of a
        /// group, then, for a component, its name and comment objects. Grandchildren are not
        /// visited.
        /// </summary>
        public static IEnumerable<IPCB_Primitive> ExpandPrimitive(this IPCB_Primitive prim, Boolean includeThisPrim = true)
        {
            if (includeThisPrim)
            {
                yield return prim;
            }

            var group = prim as IPCB_Group;
            if (group != null)
            {
                foreach (var subprim in group.GetGroupObjects())
                {
                    yield return subprim;
                }
            }

            var comp = prim as IPCB_Component;
            if (comp != null)
            {
                yield return comp.GetState_Name();
                yield return comp.GetState_Comment();
            }
        }

        /// <summary>
        /// A group contributes only its children's local unique ids, not its own id. Any other
        /// primitive contributes exactly its own id.
        /// </summary>
        public static IEnumerable<Int32> GetSubPrimitiveIds(this IPCB_Primitive prim)
        {
            var group = prim as IPCB_Group;
            if (group != null)
            {
                foreach (var item in group.GetGroupObjects())
                {
                    yield return (Int32) (item as PCBInterfaces.IPCB_Primitive3).GetLocalUniqueID();
                }
            }
            else
            {
                yield return (Int32) (prim as PCBInterfaces.IPCB_Primitive3).GetLocalUniqueID();
            }
        }

        #region Colors

        /// <summary>
        /// Color.FromArgb(Int32) reads the value as 0xAARRGGBB, so swapping R and B turns a
        /// blue-green-red value into ARGB with the given alpha. For example, 0x0000FF gives R=0 and
        /// B=0xFF, and the result is 0xFFFF0000 for opacity 255. The swap is its own inverse, so
        /// the same method converts in both directions.
        /// </summary>
        private static Int32 BGRtoRGB(Int32 color, Int32 opacity)
        {
            var sysColor = Color.FromArgb(color);
            return Color.FromArgb(opacity, sysColor.B, sysColor.G, sysColor.R).ToArgb();
        }

        /// <summary>
        /// Treats the integer as ARGB, which matches the output of GetLayerColor.
        /// </summary>
        public static String ColorToHexRGBA(Int32 color)
        {
            return ColorToHexRGBA(Color.FromArgb(color));
        }

        /// <summary>
        /// Writes lowercase "#RRGGBBAA" with alpha last. For example, opaque red 0xFFFF0000 becomes
        /// "#ff0000ff".
        /// </summary>
        public static String ColorToHexRGBA(Color color)
        {
            return "#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2") + color.A.ToString("x2");
        }

        /// <summary>
        /// Reads the layer colour from the PCB server's system options and returns it as fully
        /// opaque ARGB.
        /// </summary>
        public static Int32 GetLayerColor(this IClient client, Basic.TV7_Layer layer)
        {
            var intColor = (int) client.GetPcbServer().GetState_SystemOptions().GetState_LayerColors_V7(layer);
            return BGRtoRGB(intColor, 255);
        }

        /// <summary>
        /// Expects an ARGB colour, swaps it back to blue-green-red and stores it with opacity 0.
        /// This clears the top byte, so only the low 24 colour bits reach the options.
        /// </summary>
        public static void SetLayerColor(this IClient client, Basic.TV7_Layer layer, Int32 color)
        {
            client.GetPcbServer().GetState_SystemOptions().SetState_LayerColors_V7(layer, (uint) BGRtoRGB(color, 0));
        }

        #endregion

        /// <summary>
        /// A top/bottom pair of layers for component placement. Name comes from the mechanical pair
        /// kind, or is "Paste", "Overlay" or "Solder". A default instance has both layers null.
        /// </summary>
        public struct LayerPair
        {
            // ReSharper disable InconsistentNaming

            public IPCB_LayerObject Top;

            public IPCB_LayerObject Bottom;

            public String Name;
            // ReSharper restore InconsistentNaming
        }

        /// <summary>
        /// Yields mechanical pairs first in index order, then the paste, overlay and solder pairs.
        /// allLayers is a lazy sequence, so each FirstOrDefault below walks the layer stack again
        /// and creates new layer objects.
        /// </summary>
        public static IEnumerable<LayerPair> EnumerateComponentLayerPairs(this IPCB_Board board)
        {
            // only pairs without multilayer support
            var allLayers = board.GetLayerObjects(true, false, false);

            // add mechanic layer pairs
            var mechanicalLayerPairs = board.GetState_MechanicalPairs();
            if (mechanicalLayerPairs != null)
            {
                for (Int32 i = 0; i < mechanicalLayerPairs.Count(); i++)
                {
                    var layerPair = mechanicalLayerPairs.GetState_LayerPair(i);
                    var mechanicalLayerKind = mechanicalLayerPairs.GetState_LayerPairKind(i);
                    // Pair entries are matched to layer objects by V7 id. A pair whose mechanical
                    // layer is not enabled, and so missing from allLayers, is skipped without any
                    // error.
                    var topMechanicalLayer = allLayers.FirstOrDefault(t => t.V7_LayerID().ID == layerPair.Layer1.ID);
                    var bottomMechanicalLayer = allLayers.FirstOrDefault(t => t.V7_LayerID().ID == layerPair.Layer2.ID);

                    if (topMechanicalLayer != null && bottomMechanicalLayer != null)
                    {
                        yield return new LayerPair {Top = topMechanicalLayer, Bottom = bottomMechanicalLayer, Name = GetMechanicalPairNameByKind(mechanicalLayerKind)};
                    }
                }
            }

            // add paste pair
            var topCopperLayer = allLayers.FirstOrDefault(t => t.V6_LayerID() == TV6_Layer.eTopPaste);
            var bottomCopperLayer = allLayers.FirstOrDefault(t => t.V6_LayerID() == TV6_Layer.eBottomPaste);
            // A pair is reported only when both its top and bottom layers exist in the enumerated
            // set.
            if (topCopperLayer != null && bottomCopperLayer != null)
            {
                yield return new LayerPair {Top = topCopperLayer, Bottom = bottomCopperLayer, Name = "Paste"};
            }

            // add overlay pair
            topCopperLayer = allLayers.FirstOrDefault(t => t.V6_LayerID() == TV6_Layer.eTopOverlay);
            bottomCopperLayer = allLayers.FirstOrDefault(t => t.V6_LayerID() == TV6_Layer.eBottomOverlay);
            if (topCopperLayer != null && bottomCopperLayer != null)
            {
                yield return new LayerPair {Top = topCopperLayer, Bottom = bottomCopperLayer, Name = "Overlay"};
            }

            // add solder mask pair
            topCopperLayer = allLayers.FirstOrDefault(t => t.V6_LayerID() == TV6_Layer.eTopSolder);
            bottomCopperLayer = allLayers.FirstOrDefault(t => t.V6_LayerID() == TV6_Layer.eBottomSolder);

            if (topCopperLayer != null && bottomCopperLayer != null)
            {
                yield return new LayerPair {Top = topCopperLayer, Bottom = bottomCopperLayer, Name = "Solder"};
            }
        }

        /// <summary>
        /// Maps each known mechanical pair kind to a display name. An unknown kind throws, and
        /// because the caller is lazy the exception surfaces in the middle of enumeration.
        /// </summary>
        private static String GetMechanicalPairNameByKind(TMechanicalLayerPairKind mechanicalLayerKind)
        {
            switch (mechanicalLayerKind)
            {
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_Undefined:
                    return "Undefined";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_Assembly:
                    return "Assembly";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_Coating:
                    return "Coating";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_ComponentCenter:
                    return "Component Center";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_ComponentOutline:
                    return "Component Outline";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_Courtyard:
                    return "Courtyard";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_Designator:
                    return "Designator";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_Dimension:
                    return "Dimensions";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_GluePoints:
                    return "Glue Points";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_GoldPlating:
                    return "Gold Plating";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_Value:
                    return "Value";
                case TMechanicalLayerPairKind.eMechanicalLayerPairKind_3DBody:
                    return "3D Body";
                default:
                    throw new ArgumentOutOfRangeException(nameof(mechanicalLayerKind), mechanicalLayerKind, null);
            }
        }

        /// <summary>
        /// Builds a flags value from one category chosen by priority: Signal, Plane, Mechanical,
        /// Dielectric, System (layer not editable) or Other. Placement and content flags are added
        /// to it. For example, a mechanical layer that is the first layer of a mechanical pair, and
        /// that the earlier tests reject, gets Mechanical | LayerPair | Top.
        /// </summary>
        public static LayerKind GetLayerKindAttribute(Basic.TV7_Layer layer, LayerPair[] layerPairs)
        {
            var result = LayerKind.None;

            var layerV7 = new PCB.V7_Layer(layer);
            if (layerV7.IsSignalLayer())
            {
                result |= LayerKind.Signal;
            }
            else if (layerV7.IsInternalPlaneLayer())
            {
                result |= LayerKind.Plane;
            }
            else if (layerV7.IsMechanicalLayer())
            {
                result |= LayerKind.Mechanical;
            }
            else if (layerV7.InDielectricLayers())
            {
                result |= LayerKind.Dielectric;
            }
            else if (!layerV7.IsEditable())
            {
                result |= LayerKind.System;
            }
            else
            {
                // Assigns rather than ORs, but result still holds None at this point, so the
                // effect is the same.
                result = LayerKind.Other;
            }

            // check top/bottom
            if (layerV7.IsTopLayer())
            {
                result |= LayerKind.Top;
            }
            else if (layerV7.IsBottomLayer())
            {
                result |= LayerKind.Bottom;
            }

            // check layer pairs
            var isFrontComponentLayer = layerPairs.Select(t => t.Top.V7_LayerID().ID).Any(t => t == layerV7.ID);
            if (isFrontComponentLayer)
            {
                result |= LayerKind.LayerPair | LayerKind.Top;
            }

            var isBackComponentLayer = layerPairs.Select(t => t.Bottom.V7_LayerID().ID).Any(t => t == layerV7.ID);
            if (isBackComponentLayer)
            {
                result |= LayerKind.LayerPair | LayerKind.Bottom;
            }

            // check solder mask
            if (layerV7.IsSolderMaskLayer())
            {
                result |= LayerKind.Solder;
            }

            // check overlay
            if (layerV7.IsOverlayLayer())
            {
                result |= LayerKind.Overlay;
            }

            // check paste
            if (layerV7.IsPasteMaskLayer())
            {
                result |= LayerKind.Paste;
            }

            return result;
        }
    }
    #endregion
}
