// Stand-in for the host's interop enum Rt_Schematic.TExtendedObjectId.
namespace Rt_Schematic
{
    public enum TExtendedObjectId
    {
        eExtendedObjectId_None,
        eNone = eExtendedObjectId_None,
        eExtendedObject_IntelligentWire,
        eExtendedObjectId_Review,
        Invalid = -1
    }
}
