/*
 * MEF finds this part through its ICustomCompositionPart export; ComposeInto then gives one new
 * instance of each of two helper services to the composition service it receives.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.Classes.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Common.Views
{
    [System.ComponentModel.Composition.Export(typeof(ICustomCompositionPart))]
    public class CustomCompositionPart : ICustomCompositionPart
    {
        public void ComposeInto(IComponentCompositionService service)
        {
            // Each call builds new helpers, and a null service throws NullReferenceException here.
            service.RegisterComponent<IVaultHelperService>(new VaultHelperService());
            service.RegisterComponent<IPcbHelperService>(new PcbHelperService());
        }
    }
}
