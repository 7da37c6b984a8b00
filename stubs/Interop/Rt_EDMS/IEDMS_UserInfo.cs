// Stand-in for the host's interop interface Rt_EDMS.IEDMS_UserInfo.
namespace Rt_EDMS
{
    public interface IEDMS_UserInfo : PCBMedia.UserInfo
    {
        string GetUserName();
        string GetDomain();
            string GetGUID();
        string GetFirstName();
        string GetLastName();
        string GetEmail();
        bool GetIsAdmin();
    }
}
