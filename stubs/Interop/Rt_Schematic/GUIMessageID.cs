// Stand-in for the host's interop constants Rt_Schematic.GUIMessageID: the ids of robot messages.
namespace Rt_Schematic
{
    public static class GUIMessageID
    {
        public const ushort cgsm_ChangingDocument = 1;
        public const ushort cgsm_ChangedDocument = 2;
        public const ushort cgsm_ProtectAgainstModifications = 3;
        public const ushort cgsm_AllowModifications = 4;
        public const ushort cgsm_ObjectRemovedFromContainer = 5;
    }
}
