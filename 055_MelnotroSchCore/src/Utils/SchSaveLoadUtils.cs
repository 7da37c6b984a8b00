using Melnotro.Sch.DataModel.Utils;
using SCHInterfaces;

namespace Melnotro.Sch.Core.Utils
{
    /// <summary>
    /// The schematic server's save and load utilities: the data model's component loading, handed
    /// to the host through SchCoreUtils.SaveLoadUtils.
    /// </summary>
    public class SchSaveLoadUtils : SaveLoadUtils, ISchSaveLoadUtils
    {
    }
}
