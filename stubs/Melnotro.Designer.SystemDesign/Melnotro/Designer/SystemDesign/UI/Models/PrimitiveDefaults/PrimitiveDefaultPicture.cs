// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults.PrimitiveDefaultPicture: the defaults of one kind of new item.
namespace Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults
{
    public class PrimitiveDefaultPicture
    {

    }
}
