// Stand-in for the host's interop interface DXP.IVCSAddFilesSettings.
namespace DXP
{
    public interface IVCSAddFilesSettings
    {
    }
}
