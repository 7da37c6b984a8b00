// Stand-in for the host's interop enum RT_SchDataModel.TFileFormatVersion.
namespace RT_SchDataModel
{
    public enum TFileFormatVersion
    {
        eV4,
        eV5
    }
}
