// Stand-in for the host's interop interface DXP.IVcsRevisionInfo.
namespace DXP
{
    public interface IVcsRevisionInfo
    {
        string GetRevision();
        string GetUserName();
        string GetComment();
        System.DateTime GetDateTime();
        bool GetCheckedOut();
    }
}
