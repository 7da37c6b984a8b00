// Stand-in for the host's interop enum Rt_Schematic.TFindReplaceIdentifierScope.
namespace Rt_Schematic
{
    public enum TFindReplaceIdentifierScope
    {
        SChIdscText,
        SChIdscObjectMatching,
        schFindReplaceComponents,
        schFindReplaceNetIdentifiers
    }
}
