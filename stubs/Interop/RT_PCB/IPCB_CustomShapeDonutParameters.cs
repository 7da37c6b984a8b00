// Stand-in for the host's interop interface RT_PCB.IPCB_CustomShapeDonutParameters.
namespace RT_PCB
{
    public interface IPCB_CustomShapeDonutParameters : IPCB_CustomShapeParameters
    {
        int GetSatete_OuterDiameter();
        void SetSatete_OuterDiameter(int value);
        int GetSatete_Width();
        void SetSatete_Width(int value);
    }
}
