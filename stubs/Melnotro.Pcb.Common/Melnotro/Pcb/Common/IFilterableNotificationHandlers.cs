// Stand-in for the host's Melnotro.Pcb.Common.IFilterableNotificationHandlers: a handler that names the view notifications it wants.
namespace Melnotro.Pcb.Common
{
    public interface IFilterableNotificationHandlers
    {
        int[] GetRegisteredViewNotificationCodes();
    }
}
