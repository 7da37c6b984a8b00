/*
 * Notification filter choices; as declared, all, my and none have the values 0, 1 and 2.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public enum NotificationsFilter
    {
        all,
        my,
        none
    }
}
