/*
 * Kinds of notification passed to IIntegrationService.Notify, stored as a byte.
 */
namespace Melnotro.VariantManager.Contracts.Integration
{
    public enum NotificationType : byte
    {
        SelectionChanged,
        EntityChanged,
        DisplayUnitsChanged,
        ValidationChanged
    }
}
