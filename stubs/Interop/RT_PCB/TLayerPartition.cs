// Stand-in for the host's interop enum RT_PCB.TLayerPartition.
namespace RT_PCB
{
    public enum TLayerPartition
    {
        eNoLayer,
        eTopLayer,
        eMidLayer,
        eBottomLayer,
        eTopOverlay,
        eBottomOverlay,
        eTopPaste,
        eBottomPaste,
        eTopSolder,
        eBottomSolder,
        eInternalPlane,
        eDrillGuide,
        eKeepOutLayer,
        eMechanicalLayer,
        eDrillDrawing,
        eMultiLayer,
        eConnectionsLayer,
        eBackgroundLayer,
        eDRCErrorMarkers,
        eDRCDetailMarkers,
        eSelectionsLayer,
        eVisibleGrid1,
        eVisibleGrid2,
        ePadHoles,
        eViaHoles,
        eTopPadMaster,
        eBottomPadMaster,
        eDielectricLayer,
        eTopCoverlayLayer,
        eBottomCoverlayLayer,
        ePartition_PCB_Copper
    }
}
