// Stand-in for the host's interop interface Rt_SystemDesign.ILineStyleHolder.
namespace Rt_SystemDesign
{
    public interface ILineStyleHolder
    {
        LineStyleSettings GetLineStyleSettings();
        LineThicknessPreset[] GetLineThicknessPresets();
        LineStyle GetLineStyle();
        void SetLineStyle(LineStyle value);
        uint GetLineColor();
        void SetLineColor(uint value);
        object GetDashPatternPresetId();
        void SetDashPatternPresetId(object value);
        object GetThicknessPresetId();
        void SetThicknessPresetId(object value);
    }
}
