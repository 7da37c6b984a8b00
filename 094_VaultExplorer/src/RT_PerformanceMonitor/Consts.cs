/*
 * Declares a Consts class for this namespace that has no members.
 */
namespace RT_PerformanceMonitor
{
    public class Consts
    {
    }
}
