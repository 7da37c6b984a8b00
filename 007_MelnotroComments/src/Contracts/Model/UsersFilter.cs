/*
 * User filter choices; all has the value 0, so it is the default.
 */
namespace Melnotro.Comments.Contracts.Model
{
    public enum UsersFilter
    {
        all,
        my,
        from
    }
}
