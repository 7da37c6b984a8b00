// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.InteractiveProperties.Converters.EntryNameDescriptionConverter: entry display names.
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;

namespace Melnotro.Designer.SystemDesign.UI.InteractiveProperties.Converters
{
    public class EntryNameDescriptionConverter
    {
        public static string ConvertTo(ModuleEntry entry) => entry?.Designator ?? string.Empty;
        
        public static string ConvertToMated(ModuleEntry entry) => entry?.Designator ?? string.Empty;
    }
}
