/*
 * Exposes whether the properties panel is visible and lets callers move focus to it.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IInteractivePropertiesPanelView
    {
        bool Visible { get; }

        void Focus();
    }
}
