// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration.IRuleModelBridge: turns rule data into the PCB editor's rule and back.
using Melnotro.ConstraintsManager.Implementation.Rules;

namespace Melnotro.ConstraintsManager.Abstractions.Integrations.PcbIntegration
{
    public interface IRuleModelBridge
    {
        /// <summary>The PCB editor's rule (an RT_PCB.IPCB_Rule) with the rule data's values.</summary>
        object GetNativeModel(BaseRuleData ruleData);

        /// <summary>Copies the PCB editor's rule values back into the rule data.</summary>
        void UpdateDomainModel(BaseRuleData ruleData, object nativeModel);
    }
}
