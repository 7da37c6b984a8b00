// Stand-in for the host's interop callback RT_VcsInterfaces.TAddedFileCallBack.
namespace RT_VcsInterfaces
{
    public delegate void TAddedFileCallBack(string AFileName, TAddedFileReturn AReturn, out bool AAbort);
}
