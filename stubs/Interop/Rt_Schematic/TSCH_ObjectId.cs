// Stand-in for the host's interop enum Rt_Schematic.TSCH_ObjectId (the schematic object kinds under the SCH server's own names).
namespace Rt_Schematic
{
    public enum TSCH_ObjectId
    {
        eSch_Bezier = TObjectId.eBezier,
        eSch_Bus = TObjectId.eBus,
        eSch_BusEntry = TObjectId.eBusEntry,
        eSch_CompileMask = TObjectId.eCompileMask
    }
}
