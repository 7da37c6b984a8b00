// Stand-in for the host's interop class Rt_SystemDesign.LineThicknessPreset.
namespace Rt_SystemDesign
{
    public class LineThicknessPreset
    {
        public string Name { get; set; }
        public double Thickness { get; set; }
        public int Id { get; set; }
    }
}
