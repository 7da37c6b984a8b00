using SCHInterfaces;

namespace Melnotro.Sch.Core.Performance
{
    /// <summary>
    /// The time logger SchCoreUtils hands to the host.
    /// </summary>
    public class TimeLogger : ITimeLogger
    {
    }
}
