// Stand-in for the host's interop class PCB.V7_Layer: the kind of a layer. Ids below DielectricBase are the TV6_Layer
// values; ids from DielectricBase up are dielectric layers.
using RT_PCB;

namespace PCB
{
    /// <summary>
    /// Most tests read the name of the TV6_Layer the id casts to, by prefix, suffix or substring.
    /// Ids from DielectricBase up are named "Dielectric", so only IsDielectricLayer is true for
    /// them; a name starting eV6_InternalPlane is electrical but not signal.
    /// </summary>
    public class V7_Layer : V7_LayerBase
    {
        public const uint DielectricBase = 0x10000;

        public V7_Layer(Basic.TV7_Layer layer) : base(layer)
        {
        }

        public V7_Layer(V7_LayerBase layer) : base(layer.Layer)
        {
        }

        public V7_Layer(IV7_Layer layer) : base(new Basic.TV7_Layer { ID = layer.ID })
        {
        }

        public V7_Layer(TV6_Layer layer) : base(new Basic.TV7_Layer { ID = (uint)layer })
        {
        }

        public V7_Layer(TLayerConstant layer) : base(new Basic.TV7_Layer { ID = (uint)layer })
        {
        }

        public static V7_Layer MultiLayer() => new V7_Layer(TV6_Layer.eMultiLayer);
        public static TV6_Layer V7ToV6(Basic.TV7_Layer layer) => (TV6_Layer)layer.ID;

        private string Name => ID >= DielectricBase ? "Dielectric" : ((TV6_Layer)ID).ToString();

        public bool IsDielectricLayer() => ID >= DielectricBase;
        public bool IsMultiLayer() => Name == "eMultiLayer" || Name == "eV6_MultiLayer";
        public bool InInternalPlanes() => Name.StartsWith("eV6_InternalPlane");
        public bool IsElectricalLayer() => !IsDielectricLayer() && (InInternalPlanes() || System.Text.RegularExpressions.Regex.IsMatch(Name, "^e(V6_)?(Top|Bottom|Mid)[Ll]ayer"));
        public bool IsSignalLayer() => IsElectricalLayer() && !InInternalPlanes();
        public bool IsOnSignalLayers() => IsSignalLayer() || IsMultiLayer();
        public bool IsAllLayerFamily() => IsMultiLayer();
        public bool IsOverlayLayer() => Name.EndsWith("Overlay");
        public bool IsSolderMaskLayer() => Name.EndsWith("Solder");
        public bool IsPasteMaskLayer() => Name.EndsWith("Paste");
        public bool IsMechanicalLayer() => Name.StartsWith("eMechanical") || Name.StartsWith("eV6_Mechanical");
        public bool IsCoverlayOutlineLayer() => Name.Contains("Coverlay");
        public bool IsInternalPlaneLayer() => InInternalPlanes();
        public bool IsBackGroundLayer() => Name.Contains("BackGround") || Name.Contains("Background");
        public bool IsKeepOutLayer() => Name.Contains("KeepOut");
        public bool IsDrillGuide() => Name.Contains("DrillGuide");
        public bool IsDrillDrawing() => Name.Contains("DrillDrawing");
        public bool IsPadHoleLayer() => Name.Contains("PadHole");
        public bool IsViaHoleLayer() => Name.Contains("ViaHole");
        public static Basic.TV7_Layer V6ToV7(TV6_Layer layer) => new Basic.TV7_Layer { ID = (uint)layer };
    }
}
