// Stand-in for the host's interop interface Rt_Schematic.ISch_RobotManager.
namespace Rt_Schematic
{
    public interface ISch_RobotManager
    {
        void SendMessage(ISch_BasicContainer source, ISch_BasicContainer destination, ushort messageId, object messageData);
    }
}
