namespace Melnotro.ConstraintsManager.UI.Services
{
    /// <summary>Moves the editor to a page or a constraint (NavigationEventArgs).</summary>
    public interface INavigationService
    {
    }
}
