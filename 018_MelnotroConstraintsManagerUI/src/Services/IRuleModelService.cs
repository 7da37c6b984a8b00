namespace Melnotro.ConstraintsManager.UI.Services
{
    /// <summary>Makes the rule models of the grids.</summary>
    public interface IRuleModelService
    {
    }
}
