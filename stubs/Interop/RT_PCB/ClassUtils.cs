// Stand-in for the host's interop class RT_PCB.ClassUtils: the host's helpers for object classes, named by the health checker.
namespace RT_PCB
{
    public static class ClassUtils
    {
    }
}
