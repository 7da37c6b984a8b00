// Stand-in for the system-design editor's Melnotro.Designer.Templates.SheetTemplate: a sheet template.
namespace Melnotro.Designer.Templates
{
    public class SheetTemplate
    {
        public SheetTemplateProperties Properties { get; set; }
    }
}
