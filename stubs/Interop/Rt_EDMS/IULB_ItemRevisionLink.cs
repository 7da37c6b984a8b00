// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemRevisionLink.
namespace Rt_EDMS
{
    public interface IULB_ItemRevisionLink
    {
        string GetLinkTypeGUID();
        string GetParentItemRevisionGUID();
        string GetChildItemRevisionGUID();
        int GetLinkIndex();
        IULB_ItemRevision LinkedRevision { get; }
        string GetParameterByName(string name);
    }
}
