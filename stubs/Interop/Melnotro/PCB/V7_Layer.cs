// Stand-in for the host PCB library's layer helper Melnotro.PCB.V7_Layer: it names and classifies a layer by
// its ID (1 top, 2-31 mid, 32 bottom, 33-38 overlay/paste/solder pairs, 39-54 planes, 55 drill guide,
// 56 keep-out, 57-72 and 0x01020000+n mechanical, 73 drill drawing, 74 multi-layer, 75-82 system layers,
// 83/84 top/bottom pad master, 85 highlight, 86 ignore, 0x01030000+2n/+2n+1 top/bottom coverlay outline of substack n).
using System;
using System.Text.RegularExpressions;
using Basic;
using RT_PCB;

namespace Melnotro.PCB
{
    /// <summary>
    /// Wraps a TV7_Layer id and answers every query by comparing that id with fixed ranges; nothing
    /// is looked up from a board. A TV6_Layer is converted by its enum name with the leading "e" or
    /// "eV6_" dropped: TopLayer gives 1, BottomLayer 32, MidLayerN gives N+1, InternalPlaneN gives
    /// 38+N, and any other name gives 0, the no-layer id. ToString joins the partition name, split
    /// before "Layer", with Number(): id 4 is eMidLayer with Number 4-1=3, so "Mid Layer 3"; id 1
    /// gives "Top Layer"; an id outside every partition, such as 200, gives "Layer 200".
    /// </summary>
    public class V7_Layer
    {
        private const uint MechanicalBase = 0x01020000;
        private const uint CoverlayOutlineBase = 0x01030000;

        public V7_Layer(TV7_Layer layer)
        {
            Data = layer;
        }

        public V7_Layer(TV6_Layer layer)
        {
            string name = Regex.Replace(layer.ToString(), "^e(V6_)?", "");
            uint id = 0;
            if (name == "TopLayer") id = 1;
            else if (name == "BottomLayer") id = 32;
            else if (name.StartsWith("MidLayer")) id = 1 + uint.Parse(name.Substring(8));
            else if (name.StartsWith("InternalPlane")) id = 38 + uint.Parse(name.Substring(13));
            Data = new TV7_Layer { ID = id };
        }

        /// <summary>No layer (id 0).</summary>
        public V7_Layer()
        {
        }

        public V7_Layer(TLayerConstant layer)
        {
            Data = new TV7_Layer { ID = (uint)layer };
        }

        public TV7_Layer Data { get; }

        public uint ID => Data.ID;

        private bool In(uint low, uint high) => ID >= low && ID <= high;

        public TLayerPartition Partition
        {
            get
            {
                if (ID == 1) return TLayerPartition.eTopLayer;
                if (In(2, 31)) return TLayerPartition.eMidLayer;
                if (ID == 32) return TLayerPartition.eBottomLayer;
                if (In(39, 54)) return TLayerPartition.eInternalPlane;
                if (IsMechanicalLayer()) return TLayerPartition.eMechanicalLayer;
                switch (ID)
                {
                    case 33: return TLayerPartition.eTopOverlay;
                    case 34: return TLayerPartition.eBottomOverlay;
                    case 35: return TLayerPartition.eTopPaste;
                    case 36: return TLayerPartition.eBottomPaste;
                    case 37: return TLayerPartition.eTopSolder;
                    case 38: return TLayerPartition.eBottomSolder;
                    case 55: return TLayerPartition.eDrillGuide;
                    case 56: return TLayerPartition.eKeepOutLayer;
                    case 73: return TLayerPartition.eDrillDrawing;
                    case 74: return TLayerPartition.eMultiLayer;
                    case 75: return TLayerPartition.eConnectionsLayer;
                    case 76: return TLayerPartition.eBackgroundLayer;
                    case 77: return TLayerPartition.eDRCErrorMarkers;
                    case 78: return TLayerPartition.eSelectionsLayer;
                    case 79: return TLayerPartition.eVisibleGrid1;
                    case 80: return TLayerPartition.eVisibleGrid2;
                    case 81: return TLayerPartition.ePadHoles;
                    case 82: return TLayerPartition.eViaHoles;
                    default: return TLayerPartition.eNoLayer;
                }
            }
        }

        /// <summary>The layer's number within its partition: mid-layer 3, plane 2, mechanical 13; 0 for single layers.</summary>
        public int Number()
        {
            switch (Partition)
            {
                case TLayerPartition.eMidLayer: return (int)ID - 1;
                case TLayerPartition.eInternalPlane: return (int)ID - 38;
                case TLayerPartition.eMechanicalLayer: return ID >= MechanicalBase ? (int)(ID - MechanicalBase) : (int)ID - 56;
                default: return 0;
            }
        }

        public bool IsSignalLayer() => In(1, 32);
        public bool IsInternalPlaneLayer() => In(39, 54);
        public bool IsMechanicalLayer() => In(57, 72) || (ID & 0xFFFF0000) == MechanicalBase;
        public bool InDielectricLayers() => false;
        public bool IsEditable() => In(1, 74);
        public bool IsTopLayer() => ID == 1;
        public bool IsBottomLayer() => ID == 32;
        public bool IsSolderMaskLayer() => ID == 37 || ID == 38;
        public bool IsOverlayLayer() => ID == 33 || ID == 34;
        public bool IsPasteMaskLayer() => ID == 35 || ID == 36;
        public static TV7_Layer V6ToV7(TV6_Layer layer) => new V7_Layer(layer).Data;
        public TLayerPartition LayerPartition() => Partition;
        public bool IsElectricalLayer() => IsSignalLayer() || IsInternalPlaneLayer();
        public bool IsMidLayer() => In(2, 31);
        public bool IsTopOverlay() => ID == 33;
        public bool IsBottomOverlay() => ID == 34;
        public bool IsTopPaste() => ID == 35;
        public bool IsBottomPaste() => ID == 36;
        public bool IsTopSolder() => ID == 37;
        public bool IsBottomSolder() => ID == 38;
        public bool IsDrillGuide() => ID == 55;
        public bool IsKeepOutLayer() => ID == 56;
        public bool IsDrillDrawing() => ID == 73;
        public bool IsMultiLayer() => ID == 74;
        public bool IsConnectLayer() => ID == 75;
        public bool IsBackGroundLayer() => ID == 76;
        public bool IsDRCErrorLayer() => ID == 77;
        public bool IsGridColor1() => ID == 79;
        public bool IsGridColor10() => ID == 80;
        public bool IsPadHoleLayer() => ID == 81;
        public bool IsViaHoleLayer() => ID == 82;
        public bool IsDrillLayer() => IsDrillGuide() || IsDrillDrawing();
        public bool IsDielectricLayer() => InDielectricLayers();
        public bool IsTopPadMasterPlot() => ID == 83;
        public bool IsBottomPadMasterPlot() => ID == 84;
        public bool IsHighlightLayer() => ID == 85;
        public bool IsIgnoreLayer() => ID == 86;
        public bool IsCoverlayOutlineLayer() => (ID & 0xFFFF0000) == CoverlayOutlineBase;
        public bool IsCoverlayOutlineTopLayer() => IsCoverlayOutlineLayer() && ID % 2 == 0;
        public bool IsCoverlayOutlineBottomLayer() => IsCoverlayOutlineLayer() && ID % 2 == 1;
        public int GetCoverlayOutlineSubstackIndex() => (int)(ID - CoverlayOutlineBase) / 2;

        /// <summary>Name of a layer that belongs to no partition.</summary>
        public string LayerConstantToString(uint id) => $"Layer {id}";

        public static string LayerToString(V7_Layer layer, Func<TLayerPartition, string> partitionToString, Func<uint, string> constantToString)
        {
            TLayerPartition partition = layer.Partition;
            if (partition == TLayerPartition.eNoLayer)
                return constantToString(layer.ID);
            return layer.Number() > 0 ? partitionToString(partition) + layer.Number() : partitionToString(partition);
        }

        public override string ToString() => LayerToString(this, p => p.ToString().Substring(1).Replace("Layer", " Layer").Trim() + " ", LayerConstantToString).Replace("  ", " ").Trim();
    }
}
