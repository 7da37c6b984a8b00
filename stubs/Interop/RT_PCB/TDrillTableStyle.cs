// Stand-in for the host's interop enum RT_PCB.TDrillTableStyle.
namespace RT_PCB
{
    public enum TDrillTableStyle
    {
        DrillPairs_Blind_Buried,
        DrillPairs_DefinedByLayerPairs,
        DrillPairs_Through_Holes,
        TDrillTable_AllLayerPairesCompositeTables,
        TDrillTable_AllLayerPairesSeparateTables,
        TDrillTable_SelectedLayerPair,
        eDrillTableStyle_Layers,
        eDrillTableStyle_LayersComposite,
        eDrillTableStyle_PerLayers,
        eFabricationDrillTable,
        eLayerPairDrillTable,
        eLayerStackDrillTable
    }
}
