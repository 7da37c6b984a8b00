// Stand-in for the host's interop constants Rt_Core.SchMessageID (robot-manager message ids).
namespace Rt_Core
{
    public static class SchMessageID
    {
        public const ushort eMessage_BeginModify = 2;
        public const ushort eMessage_EndModify = 3;
        public const ushort eMessage_Canceled = 4;
    }
}
