using Melnotro.Designer.SystemDesign.UI.ViewModels;
using Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults;
using Melnotro.Designer.SystemDesign.UI.Views.PrimitiveDefaults;

namespace Melnotro.Designer.SystemDesign.UI
{
    /// <summary>
    /// The primitive defaults page that UserControlFactory hands out, bound to the shared view model.
    /// </summary>
    public class PrimitiveDefaultsUserControl : PrimitiveDefaultsView, IPrimitivesDefaultsUserControl
    {
        public PrimitiveDefaultsUserControl()
        {
            DataContext = ViewModelLocator.PrimitivesDefaultsViewModel;
        }
    }
}
