/*
 * Builds Gerber output file names and name parts for board layers in the fabrication dialog.
 * GetTargetFileName is the entry point: per-layer output goes through
 * GetSingleOutputExtensionFormat, which joins a kind prefix from GetFileNamePrefix, a function
 * label from FileFunctionLabel, and a side, stack name or layer order; the other format goes
 * through LayerToString, which appends a short extension-style suffix from GetLayerBaseExt. Layer
 * position numbers come from walking the board's layer stacks, and mechanical-layer naming changes
 * when the board's separate-component-layers state is on. A single static PcbHelperService
 * instance is shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.Edp.Classes.DataHelpers;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using Melnotro.PCB.Dialogs.Properties;
using PCB;
using RT_GerberOutputs;
using RT_PCB;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    public static class LayersHelper
    {
        /// <summary>
        /// Shared, stateless-from-here helper used by GetLayerPositionNumber to list the board's
        /// internal plane and signal layers.
        /// </summary>
        static PcbHelperService pcbHelperService = new PcbHelperService();

        /// <summary>
        /// Compare two layers
        /// </summary>
        /// <param name="l1">first layer</param>
        /// <param name="l2">second layer</param>
        /// <returns>return true if the two layers are the same</returns>
        static bool CompareLayers(Basic.TV7_Layer l1, Basic.TV7_Layer l2)
        {
            // Layers are treated as equal only by their ID; no other layer property is compared.
            return l1.ID == l2.ID;
        }

        /// <summary>
        /// Combining three strings
        /// </summary>
        /// <param name="s1">first string</param>
        /// <param name="s2">second string</param>
        /// <param name="s3">third string</param>
        /// <returns>result</returns>
        static string ConcatStrings(String s1, String s2, String s3)
        {
            return s1 + s2 + s3;
        }
        

        /// <summary>
        /// Extract file name
        /// </summary>
        /// <param name="fileName">board file name including extench</param>
        /// <returns>file name</returns>
        public static String ExtractFileName(String fileName)
        {
            // Drops both the directory and the last extension, so "Main.ext" yields "Main".
            return Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// Extract string from the array of gerber kind names
        /// </summary>
        /// <param name="array">array of gerber kind names</param>
        /// <param name="board">pcb board</param>
        /// <param name="fileKind">file kind</param>
        /// <param name="layer">selected layer</param>
        /// <returns>layer name in gerber output file</returns>
        public static string ExtractStringFromGerberFileKindArray(string[] array, IPCB_Board board, TGerberFileKind fileKind, V7_Layer layer)
        {
            string tempStr;
            // A real file kind wins over the layer type: the entry at the enum's integer value is
            // taken, so the array must hold an entry for every kind value that can be passed, or
            // an IndexOutOfRangeException follows.
            if (fileKind != TGerberFileKind.ecGerberFileKind_None)
            {
                tempStr = array[(int)fileKind];
            }
            else if (layer.IsElectricalLayer())
            {
                // With GetFileNamePrefix's array, index 1 is the copper prefix, 2 solder mask, 3
                // keep-out, 4 paste and 5 mechanical; the order of these checks decides which
                // prefix a layer that fits several types gets.
                tempStr = array[1];
            }
            else if (layer.IsSolderMaskLayer())
            {
                tempStr = array[2];
            }
            else if (layer.IsCoverlayOutlineLayer())
            {
                // Coverlay layers take a fixed resource string rather than an array entry, so the
                // caller's array has no slot for them.
                tempStr = Resource.FabricationDialog_Coverlay;
            }
            else if (layer.IsKeepOutLayer())
            {
                tempStr = array[3];
            }
            else if (layer.IsPasteMaskLayer())
            {
                tempStr = array[4];
            }
            else if (layer.IsMechanicalLayer())
            {
                tempStr = array[5];

                // Only when separate component layers are on are mechanical layers renamed by
                // their kind; any other kind keeps the mechanical entry chosen above.
                if (IsRigidFlexAdditionalLayersEnabled(board))
                {
                    if (GetMechanicalLayerKind(layer, board).Equals(TMechanicalLayerKind.eMechanical_FlexMaterial_Cover_Top) ||
                        GetMechanicalLayerKind(layer, board).Equals(TMechanicalLayerKind.eMechanical_FlexMaterial_Cover_Bottom))
                    {
                        // Flex cover layers reuse slot 12, which in GetFileNamePrefix's array is
                        // the legend prefix.
                        tempStr = array[12];
                    }
                    else if (GetMechanicalLayerKind(layer, board).Equals(TMechanicalLayerKind.eMechanical_StiffenerOnTop) ||
                        GetMechanicalLayerKind(layer, board).Equals(TMechanicalLayerKind.eMechanical_StiffenerOnBottom))
                    {
                        // Single-sided stiffeners reuse slot 4, the paste prefix in
                        // GetFileNamePrefix's array.
                        tempStr = array[4];
                    }
                    else if (GetMechanicalLayerKind(layer, board).Equals(TMechanicalLayerKind.eMechanicalLayer_DoubleSidedStiffener_Top) ||
                        GetMechanicalLayerKind(layer, board).Equals(TMechanicalLayerKind.eMechanicalLayer_DoubleSidedStiffener_Bottom))
                    {
                        // Double-sided stiffeners reuse slot 2, the solder mask prefix in
                        // GetFileNamePrefix's array.
                        tempStr = array[2];
                    }
                }
            }
            else
            {
                // Layers that fit none of the types above get the generic "other" resource string.
                tempStr = Resource.FabricationDialog_Other;
            }
            return tempStr;
        }

        /// <summary>
        /// Returns the string defining the file function for flex fabrication -
        /// used for both Filename suggestion and Gerber file header FileFunction
        /// </summary>
        public static String FileFunctionLabel(TGerberFileKind fileKind, V7_Layer layer)
        {
            // Drill kinds are recognised by name: the file kind's enum name is looked up among the
            // names of DrillFileKinds, so a kind counts as a drill only if both enums spell it the
            // same way.
            List<string> l = new List<string>(Enum.GetNames(typeof(DrillFileKinds)));
            if (l.Any(v => v == fileKind.ToString()))
            {
                return Resource.FabricationDialog_Drill;
            }
            else if (layer.IsSignalLayer())
            {
                return Resource.FabricationDialog_Signal;
            }
            else if (layer.IsInternalPlaneLayer())
            {
                return Resource.FabricationDialog_Plane;
            }
            // Layers that are neither drill, signal nor plane get an empty label;
            // GetSingleOutputExtensionFormat later collapses the doubled underscore this leaves.
            return string.Empty;
        }

        /// <summary>
        /// Supplies the prefix table for ExtractStringFromGerberFileKindArray; entry positions
        /// follow the TGerberFileKind integer values, with the empty string at 0 for the None kind.
        /// </summary>
        public static string GetFileNamePrefix(IPCB_Board board, TGerberFileKind fileKind, V7_Layer layer)
        {
            return ExtractStringFromGerberFileKindArray(
                new []
                {
                    string.Empty,
                    Resource.FabricationDialog_CopperPrefix,
                    Resource.FabricationDialog_SoldermaskPrefix,
                    Resource.FabricationDialog_KeepOutPrefix,
                    Resource.FabricationDialog_PastePrefix,
                    Resource.FabricationDialog_MechanicalPrefix,
                    Resource.FabricationDialog_DrawingPrefix,
                    Resource.FabricationDialog_DrillmapPrefix,
                    Resource.FabricationDialog_ProfilePrefix,
                    Resource.FabricationDialog_NPTHPrefix,
                    Resource.FabricationDialog_PTHPrefix,
                    Resource.FabricationDialog_PlatedPrefix,
                    Resource.FabricationDialog_LegendPrefix,
                    Resource.FabricationDialog_PadsPrefix,
                    Resource.FabricationDialog_BackdrillsPrefix,
                    Resource.FabricationDialog_uViasPrefix
                },
                board,
                fileKind,
                layer);
        }

        /// <summary>
        ///     Retreive the mechanical layer kind
        /// </summary>
        /// <param name="layer">mechanical layer</param>
        /// <param name="board">board that has the layer</param>
        /// <returns>layer kind</returns>
        public static TMechanicalLayerKind GetMechanicalLayerKind(V7_Layer layer, IPCB_Board board)
        {
            // Returns eMechanical_None for a null board, a non-mechanical layer, a missing V7
            // layer stack, or a stack object that is not an IPCB_MechanicalLayer, so callers can
            // compare the result without null checks.
            var result = TMechanicalLayerKind.eMechanical_None;

            if (board == null)
            {
                return result;
            }

            if (layer.IsMechanicalLayer())
            {
                var lsV7 = board.GetState_LayerStack_V7();
                if (lsV7 != null)
                {
                    var mlStack = lsV7.GetState_LayerObject_V7(layer.Data) as IPCB_MechanicalLayer;
                    if (mlStack != null)
                    {
                        result = mlStack.GetState_Kind();
                    }
                }
            }
            return result;
        }

        /// <summary>
        ///     Retreive name of the layer stack that the layer corresponds to
        /// </summary>
        /// <param name="layer">mechanical layer</param>
        /// <param name="board">board that has the layer</param>
        /// <returns>layer stack name</returns>
        public static string GetMechanicalLayerStackName(V7_Layer layer, IPCB_Board board)
        {
            // Empty string is returned when separate component layers are off or when no
            // mechanical pair contains the layer.
            var result = string.Empty;

            if (!IsRigidFlexAdditionalLayersEnabled(board))
            {
                return result;
            }

            // Each pair is tested against both of its layers; the loop does not stop on a match,
            // so when several pairs hold the layer the last one's stack name is kept.
            for (var i = 0; i < board.GetState_MechanicalPairs().Count(); i++)
            {
                var mechanicalPair = board.GetState_MechanicalPairs().GetState_LayerPair(i);
                if (CompareLayers(mechanicalPair.Layer1, layer.Data) ||
                    CompareLayers(mechanicalPair.Layer2, layer.Data))
                {
                    // The pair's stack ID comes back as a string and is parsed to an int before
                    // the substack lookup; a non-numeric ID makes int.Parse throw a
                    // FormatException.
                    IPCB_LayerStack ls =
                        (board.GetState_MechanicalPairs() as IPCB_MasterLayerStack).GetState_Substacks(
                            int.Parse(board.GetState_MechanicalPairs().GetState_LayerPairLayerStackID(i)));
                    if (ls != null)
                    {
                        result = ls.GetState_Name();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a one-based order of the layer among electrical layers of the same partition,
        /// counted in stack order up to and including the layer itself.
        /// </summary>
        public static int GetMidLayerOrderInStack(V7_Layer layer, IEnumerable<EmbeddedBoardInfo> embeddedBoards, IPCB_Board board)
        {
            int returnValue = 0;
            if (board == null)
            {
                // Without a board there is no stack to walk, so the layer's own number is
                // returned.
                return layer.Number();
            }
            if (embeddedBoards != null && embeddedBoards.Count() > 0)
            {
                foreach (EmbeddedBoardInfo embeddedBoard in embeddedBoards)
                {
                    // An embedded board entry is first read as an embedded board's child board
                    // stack and, failing that, as a board's own stack; entries with neither are
                    // skipped.
                    IPCB_LayerStack layerStack = (embeddedBoard.Board as IPCB_EmbeddedBoard)?.GetState_ChildBoard()?.GetState_LayerStack();
                    if (layerStack == null)
                    {
                        layerStack = (embeddedBoard.Board as IPCB_Board)?.GetState_LayerStack();
                    }

                    if (layerStack != null)
                    {
                        // The counter is passed by ref and is not reset between embedded boards,
                        // so counts from a board that did not contain the layer carry into the
                        // next one.
                        if (GetMidLayerOrderCore(layer, layerStack, ref returnValue))
                        {
                            return returnValue;
                        }
                        else if (returnValue > 0)
                        {
                            // A non-zero count is returned even when the layer was not found in
                            // this stack, so the search stops at the first embedded board that has
                            // any same-partition electrical layers.
                            return returnValue;
                        }
                    }
                } 
            }
            else
            {
                IPCB_LayerStack layerStack = board.GetState_LayerStack();
                GetMidLayerOrderCore(layer, layerStack, ref returnValue);
                // For a board without embedded boards the count is returned whether or not the
                // layer was found; for example, a layer that is the third same-partition
                // electrical layer gives 3.
                return returnValue;
            }
            return returnValue;
        }

        static bool GetMidLayerOrderCore(V7_Layer layer, IPCB_LayerStack layerStack, ref int returnValue)
        {
            // Walks only electrical-class layer objects in stack order, using First and Next with
            // the same class filter.
            for (IPCB_LayerObject lObj = layerStack.First(TLayerClassID.eLayerClass_Electrical);
                            lObj != null;
                            lObj = layerStack.Next(TLayerClassID.eLayerClass_Electrical, lObj))
            {
                V7_Layer currentLayer = new V7_Layer(lObj.V7_LayerID());
                if (currentLayer.LayerPartition() == layer.LayerPartition())
                {
                    // The count is taken before the match test, so the target layer counts itself;
                    // the first same-partition layer found yields 1.
                    returnValue += 1;
                }

                if (CompareLayers(lObj.V7_LayerID(), layer.Data))
                {
                    return true;
                }
            }

            // False means the layer was not in this stack, but the ref counter still holds how
            // many same-partition layers were seen.
            return false;
        }


        /// <summary>
        /// Returns the target file name for the selected layer
        /// </summary>
        public static string GetTargetFileName(
            IPCB_Board board,
            string boardFileName,
            IEnumerable<EmbeddedBoardInfo> embeddedBoards,
            V7_Layer layer,
            OutputFormat format,
            int suggestedIndex = -1,
            TGerberFileKind fileKind = TGerberFileKind.ecGerberFileKind_None)
        {
            string getTargetFileName;
            // Per-layer output gets a full descriptive name ending in ".gbr"; any other format
            // appends only the short suffix from LayerToString to the board file name.
            if (format == OutputFormat.SingleOutputForEachLayer)
            {
                getTargetFileName = GetSingleOutputExtensionFormat(board, boardFileName, embeddedBoards, layer, suggestedIndex, fileKind);
            }
            else
            {
                getTargetFileName = boardFileName + LayerToString(board, layer, suggestedIndex, fileKind);
            }
            return getTargetFileName;
        }

        /// <summary>
        /// To spell out the target file name from layer specification
        /// </summary>
        public static String LayerToString(IPCB_Board board, V7_Layer layer, int suggestedIndex = -1,
                                            TGerberFileKind fileKind = TGerberFileKind.ecGerberFileKind_None)
        {
            // Check order matters: solder mask layers return their bare suffix before any
            // numbering, and coverlay layers are numbered by substack before the generic cases
            // below.
            if (layer.IsSolderMaskLayer())
            {
                return GetLayerBaseExt(layer);
            }

            if (layer.IsCoverlayOutlineBottomLayer() || layer.IsCoverlayOutlineTopLayer())
            {
                // The coverlay substack index is made one-based, so index 0 on the top side yields
                // ".GCT1".
                return GetLayerBaseExt(layer) + (layer.GetCoverlayOutlineSubstackIndex() + 1);
            }

            if (layer.IsInternalPlaneLayer() || layer.IsMidLayer())
            {
                // For example, the second internal plane in the board's plane list yields ".GP2",
                // and a mid layer at signal-list index 3 yields ".G3".
                int index = GetLayerPositionNumber(board, layer);
                return GetLayerBaseExt(layer) + index;
            }

            if (layer.IsMechanicalLayer() || layer.IsDielectricLayer())
            {
                return GetLayerBaseExt(layer) + layer.Number();
            }

            // A positive suggested index numbers any remaining layer type; zero and the default -1
            // are ignored.
            if (suggestedIndex > 0)
            {
                return GetLayerBaseExt(layer) + suggestedIndex;
            }

            // These fixed suffixes apply only when no earlier rule matched and no suggested index
            // was given.
            switch (fileKind)
            {
                case TGerberFileKind.ecGerberFileKind_Profile:
                    return ".GM";

                case TGerberFileKind.ecGerberFileKind_NPTH:
                    return ".GD1";

                case TGerberFileKind.ecGerberFileKind_PTH:
                    return ".GD2";
            }

            return GetLayerBaseExt(layer);
        }

        /// <summary>
        /// Planes are numbered one-based by their position in the board's plane list; mid layers
        /// use their zero-based position in the signal layer list.
        /// </summary>
        static int GetLayerPositionNumber(IPCB_Board board, V7_Layer layer)
        {
            if (layer.IsInternalPlaneLayer())
            {
                List<V7_Layer> internalPlanes = pcbHelperService.GetInternalPlaneLayers(board).Select(x => new V7_Layer(x.V7_LayerID())).ToList();
                for (int i = 0; i < internalPlanes.Count; i++)
                {
                    if (internalPlanes[i].ID == layer.ID)
                    {
                        return i + 1;
                    }
                }
            }

            if (layer.IsMidLayer())
            {
                List<V7_Layer> signalLayers = pcbHelperService.GetSignalLayers(board).Select(x => new V7_Layer(x.V7_LayerID())).ToList();
                for (int i = 0; i < signalLayers.Count; i++)
                {
                    if (signalLayers[i].ID == layer.ID)
                    {
                        return i;
                    }
                }
            }

            // A layer not found in its list, or of neither type, falls back to its own layer
            // number.
            return layer.Number();
        }

        static String GetLayerBaseExt(V7_Layer layer)
        {
            // Pad master plots and coverlay outlines are tested before the general layer types, so
            // they keep their own suffix even if a later test would also match.
            if (layer.IsTopPadMasterPlot()) return ".GPT";
            if (layer.IsBottomPadMasterPlot()) return ".GPB";

            if (layer.IsCoverlayOutlineTopLayer()) return ".GCT";
            if (layer.IsCoverlayOutlineBottomLayer()) return ".GCB";

            if (layer.IsIgnoreLayer()) return ".GBR";
            if (layer.IsMidLayer()) return ".G";
            if (layer.IsInternalPlaneLayer()) return ".GP";
            if (layer.IsMechanicalLayer()) return ".GM";
            if (layer.IsTopLayer()) return ".GTL";
            if (layer.IsBottomLayer()) return ".GBL";
            if (layer.IsTopOverlay()) return ".GTO";
            if (layer.IsBottomOverlay()) return ".GBO";
            if (layer.IsTopPaste()) return ".GTP";
            if (layer.IsBottomPaste()) return ".GBP";
            if (layer.IsTopSolder()) return ".GTS";
            if (layer.IsBottomSolder()) return ".GBS";
            if (layer.IsDrillGuide()) return ".GG";
            if (layer.IsKeepOutLayer()) return ".GKO";
            if (layer.IsDrillDrawing()) return ".GD";
            if (layer.IsMultiLayer()) return ".GML";
            if (layer.IsBackGroundLayer()) return ".GBR";
            if (layer.IsConnectLayer()) return ".GCL";
            if (layer.IsDRCErrorLayer()) return ".GBR";
            if (layer.IsHighlightLayer()) return ".GBR";
            
            if (layer.IsGridColor1()) return ".GBR";
            if (layer.IsGridColor10()) return ".GBR";
            if (layer.IsPadHoleLayer()) return ".GBR";
            if (layer.IsViaHoleLayer()) return ".GBR";

            // Layers matching none of the tests get the generic ".GBR" suffix, the same as the
            // several named cases above that map to it.
            return ".GBR";
        }

        /// <summary>
        /// Groups layers into mid (1), plane (2) and mechanical (3) so GetInternalLayerNumber can
        /// count within one group; every other layer is 0.
        /// </summary>
        static int GetLayerTypeIndex(V7_Layer layer)
        {
            if (layer.IsMidLayer()) return 1;
            if (layer.IsInternalPlaneLayer()) return 2;
            if (layer.IsMechanicalLayer()) return 3;

            return 0;
        }

        static int GetInternalLayerNumber(V7_Layer layer, IPCB_Board pcbBoard)
        {
            // determine the layer number
            int layerNo = 1;
            // Layers outside the three numbered groups always get 1.
            if (GetLayerTypeIndex(layer) == 0)
            {
                return layerNo;
            }

            IPCB_LayerObjectIterator layerIter = pcbBoard.LayerIterator();
            layerIter.SetBeforeFirst();

            // Counts layers of the same group in board iterator order; the result is one-based,
            // and a layer never found yields one more than the group's size.
            while (layerIter.Next())
            {
                V7_Layer iterLayer = new V7_Layer(layerIter.LayerObject().V7_LayerID());
                if (GetLayerTypeIndex(iterLayer) == GetLayerTypeIndex(layer))
                {
                    if (iterLayer == layer)
                    {
                        return layerNo;
                    }
                    layerNo += 1;
                }
            }

            return layerNo;
        }

        static string GetExtensionBaseOnInternalLayerNumber(string pattern, V7_Layer layer, IPCB_Board pcbBoard)
        {
            // Builds an extension as a dot, the pattern, then the group-relative number, e.g.
            // pattern "GM" and the third mechanical layer give ".GM3".
            return "." + pattern + GetInternalLayerNumber(layer, pcbBoard);
        }

        static string GetSingleOutputExtensionFormat(IPCB_Board board, string boardFileName, IEnumerable<EmbeddedBoardInfo> embeddedBoards, V7_Layer layer,
            int suggestedIndex = -1, TGerberFileKind fileKind = TGerberFileKind.ecGerberFileKind_None)
        {
            // These stay at -1 in this method, so the unit and feature suffix blocks below add
            // nothing unless they are assigned first.
            int featureKind = -1, gerberUnitType = -1, gerberOutputUnit = -1;

            // Overlay, pad master, drill drawing and drill guide layers override the caller's file
            // kind so the prefix lookup picks their kind-specific entry.
            if (layer.IsTopOverlay() || layer.IsBottomOverlay())
            {
                fileKind = TGerberFileKind.ecGerberFileKind_Legend;
            }
            else if (layer.IsTopPadMasterPlot() || layer.IsBottomPadMasterPlot())
            {
                fileKind = TGerberFileKind.ecGerberFileKind_Pads;
            }
            else if (layer.IsDrillDrawing())
            {
                fileKind = TGerberFileKind.ecGerberFileKind_DrillDrawing;
            }
            else if (layer.IsDrillGuide())
            {
                fileKind = TGerberFileKind.ecGerberFileKind_DrillGuide;
            }

            // Starts the name as "_" + prefix + "_" + function label; an empty prefix or label
            // leaves doubled or trailing underscores that are removed later.
            string appendString = "_" + GetFileNamePrefix(board, fileKind, layer);
            appendString = ConcatStrings(appendString, string.Empty, "_");
            appendString = ConcatStrings(appendString, FileFunctionLabel(fileKind, layer), "");

            // Coverlay names carry the side and the one-based substack index, e.g. top coverlay in
            // substack 0 adds "_<Top>_1".
            if (layer.IsCoverlayOutlineLayer())
            {
                if (layer.IsCoverlayOutlineTopLayer())
                {
                    appendString += "_" + Resource.FabricationDialog_Top + "_" + (layer.GetCoverlayOutlineSubstackIndex() + 1);
                }
                else
                {
                    appendString += "_" + Resource.FabricationDialog_Bot + "_" + (layer.GetCoverlayOutlineSubstackIndex() + 1);
                }
            }
            else if (layer.IsMechanicalLayer())
            {
                if (IsRigidFlexAdditionalLayersEnabled(board))
                {
                    // The stack name is sanitised before use, since it ends up in the file name
                    // and Gerber header text.
                    var outputMetadataAdapter = GetMechanicalLayerStackName(layer, board);
                    switch (GetMechanicalLayerKind(layer, board))
                    {
                        case TMechanicalLayerKind.eMechanical_FlexMaterial_Cover_Top:
                        case TMechanicalLayerKind.eMechanical_StiffenerOnTop:
                        case TMechanicalLayerKind.eMechanicalLayer_DoubleSidedStiffener_Top:
                            appendString += "_" + Resource.FabricationDialog_Top + "_" +
                                            SafeFileFunctionString(outputMetadataAdapter);
                            break;

                        case TMechanicalLayerKind.eMechanical_FlexMaterial_Cover_Bottom:
                        case TMechanicalLayerKind.eMechanical_StiffenerOnBottom:
                        case TMechanicalLayerKind.eMechanicalLayer_DoubleSidedStiffener_Bottom:
                            appendString += "_" + Resource.FabricationDialog_Bottom + "_" +
                                            SafeFileFunctionString(outputMetadataAdapter);
                            break;

                        default:
                            appendString += "_" + layer.Number();
                            break;
                    }
                }
                else
                {
                    // Without separate component layers the whole string built so far is replaced,
                    // so the mechanical file name is only "_" plus the sanitised board layer name,
                    // with no prefix or function label.
                    appendString = "_" + SafeFileFunctionString(board.LayerName(layer.Data));
                }
            }
            else if (layer.IsDielectricLayer() && !layer.IsSolderMaskLayer())
            {
                // Solder mask layers are excluded here so they fall through to the top/bottom side
                // labels below instead of getting a layer number.
                appendString += "_" + layer.Number();
            }
            else if (layer.IsMidLayer())
            {
                // Mid and plane layers are numbered by their order in the stack partition, which
                // also searches embedded boards when any are given.
                appendString += "_" + GetMidLayerOrderInStack(layer, embeddedBoards,board);
            }
            else if (layer.IsInternalPlaneLayer())
            {
                appendString += "_" + GetMidLayerOrderInStack(layer, embeddedBoards,board);
            }
            else if (layer.IsTopLayer() || layer.IsTopPaste() || layer.IsTopSolder() || layer.IsTopOverlay() || layer.IsTopPadMasterPlot())
            {
                appendString += "_" + Resource.FabricationDialog_Top;
            }
            else if (layer.IsBottomLayer() || layer.IsBottomPaste() || layer.IsBottomSolder() || layer.IsBottomOverlay() || layer.IsBottomPadMasterPlot())
            {
                appendString += "_" + Resource.FabricationDialog_Bot;
            }

            if (layer.IsSolderMaskLayer() || layer.IsPasteMaskLayer())
            {
                if (gerberUnitType > 0)
                {
                    appendString += "_" + gerberUnitType;
                }
            }

            if (fileKind == TGerberFileKind.ecGerberFileKind_Plated ||
                fileKind == TGerberFileKind.ecGerberFileKind_Backdrills ||
                fileKind == TGerberFileKind.ecGerberFileKind_uVias)
            {
                if (featureKind >= 0)
                {
                    appendString += "_" + featureKind;
                }

                if (gerberOutputUnit >= 0)
                {
                    appendString += "_" + gerberOutputUnit;
                }
            }

            // Two passes collapse runs of up to four underscores to one; for example "____"
            // becomes "__" after the first pass and "_" after the second.
            appendString = appendString.Replace("__", "_");
            appendString = appendString.Replace("__", "_");

            if (suggestedIndex > 0)
            {
                // Mechanical names may end in a layer name or stack name, so an underscore
                // separates them from the suggested index.
                if (layer.IsMechanicalLayer())
                {
                    appendString += "_";
                }

                appendString += suggestedIndex;
            }

            // Removes final underscore.
            if (appendString.EndsWith("_"))
            {
                appendString = appendString.Substring(0, appendString.Length - 1);
            }

            // The result is the board file name, the built part and a fixed ".gbr" extension, e.g.
            // "Main_<Copper>_<Signal>_<Top>.gbr".
            return boardFileName + appendString + ".gbr";
        }

        /// <summary>
        ///     Get the Electrical Layer Number from a given Pcb Layer
        /// </summary>
        /// <param name="board">Pcb Board</param>
        /// <param name="layer">V7_Layer</param>
        public static int GetElectricalLayerNumber(IPCB_Board board, V7_Layer layer)
        {
            // Counts electrical layers from the first layer of the V7 stack down to and including
            // the target layer.
            int electricalLayerCount = 0;

            IPCB_LayerStack_V7 layerstStackInterface = board.GetState_LayerStack_V7();
            IPCB_LayerObject_V7 layerObjectV7 = layerstStackInterface.FirstLayer();

            while (layerObjectV7 != null)
            {
                V7_Layer selectedLayer = new V7_Layer(layerObjectV7.V7_LayerID());
                if (selectedLayer.IsElectricalLayer())
                {
                    electricalLayerCount++;
                }

                // The count is taken before the target test, so an electrical target counts
                // itself; a non-electrical target gets the number of electrical layers above it,
                // and a layer that is never found gets the total count.
                if (layerObjectV7.V7_LayerID().Equals(layer.Data))
                {
                    break;
                }

                layerObjectV7 = layerstStackInterface.NextLayer(layerObjectV7);
            }

            return electricalLayerCount;
        }

        public static bool IsRigidFlexAdditionalLayersEnabled(IPCB_Board board)
        {
            var result = false;
            // A null board reports the feature as off, which makes the mechanical-layer helpers
            // fall back to their plain naming.
            if (board == null)
            {
                return result;
            }

            var ex2 = (IPCB_BoardEx2)board;
            if (ex2 != null)
            {
                // The setting read here is the board's separate-component-layers state, which this
                // class uses to switch on rigid-flex naming of mechanical layers.
                result = ex2.GetState_SeparateComponentLayers();
            }

            return result;
        }

        /// <summary>
        ///  Removes any characters that are not currently support within gerber file function headers
        /// </summary>
        /// <param name="source">Input string to convert</param>
        /// <returns>Converted string</returns>
        public static string SafeFileFunctionString(string source)
        {
            // Each of the six listed characters is replaced by an underscore, e.g. "Flex 1/A"
            // becomes "Flex_1_A"; a null source makes the first Replace call throw a
            // NullReferenceException.
            string target = source;
            const string unsafeChars = "*% ,\"/";
            for (int i = 0; i < unsafeChars.Length; i++)
            {
                target = target.Replace(unsafeChars[i], '_');
            }
            return target;
        }
    }
}
