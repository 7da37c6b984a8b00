// Stand-in for the host's interop enum RT_ClientServerInterface.TSnippetKind (the short names are the ones callers use beside the ZSK_ names).
namespace RT_ClientServerInterface
{
    public enum TSnippetKind
    {
        Unknown,
        ZSK_SNIPPET_SCHEMATIC,
        ZSK_SNIPPET_PCB,
        ZSK_SNIPPET_SUPPLIER_APP_SPECIFIC,
        Schematic = ZSK_SNIPPET_SCHEMATIC,
        Pcb = ZSK_SNIPPET_PCB
    }
}
