// Stand-in for the host's interop interface RT_ProjectDialogs.ISaveDocumentInfo.
namespace RT_ProjectDialogs
{
    public interface ISaveDocumentInfo
    {
        string GetFileName();
    }
}
