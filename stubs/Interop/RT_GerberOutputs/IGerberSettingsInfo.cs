// Stand-in for the host's interop interface RT_GerberOutputs.IGerberSettingsInfo.
using System.Collections.Generic;
using Basic;
using RT_PCB;

namespace RT_GerberOutputs
{
    public interface IGerberSettingsInfo : IGerberSettingsInfoBase
    {
        IPCB_Board GetBoard();
        TGerberVersion GetGerberVersion();
        TUnit GetUnits();
        void SetUnits(TUnit value);
        int GetNumberOfDecimals();
        void SetNumberOfDecimals(int value);
        int GetApertureTolerancePlus();
        void SetApertureTolerancePlus(int value);
        int GetApertureToleranceMinus();
        void SetApertureToleranceMinus(int value);
        bool GetIncludeUnconnectedMidLayerPads();
        void SetIncludeUnconnectedMidLayerPads(bool value);
        bool GetSorted();
        void SetSorted(bool value);
        bool GetOptimizeChangelocationCommands();
        void SetOptimizeChangelocationCommands(bool value);
        bool GetGenerateGRCRules();
        void SetGenerateGRCRules(bool value);
        bool GetGenerateReports();
        void SetGenerateReports(bool value);
        bool GetMergeRegionsAndPads();
        void SetMergeRegionsAndPads(bool value);
        string GetOutputFileNameTemplate();
        int GetApertureInfoCount();
        IGerberApertureInfo GetApertureInfo(int index);
        void PrepareLayerNames();
        int GetLayerNamesCount();
        TV7_Layer GetLayerNamesLayerForItem(int index);
        IGerberLayerNames GetLayerNamesForItem(int index);
        string GetLayerName(TV7_Layer layer);
        void SetLayerName(TV7_Layer layer, string name);
        bool IsLayerUsed(TV7_Layer layer);
        bool GetLayerPlot(TV7_Layer layer);
        void SetLayerPlot(TV7_Layer layer, bool value);
        bool GetLayerMirror(TV7_Layer layer);
        void SetLayerMirror(TV7_Layer layer, bool value);
        IPCB_LayerSet GetMechanicalLayersToGroup(TLayerGroupType group);
        void SetMechanicalLayersToGroup(TLayerGroupType group, IPCB_LayerSet layers);
        void SetAddMechanicalLayerToAll(TV7_Layer layer, bool value);
        bool GetPlotBoardProfile();
        void SetPlotBoardProfile(bool value);
        void SetPlotBoardProfileFileName(string name);
        IEnumerable<IPCB_DrillLayerPair> GetDrillPairs();
        bool IsThroughHoleDrillsUsed(IPCB_Board board, bool plated);
        bool IsDrillDrawingLayerPairUsed(IPCB_Board board, IPCB_DrillLayerPair layerPair);
        bool GetPlotDrill(TGerberFileKind kind, TV7_Layer low, TV7_Layer high, TDrillLayerPairType pairType);
        void SetPlotDrill(TGerberFileKind kind, TV7_Layer low, TV7_Layer high, TDrillLayerPairType pairType, bool value);
        bool GetPlotDrillPair(TGerberFileKind kind, IPCB_DrillLayerPair layerPair);
        void SetPlotDrillPair(TGerberFileKind kind, IPCB_DrillLayerPair layerPair, bool value);
        bool GetPlotDrillMirror(TGerberFileKind kind);
        void SetPlotDrillMirror(TGerberFileKind kind, bool value);
        string GetPlotDrillFileName(TGerberFileKind kind, IPCB_DrillLayerPair layerPair);
        void SetPlotDrillFileName(TGerberFileKind kind, IPCB_DrillLayerPair layerPair, string name);
        void SetPlotDrillFileName(TGerberFileKind kind, TV7_Layer low, TV7_Layer high, TDrillLayerPairType pairType, string name);
        int GetAdditionalColumnsCount();
        object GetAdditionalColumnBoard(int index);
        string GetAdditionalColumnName(int index);
        int GetOutputFormat();
        void SetOutputFormat(int value);
    }
}
