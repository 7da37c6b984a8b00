// Stand-in for the system-design editor's Melnotro.Designer.Templates.SheetTemplateProperties: the units and file of a sheet template.
namespace Melnotro.Designer.Templates
{
    public class SheetTemplateProperties
    {
        public TemplateMeasurementSystem MeasurementSystem { get; set; }
        public string TemplateFileName { get; set; }
    }
}
