// Stand-in for the host's interop enum RT_PCB.TScopeObjectId.
namespace RT_PCB
{
    public enum TScopeObjectId
    {
        eNoScopeObject,
        eScopeTrackorArc,
        eScopeThruHolePad,
        eScopeSmdPad,
        eScopeVia,
        eScopeFill,
        eScopePolygon,
        eScopeKeepout
    }
}
