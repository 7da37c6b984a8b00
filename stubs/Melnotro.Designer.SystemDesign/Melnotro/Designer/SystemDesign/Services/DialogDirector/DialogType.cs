// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Services.DialogDirector.DialogType.
namespace Melnotro.Designer.SystemDesign.Services.DialogDirector
{
    public enum DialogType
    {
        SplitEntries
    }
}
