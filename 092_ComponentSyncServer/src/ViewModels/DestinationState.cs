/*
 * Lists the states a destination can be reported in: one consistent, five not.
 */
namespace ComponentSync.Server.ViewModels
{
    public enum DestinationState
    {
        Consistent,
        DestinationIsNotConnected,
        DestinationIsDifferent,
        DestinationIsNotSupported,
        DestinationIsNotAllowed,
        DestinationHasDataLoadingError
    }
}
