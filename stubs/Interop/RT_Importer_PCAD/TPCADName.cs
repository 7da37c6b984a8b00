// Stand-in for the host's interop enum RT_Importer_PCAD.TPCADName.
namespace RT_Importer_PCAD
{
    public enum TPCADName
    {
        eNone,
        eComponentName,
        ePatternName,
        ePatternGraphics
    }
}
