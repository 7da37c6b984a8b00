// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations.CmEntityType: the page of a constraints document the selection stands for.
namespace Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations
{
    public enum CmEntityType
    {
        ConstraintSet,
        Design,
        Advanced
    }
}
