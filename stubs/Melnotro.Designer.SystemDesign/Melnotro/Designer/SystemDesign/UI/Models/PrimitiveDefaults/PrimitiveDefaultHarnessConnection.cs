// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults.PrimitiveDefaultHarnessConnection: the defaults of one kind of new item.
namespace Melnotro.Designer.SystemDesign.UI.Models.PrimitiveDefaults
{
    public class PrimitiveDefaultHarnessConnection
    {

    }
}
