// Stand-in for the host's interop interface RT_PCB.IPCB_ViaStructure.
namespace RT_PCB
{
    public interface IPCB_ViaStructure
    {
        int GetState_FeaturesCount();
        IPCB_ViaStructureFeature GetState_Feature(int index);
        IPCB_ViaStructureFeature GetState_FeatureByType(TViaStructureFeatureType featureType);
        bool GetState_CanEditFeature(TViaStructureFeatureType featureType);
        bool GetState_CanEditMaterial(TViaStructureFeatureType featureType);
        bool GetState_CanEditSide(TViaStructureFeatureType featureType);
        void SetState_FeaturesSide(TViaStructureFeatureSide side);
    }
}
