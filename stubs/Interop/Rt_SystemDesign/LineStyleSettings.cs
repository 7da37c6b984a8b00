// Stand-in for the host's interop class Rt_SystemDesign.LineStyleSettings.
namespace Rt_SystemDesign
{
    public class LineStyleSettings
    {
        public LineThicknessPreset[] ThicknessPresets { get; set; }
    }
}
