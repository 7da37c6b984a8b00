// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Infrastructure.Composition.IUserControlFactory: creates view controls for view models.
using Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Composition
{
    public interface IUserControlFactory
    {
        IPrimitivesDefaultsUserControl CreatePrimitiveDefaultsUserControl();
    }
}
