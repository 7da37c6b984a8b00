// Stand-in for the host's interop enum RT_ClientServerInterface.TDialogResult.
namespace RT_ClientServerInterface
{
    public enum TDialogResult
    {
        eYes,
        eNo,
        eCancel
    }
}
