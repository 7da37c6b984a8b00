// Stand-in for the host's interop struct Rt_SystemDesign.LineStyle.
namespace Rt_SystemDesign
{
    public struct LineStyle
    {
        public uint Color;
        public double[] DashPattern;
        public double Thickness;
        public int? DashPatternPresetId;
        public int? ThicknessPresetId;
    }
}
