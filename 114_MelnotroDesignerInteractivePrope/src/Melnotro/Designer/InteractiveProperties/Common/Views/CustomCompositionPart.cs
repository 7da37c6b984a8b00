/*
 * Exported through MEF as a custom composition part; when composed, it registers one new
 * SchHelperService instance as the ISchHelperService component of the given composition service.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.ComponentModel.Composition;

namespace Melnotro.Designer.InteractiveProperties.Common.Views
{
    [Export(typeof(ICustomCompositionPart))]
    public class CustomCompositionPart : ICustomCompositionPart
    {
        public void ComposeInto(IComponentCompositionService service)
        {
            service.RegisterComponent<Melnotro.Edp.Interfaces.DataHelpers.ISchHelperService>(new Melnotro.Edp.Classes.DataHelpers.SchHelperService());
        }
    }
}
