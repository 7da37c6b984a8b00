// Stand-in for the host's interop interface Rt_Comments.Interfaces.IUserProfile.

namespace Rt_Comments.Interfaces
{
    public interface IUserProfile
    {
        string GetUserId();
        string GetGlobalUserId();
        string GetFirstName();
        string GetLastName();
    }
}
