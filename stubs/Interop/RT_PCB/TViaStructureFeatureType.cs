// Stand-in for the host's interop enum RT_PCB.TViaStructureFeatureType.
namespace RT_PCB
{
    public enum TViaStructureFeatureType
    {
        Capping,
        Covering,
        Filling,
        Plugging,
        Tenting,
        ViaStructureFeatureTypeCovering,
        ViaStructureFeatureTypeFilling,
        ViaStructureFeatureTypePlugging,
        ViaStructureFeatureTypeTenting,
        eViaMask,
        eViaNone,
        eViaStructureFeatureType_Capping,
        eViaStructureFeatureType_Covering,
        eViaStructureFeatureType_Filling,
        eViaStructureFeatureType_Plugging,
        eViaStructureFeatureType_Tenting
    }
}
