/*
 * PCB-specific part of the print preview repository, which PrintPreviewPCBDialogRepository
 * implements alongside IPrintSettingsRepository. Reads return model objects such as Layer,
 * PageLayer and PageLayerGroup, built from the host. Writes address a page, and a layer within it,
 * by position. That implementation passes writes straight to the host and leaves the model objects
 * it returned unchanged.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// The board's printout settings beyond the common ones: pages and their layers, layer colours,
    /// designators, keep-out objects and font replacement.
    /// </summary>
    public interface IPCBPrintPreviewRepository
    {
        /// <summary>
        /// Board layers carry an electrical flag; board classes come back as Layer items with only
        /// a name set.
        /// </summary>
        Layer[] GetBoardLayers();
        Layer[] GetBoardClasses();
        /// <summary>
        /// GetElectricalLayers filters GetBoardLayers. The page-based reads below sort one page's
        /// entries by kind, keeping layer classes apart from the layer groups.
        /// </summary>
        IEnumerable<Layer> GetElectricalLayers();
        IEnumerable<PageLayer> GetSignalAndPlaneLayers(Page page);
        /// <summary>
        /// Returns top and bottom page layers as pairs; a pair appears only when at least one side
        /// is on the page.
        /// </summary>
        IList<PageLayerGroup> GetLayerPairs(Page page);
        IEnumerable<PageLayer> GetMechanicalLayers(Page page);
        IEnumerable<PageLayer> GetOtherLayers(Page page);
        IEnumerable<PageLayer> GetLayerClasses(Page page);
        bool ShowSeparateLayerGroups();
        /// <summary>
        /// Looks the page up among the pages last loaded; a page not among them gives the host
        /// index -1.
        /// </summary>
        bool IsDefaultPageSettings(Page page);

        void RenamePage(int pageIndex, string name);
        /// <summary>
        /// The implementation sends the host only the index, the layer's id and name, and the class
        /// flag.
        /// </summary>
        void AddPageLayer(Page page, int pageIndex, PageLayer layer, bool isLayerClass);
        void DeletePageLayer(int pageIndex, int layerIndex);
        /// <summary>
        /// Takes two layer positions within one page.
        /// </summary>
        void ChangePageLayerPosition(int pageIndex, int firstIndex, int secondIndex);
        void SetShowSurfaceMount(int pageIndex, bool value);
        void SetShowThroughHole(int pageIndex, bool value);
        void SetShowHoles(int pageIndex, bool value);
        void SetShowDesignViews(int pageIndex, bool value);
        void SetMirrorLayers(int pageIndex, bool value);
        void SetShowPadNumbers(int pageIndex, bool value);
        void SetShowPadNets(int pageIndex, bool value);
        void SetPadNumberFontSize(int pageIndex, int value);

        /// <summary>
        /// Colours are kept per layer id rather than per page, and are converted between WPF Color
        /// and the host's colour form.
        /// </summary>
        Color GetPageLayerColor(uint layerId);
        void SetPageLayerColor(uint layerId, Color color);
        void SetLayerDrillFirst(int pageIndex, int layerIndex, uint layerId);
        void SetLayerDrillLast(int pageIndex, int layerIndex, uint layerId);
        /// <summary>
        /// Each primitive setter takes one PageLayerPrimitiveState, which is passed to the host as
        /// its integer.
        /// </summary>
        void SetPageLayerComponentPrimitivesArcs(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerComponentPrimitivesFills(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerComponentPrimitivesPads(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerComponentPrimitivesRegions(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerComponentPrimitivesStrings(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerComponentPrimitivesTracks(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerComponentPrimitivesVias(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerFreePrimitivesArcs(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerFreePrimitivesFills(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerFreePrimitivesPads(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerFreePrimitivesRegions(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerFreePrimitivesStrings(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerFreePrimitivesTracks(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerFreePrimitivesVias(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerDesignator(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerComments(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerPolygons(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerDimensions(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        void SetPageLayerCoordinates(int pageIndex, int layerIndex, PageLayerPrimitiveState state);
        /// <summary>
        /// Actions that open a host dialog, or that reset, fetch or store the advanced defaults.
        /// </summary>
        void ShowDrillSymbolsDialog();
        void RetrieveLayerColorsFromPcb();
        void ResetAdvancedSettingsToDefault();
        void SaveAdvancedSettingsAsDefault();

        /// <summary>
        /// Advanced settings that apply to the whole printout, not to one page.
        /// </summary>
        void SetUseNetOverrideColor(bool value);
        void SetPrintPhysicalDesignators(bool value);
        void SetPrintKeepoutObjects(bool value);
        void SetEnableFontReplacement(bool value);
        void SetReplaceDefaultFont(bool value);
        void SetDefaultFont(string value);
        void SetReplaceSerifFont(bool value);
        void SetSerifFont(string value);
        void SetReplaceSansSerifFont(bool value);
        void SetSansSerifFont(string value);
    }
}
