// Stand-in for the host's interop struct Rt_SystemDesign.FontStyle.
namespace Rt_SystemDesign
{
    public struct FontStyle
    {
        public string FamilyName;
        public double Size;
        public uint Decorations;
        public uint Color;
    }
}
