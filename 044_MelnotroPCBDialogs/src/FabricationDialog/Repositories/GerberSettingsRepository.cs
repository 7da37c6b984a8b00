/*
 * Adapts the host's IGerberSettingsInfo to the Gerber setup dialog's repository interface. Almost
 * every member forwards one call to the held settings object with the same arguments and returns
 * its result, so reads and writes go straight to the host with no caching. The only conversions
 * are the integer casts for the output format and the EmbeddedBoardInfo items built for the extra
 * columns. DialogSettings is the one piece of state kept here rather than in the host.
 */
using System.Collections.Generic;
using Basic;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using RT_GerberOutputs;
using RT_PCB;

namespace Melnotro.PCB.Dialogs
{
    /// <summary>
    /// The Gerber setup dialog's repository over the host's Gerber settings.
    /// </summary>
    public class GerberSettingsRepository : IGerberSettingsRepository
    {
        /// <summary>
        /// The host's settings object, which every read and write goes through; the constructor
        /// does not check it for null.
        /// </summary>
        private readonly IGerberSettingsInfo settings;

        public GerberSettingsRepository(IGerberSettingsInfo settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Created once per repository and never replaced, so every user of this repository shares
        /// the same dialog settings instance.
        /// </summary>
        public GerberDialogSettings DialogSettings { get; } = new GerberDialogSettings();

        /// <summary>
        /// Yields one EmbeddedBoardInfo per extra column, pairing the board and the name that share
        /// an index. The loop is lazy and reads the count again on every step, so a caller that
        /// enumerates twice asks the host again each time.
        /// </summary>
        public IEnumerable<EmbeddedBoardInfo> GetAdditionalColumns()
        {
            for (var i = 0; i < settings.GetAdditionalColumnsCount(); i++)
            {
                yield return new EmbeddedBoardInfo { Board = settings.GetAdditionalColumnBoard(i), ColumnName = settings.GetAdditionalColumnName(i) };
            }
        }

        public OutputFormat GetOutputFormat()
        {
            // Casts the host's integer straight to the enum: 0 becomes SingleOutputForEachLayer
            // and 1 becomes Different. Any other number passes through as an unnamed enum value.
            return (OutputFormat)settings.GetOutputFormat();
        }

        public void SetOutputFormat(OutputFormat value)
        {
            // Writes the enum's integer, the same mapping that GetOutputFormat reads back.
            settings.SetOutputFormat((int)value);
        }

        public IPCB_Board GetBoard()
        {
            // LayerNameValidationRule passes this board into the layer name check.
            return settings.GetBoard();
        }

        public TGerberVersion GetGerberVersion()
        {
            // Returns the version the host holds; the X1 and X2 settings models carry the names of
            // these enum members.
            return settings.GetGerberVersion();
        }

        /// <summary>
        /// Units are stored and returned as the host's TUnit with no conversion.
        /// </summary>
        public TUnit GetUnits()
        {
            return settings.GetUnits();
        }

        public void SetUnits(TUnit value)
        {
            settings.SetUnits(value);
        }

        /// <summary>
        /// Decimals and the two aperture tolerances are plain integers, and no range is checked
        /// here.
        /// </summary>
        public int GetNumberOfDecimals()
        {
            return settings.GetNumberOfDecimals();
        }

        public void SetNumberOfDecimals(int value)
        {
            settings.SetNumberOfDecimals(value);
        }

        public int GetApertureTolerancePlus()
        {
            return settings.GetApertureTolerancePlus();
        }

        public void SetApertureTolerancePlus(int value)
        {
            settings.SetApertureTolerancePlus(value);
        }

        public int GetApertureToleranceMinus()
        {
            return settings.GetApertureToleranceMinus();
        }

        public void SetApertureToleranceMinus(int value)
        {
            settings.SetApertureToleranceMinus(value);
        }

        /// <summary>
        /// Each switch from here to SetMergeRegionsAndPads is a single boolean, written exactly as
        /// given.
        /// </summary>
        public bool GetIncludeUnconnectedMidLayerPads()
        {
            return settings.GetIncludeUnconnectedMidLayerPads();
        }

        public void SetIncludeUnconnectedMidLayerPads(bool value)
        {
            settings.SetIncludeUnconnectedMidLayerPads(value);
        }

        public bool GetSorted()
        {
            return settings.GetSorted();
        }

        public void SetSorted(bool value)
        {
            settings.SetSorted(value);
        }

        public bool GetOptimizeChangelocationCommands()
        {
            return settings.GetOptimizeChangelocationCommands();
        }

        public void SetOptimizeChangelocationCommands(bool value)
        {
            settings.SetOptimizeChangelocationCommands(value);
        }

        public bool GetGenerateGRCRules()
        {
            return settings.GetGenerateGRCRules();
        }

        public void SetGenerateGRCRules(bool value)
        {
            settings.SetGenerateGRCRules(value);
        }

        public bool GetGenerateReports()
        {
            return settings.GetGenerateReports();
        }

        public void SetGenerateReports(bool value)
        {
            settings.SetGenerateReports(value);
        }

        public bool GetMergeRegionsAndPads()
        {
            return settings.GetMergeRegionsAndPads();
        }

        public void SetMergeRegionsAndPads(bool value)
        {
            settings.SetMergeRegionsAndPads(value);
        }

        /// <summary>
        /// Read only; this repository has no setter for the template.
        /// </summary>
        public string GetOutputFileNameTemplate()
        {
            return settings.GetOutputFileNameTemplate();
        }

        /// <summary>
        /// The aperture count and the index-based GetApertureInfo go to the host unchanged; this
        /// class checks no index range.
        /// </summary>
        public int GetApertureInfoCount()
        {
            return settings.GetApertureInfoCount();
        }

        public IGerberApertureInfo GetApertureInfo(int index)
        {
            return settings.GetApertureInfo(index);
        }

        /// <summary>
        /// Forwarded as is; the index-based layer-name members below also pass their index on
        /// without a range check.
        /// </summary>
        public void PrepareLayerNames()
        {
            settings.PrepareLayerNames();
        }

        public int GetLayerNamesCount()
        {
            return settings.GetLayerNamesCount();
        }

        public TV7_Layer GetLayerNamesLayerForItem(int index)
        {
            return settings.GetLayerNamesLayerForItem(index);
        }

        public IGerberLayerNames GetLayerNamesForItem(int index)
        {
            return settings.GetLayerNamesForItem(index);
        }

        /// <summary>
        /// Layer names and the plot and mirror flags are keyed by TV7_Layer rather than by
        /// position.
        /// </summary>
        public string GetLayerName(TV7_Layer layer)
        {
            return settings.GetLayerName(layer);
        }

        public void SetLayerName(TV7_Layer layer, string name)
        {
            settings.SetLayerName(layer, name);
        }

        public bool IsLayerUsed(TV7_Layer layer)
        {
            return settings.IsLayerUsed(layer);
        }

        public bool GetLayerPlot(TV7_Layer layer)
        {
            return settings.GetLayerPlot(layer);
        }

        public void SetLayerPlot(TV7_Layer layer, bool value)
        {
            settings.SetLayerPlot(layer, value);
        }

        public bool GetLayerMirror(TV7_Layer layer)
        {
            return settings.GetLayerMirror(layer);
        }

        public void SetLayerMirror(TV7_Layer layer, bool value)
        {
            settings.SetLayerMirror(layer, value);
        }

        /// <summary>
        /// Mechanical layers are grouped by TLayerGroupType and exchanged as an IPCB_LayerSet in
        /// both directions.
        /// </summary>
        public IPCB_LayerSet GetMechanicalLayersToGroup(TLayerGroupType group)
        {
            return settings.GetMechanicalLayersToGroup(group);
        }

        public void SetMechanicalLayersToGroup(TLayerGroupType group, IPCB_LayerSet layers)
        {
            settings.SetMechanicalLayersToGroup(group, layers);
        }

        public void SetAddMechanicalLayerToAll(TV7_Layer layer, bool value)
        {
            settings.SetAddMechanicalLayerToAll(layer, value);
        }

        /// <summary>
        /// Board profile plotting has a flag with a getter and a setter, but its file name has only
        /// a setter.
        /// </summary>
        public bool GetPlotBoardProfile()
        {
            return settings.GetPlotBoardProfile();
        }

        public void SetPlotBoardProfile(bool value)
        {
            settings.SetPlotBoardProfile(value);
        }

        public void SetPlotBoardProfileFileName(string name)
        {
            settings.SetPlotBoardProfileFileName(name);
        }

        /// <summary>
        /// Passes the host's sequence on without enumerating it.
        /// </summary>
        public IEnumerable<IPCB_DrillLayerPair> GetDrillPairs()
        {
            return settings.GetDrillPairs();
        }

        /// <summary>
        /// Both usage checks take the board from the caller rather than calling GetBoard
        /// themselves.
        /// </summary>
        public bool IsThroughHoleDrillsUsed(IPCB_Board board, bool plated)
        {
            return settings.IsThroughHoleDrillsUsed(board, plated);
        }

        public bool IsDrillDrawingLayerPairUsed(IPCB_Board board, IPCB_DrillLayerPair layerPair)
        {
            return settings.IsDrillDrawingLayerPairUsed(board, layerPair);
        }

        /// <summary>
        /// Drill plot flags can be addressed in two ways: by a low and a high layer with a pair
        /// type, or by an IPCB_DrillLayerPair. Each form is forwarded to its own host method.
        /// </summary>
        public bool GetPlotDrill(TGerberFileKind kind, TV7_Layer low, TV7_Layer high, TDrillLayerPairType pairType)
        {
            return settings.GetPlotDrill(kind, low, high, pairType);
        }

        public void SetPlotDrill(TGerberFileKind kind, TV7_Layer low, TV7_Layer high, TDrillLayerPairType pairType, bool value)
        {
            settings.SetPlotDrill(kind, low, high, pairType, value);
        }

        public bool GetPlotDrillPair(TGerberFileKind kind, IPCB_DrillLayerPair layerPair)
        {
            return settings.GetPlotDrillPair(kind, layerPair);
        }

        public void SetPlotDrillPair(TGerberFileKind kind, IPCB_DrillLayerPair layerPair, bool value)
        {
            settings.SetPlotDrillPair(kind, layerPair, value);
        }

        /// <summary>
        /// Drill plot mirroring is kept per file kind only, not per layer pair.
        /// </summary>
        public bool GetPlotDrillMirror(TGerberFileKind kind)
        {
            return settings.GetPlotDrillMirror(kind);
        }

        public void SetPlotDrillMirror(TGerberFileKind kind, bool value)
        {
            settings.SetPlotDrillMirror(kind, value);
        }

        public string GetPlotDrillFileName(TGerberFileKind kind, IPCB_DrillLayerPair layerPair)
        {
            return settings.GetPlotDrillFileName(kind, layerPair);
        }

        public void SetPlotDrillFileName(TGerberFileKind kind, IPCB_DrillLayerPair layerPair, string name)
        {
            settings.SetPlotDrillFileName(kind, layerPair, name);
        }

        /// <summary>
        /// This overload names the pair by its low and high layers and its type instead of by a
        /// pair object.
        /// </summary>
        public void SetPlotDrillFileName(TGerberFileKind kind, TV7_Layer low, TV7_Layer high, TDrillLayerPairType pairType, string name)
        {
            settings.SetPlotDrillFileName(kind, low, high, pairType, name);
        }
    }
}
