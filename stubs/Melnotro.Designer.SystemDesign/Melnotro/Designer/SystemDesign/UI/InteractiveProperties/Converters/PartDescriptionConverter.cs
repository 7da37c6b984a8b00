// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.InteractiveProperties.Converters.PartDescriptionConverter: part display names.
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;

namespace Melnotro.Designer.SystemDesign.UI.InteractiveProperties.Converters
{
    public class PartDescriptionConverter
    {
        public static string ConvertTo(Component component) => component?.Designator ?? string.Empty;
        
        public static string ConvertToMated(Component component) => component?.Designator ?? string.Empty;
    }
}
