// Stand-in for the host's interop enum Rt_SystemDesign.MeasurementSystem.
namespace Rt_SystemDesign
{
    public enum MeasurementSystem
    {
        Metric,
        Imperial,
        mil
    }
}
