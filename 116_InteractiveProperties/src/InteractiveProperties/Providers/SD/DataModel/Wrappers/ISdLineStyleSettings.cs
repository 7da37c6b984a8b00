/*
 * Contract for reading line style settings and the available line thickness presets.
 */
using Rt_SystemDesign;

namespace InteractiveProperties.Providers.SD.DataModel.Wrappers;

public interface ISdLineStyleSettings
{
    public LineStyleSettings GetLineStyleSettings();

    public LineThicknessPreset[] GetLineThicknessPresets();
}
