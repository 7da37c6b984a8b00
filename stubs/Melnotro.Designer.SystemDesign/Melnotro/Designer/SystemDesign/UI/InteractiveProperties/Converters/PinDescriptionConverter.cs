// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.InteractiveProperties.Converters.PinDescriptionConverter: pin display names.
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;

namespace Melnotro.Designer.SystemDesign.UI.InteractiveProperties.Converters
{
    public class PinDescriptionConverter
    {
        public static string ConvertTo(Pin pin) => pin?.Designator ?? string.Empty;
        
        public static string ConvertToMated(Pin pin, LogicalConnection connection) => pin == null ? string.Empty : $"{pin.Designator} ({connection?.Designator})";
    }
}
