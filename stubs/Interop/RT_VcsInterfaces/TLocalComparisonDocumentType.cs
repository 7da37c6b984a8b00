// Stand-in for the host's interop enum RT_VcsInterfaces.TLocalComparisonDocumentType.
namespace RT_VcsInterfaces
{
    public enum TLocalComparisonDocumentType
    {
        eLocalComparisonDocument_Sch,
        eLocalComparisonDocument_Pcb,
        eLocalComparisonDocument_BOM,
        lcdSchematic,
        lcdPCB,
        lcdBOM
    }
}
