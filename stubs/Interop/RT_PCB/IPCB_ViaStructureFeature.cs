// Stand-in for the host's interop interface RT_PCB.IPCB_ViaStructureFeature.
namespace RT_PCB
{
    public interface IPCB_ViaStructureFeature
    {
        TViaStructureFeatureType GetState_FeatureType();
        TViaStructureFeatureSide GetState_Side();
        string GetState_Material();
        void SetState_Material(string material);
    }
}
