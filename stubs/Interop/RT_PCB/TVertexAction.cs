// Stand-in for the host's interop enum RT_PCB.TVertexAction.
namespace RT_PCB
{
    public enum TVertexAction
    {
        eVA_VertexDown,
        eVA_VertexMoveScale,
        eVA_VertexMoveSmooth
    }
}
