// Stand-in for the host's interop interface RT_PCB.IPCB_PadViaPainterView.
namespace RT_PCB
{
    public interface IPCB_PadViaPainterView : RT_ClientServerInterface.IExternalForm
    {
        void SetPadViaByHandle(IPCB_Primitive primitive);
        void UpdatePrimitive();
        void SetState_BkColor(byte red, byte green, byte blue);
        bool GetIs3D();
        void ConfigView(string config);
    }
}
