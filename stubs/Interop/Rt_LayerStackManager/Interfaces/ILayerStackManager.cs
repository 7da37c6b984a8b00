// Stand-in for the host's interop interface Rt_LayerStackManager.Interfaces.ILayerStackManager.
namespace Rt_LayerStackManager.Interfaces
{
    public interface ILayerStackManager : RT_ClientServerInterface.IServerModule
    {
        ILayerStackDocument CreateDocument();
        ILayerStackProvider GetLayerStackProvider(RT_PCB.IPCB_Board board);
        void RemoveLayerStackProvider(RT_PCB.IPCB_Board board);
    }
}
