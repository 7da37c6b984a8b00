// Stand-in for the host's interop constants Rt_Schematic.T: the object ids and rotations under their
// short host names.
namespace Rt_Schematic
{
    public static class T
    {
        public const TObjectId SCH_OBJID_LIBCOMPONENT = TObjectId.eComponent;
        public const TObjectId SCH_OBJID_SHEET = TObjectId.eSheet;
        public const TObjectId SCH_OBJID_SHEET_NAME = TObjectId.eSheetName;
        public const TObjectId SCH_OBJID_IMPLEMENTATION = TObjectId.eImplementation;
        public const TRotationBy90 SCH_TR90_NONE = TRotationBy90.eRotate0;
    }
}
