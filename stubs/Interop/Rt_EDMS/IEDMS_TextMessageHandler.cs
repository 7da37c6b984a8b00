// Stand-in for the host's interop interface Rt_EDMS.IEDMS_TextMessageHandler: receives the text messages the server pushes to the client.
namespace Rt_EDMS
{
    public interface IEDMS_TextMessageHandler
    {
        void HandleTextMessage(string argMessage);
    }
}
