/*
 * Declares EditRule, which takes an IPCB_Rule, and IPcbViaStitchingDataObject builds on this
 * contract.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IPcbRuleEdit
    {
        void EditRule(IPCB_Rule rule);
    }
}
