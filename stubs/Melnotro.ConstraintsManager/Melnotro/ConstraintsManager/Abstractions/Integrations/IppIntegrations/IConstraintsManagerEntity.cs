// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations.IConstraintsManagerEntity: what a constraints document hands the properties panel.
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Implementation.Scopes;
using Melnotro.ConstraintsManager.Validation.Interfaces;
using Melnotro.Data.Dimensional;

namespace Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations
{
    public interface IConstraintsManagerEntity
    {
        CmEntityType GetEntityType();

        void SwitchToDialogView();

        void ValidateDocument();

        IValidationConclusion[] GetValidationConclusions();

        void NavigateToRule(object ruleObject);

        bool GetIsSyncRequired();

        void ExecuteSync();

        UnitSystem GetDisplayUnit();
        void SetDisplayUnit(UnitSystem value);

        bool GetZoomSelected();
        void SetZoomSelected(bool value);

        bool GetSelectPrimitives();
        void SetSelectPrimitives(bool value);

        int GetDeselectOverlayKind();
        void SetDeselectOverlayKind(int value);

        bool GetShowDefaultRuleValues();
        void SetShowDefaultRuleValues(bool value);

        IRuleData[] GetRules();

        bool GetIsColumnVisible(string column);
        void SetIsColumnVisible(string column, bool value);

        void BeginGroupUpdate();
        void EndGroupUpdate();

        ExpressionScopeData[] GetCustomExpressions();

        void OpenCustomScopesManager();

        void ImportCustomScopes();

        void ExportCustomScopes();
    }
}
