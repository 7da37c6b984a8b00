/*
 * MEF exports this as IUserControlFactory; each call builds a new PrimitiveDefaultsUserControl and
 * returns it through the IPrimitivesDefaultsUserControl interface.
 */
using Melnotro.Designer.SystemDesign.Infrastructure.Composition;
using Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults;
using System.ComponentModel.Composition;

namespace Melnotro.Designer.SystemDesign.UI
{
    [Export(typeof(IUserControlFactory))]
    public class UserControlFactory : IUserControlFactory
    {
        public IPrimitivesDefaultsUserControl CreatePrimitiveDefaultsUserControl()
        {
            return new PrimitiveDefaultsUserControl();
        }
    }
}
