/*
 * Declares a Consts class for this namespace that has no members.
 */
namespace RT_NetworkActivityMonitor
{
    public class Consts
    {
    }
}
