// Stand-in for the system-design editor's Melnotro.Designer.Templates.TemplateMeasurementSystem.
namespace Melnotro.Designer.Templates
{
    public enum TemplateMeasurementSystem
    {
        Metric,
        Imperial
    }
}
