// Stand-in for the host's Melnotro.Infrastructure.Interactivity.Confirmation.DialogProcessResult (the members callers use).
namespace Melnotro.Infrastructure.Interactivity.Confirmation
{
    public enum DialogProcessResult
    {
        None,
        Cancelled
    }
}
