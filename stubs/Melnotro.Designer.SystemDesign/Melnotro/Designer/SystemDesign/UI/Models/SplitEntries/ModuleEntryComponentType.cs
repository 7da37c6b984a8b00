// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.SplitEntries.ModuleEntryComponentType.
namespace Melnotro.Designer.SystemDesign.UI.Models.SplitEntries
{
    public enum ModuleEntryComponentType
    {
        Part,
        Pin
    }
}
