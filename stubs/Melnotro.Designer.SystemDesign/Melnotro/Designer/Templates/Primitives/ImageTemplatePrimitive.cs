// Stand-in for the system-design editor's Melnotro.Designer.Templates.Primitives.ImageTemplatePrimitive: a template image.
namespace Melnotro.Designer.Templates.Primitives
{
    public class ImageTemplatePrimitive : SheetTemplatePrimitive
    {
        public string ImagePath { get; set; }
    }
}
