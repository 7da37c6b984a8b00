// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults.IPrimitivesDefaultsUserControl: the primitive defaults page.
namespace Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults
{
    public interface IPrimitivesDefaultsUserControl
    {
    }
}
