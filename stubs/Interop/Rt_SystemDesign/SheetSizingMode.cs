// Stand-in for the host's interop enum Rt_SystemDesign.SheetSizingMode.
namespace Rt_SystemDesign
{
    public enum SheetSizingMode
    {
        TemplateSettings,
        Standart,
        Custom,
        Template
    }
}
