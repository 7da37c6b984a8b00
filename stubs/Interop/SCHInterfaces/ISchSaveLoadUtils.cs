// Stand-in for the host's interop interface SCHInterfaces.ISchSaveLoadUtils.
namespace SCHInterfaces
{
    public interface ISchSaveLoadUtils : ISaveLoadUtils
    {
    }
}
