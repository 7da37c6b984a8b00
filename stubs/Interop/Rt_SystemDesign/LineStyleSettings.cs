// Stand-in for the host's interop struct Rt_SystemDesign.LineStyleSettings.
namespace Rt_SystemDesign
{
    public struct LineStyleSettings
    {
        public LineThicknessPreset[] ThicknessPresets { get; set; }
    }
}
