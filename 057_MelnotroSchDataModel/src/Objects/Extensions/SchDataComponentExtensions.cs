/*
 * Reports a component as generic when its generic component template GUID is neither null nor
 * empty; no other property is checked.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Extensions;

public static class SchDataComponentExtensions
{
    public static bool IsGenericComponent(this ISchDataComponent dataComponent)
    {
        var templateGuid =  dataComponent.GetGenericComponentTemplateGuid();
        return !string.IsNullOrEmpty(templateGuid);
    }
}
