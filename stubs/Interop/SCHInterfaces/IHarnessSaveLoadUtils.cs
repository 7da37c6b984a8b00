// Stand-in for the host's interop interface SCHInterfaces.IHarnessSaveLoadUtils: the save and load of harness documents.
namespace SCHInterfaces
{
    public interface IHarnessSaveLoadUtils : ISaveLoadUtils
    {
    }
}
