// Stand-in for the host SDK's SCH.eObjectId: the schematic object kinds, with the values of Rt_Schematic.TObjectId.
namespace SCH
{
    public enum eObjectId
    {
        eTextFrame = Rt_Schematic.TObjectId.eTextFrame,
        eNote = Rt_Schematic.TObjectId.eNote
    }
}
