// Stand-in for the host's interop enum RT_PCB.TGlobalObjId.
namespace RT_PCB
{
    public enum TGlobalObjId
    {
        eGlobalPad,
        eGlobalExcellObject
    }
}
