// Stand-in for the host's interop interface RT_PCB.IPCB_BoardEx2.
namespace RT_PCB
{
    public interface IPCB_BoardEx2
    {
        bool GetState_RigidFlexAdvanced();
        IPCB_HealthCheckManager GetHealthCheckManager();
        bool GetState_SeparateComponentLayers();
        IPCB_LayerStack GetLayerStackForPrimitive(IPCB_Primitive primitive);
        IPCB_LayerStackBase GetLayerStackAtPoint(int x, int y);
    }
}
