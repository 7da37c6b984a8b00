// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Services.DialogDirector.PopupType.
namespace Melnotro.Designer.SystemDesign.Services.DialogDirector
{
    public enum PopupType
    {
    }
}
