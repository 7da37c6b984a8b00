/*
 * Adapts the host's IPrintSettings to both the common print preview repository and the
 * PCB-specific one. GetAvailableSections reads everything once into three sections: general with
 * the print area, pages, and advanced. While doing so it caches the page array that
 * IsDefaultPageSettings later searches. Page layers are sorted into electrical, mechanical, other
 * and class groups by asking the host about each layer id. Every setter forwards straight to the
 * host with page and layer positions, casting enum states to integers and converting colours; none
 * of the setters updates the cached pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Basic;
using Melnotro.Common.Dialogs.Common.Enums;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Helpers;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.PCB.Dialogs.Properties;
using RT_Outputs;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Repositories
{
    /// <summary>
    /// The board's print settings from the host, for the print preview and the printout properties
    /// dialogs.
    /// </summary>
    public class PrintPreviewPCBDialogRepository : IPrintSettingsRepository, IPCBPrintPreviewRepository
    {
        /// <summary>
        /// Host settings object; all reads and writes pass through it.
        /// </summary>
        private readonly IPrintSettings settings;
        /// <summary>
        /// Fixed at construction; only HasPreview reads it.
        /// </summary>
        private readonly bool printOutProperties;
        /// <summary>
        /// Filled by GetPages and replaced on each call; IsDefaultPageSettings reads it, and it
        /// stays null until GetPages first runs.
        /// </summary>
        private Page[] pages;

        public PrintPreviewPCBDialogRepository(IPrintSettings settings, bool printOutProperties)
        {
            this.settings = settings;
            this.printOutProperties = printOutProperties;
        }

        /// <summary>
        /// Read and written straight on the host, with no local copy.
        /// </summary>
        public bool ShowPrintRegion
        {
            get => settings.ShowPrintRegion;
            set => settings.ShowPrintRegion = value;
        }

        public bool ShowGrid
        {
            get => settings.ShowGrid;
            set => settings.ShowGrid = value;
        }

        /// <summary>
        /// The printout properties dialog edits the settings without a preview.
        /// </summary>
        public bool HasPreview => !printOutProperties;

        /// <summary>
        /// Both availability flags are read from the host on each access.
        /// </summary>
        public bool IsExportToParametersAvailable => settings.IsExportToParametersAvailable;

        public bool IsSaveAsDefaultAvailable => settings.IsSaveAsDefaultAvailable;

        /// <summary>
        /// The zoom step comes from the host unchanged.
        /// </summary>
        public double ZoomStepSize => settings.ZoomStepSize;

        /// <summary>
        /// Derived from the host on every read: metric gives Metric, and anything else gives
        /// Imperial.
        /// </summary>
        public Units Units => settings.IsMetric() ? Units.Metric : Units.Imperial;

        /// <summary>
        /// Builds new section objects from the host's current values on each call. Nothing is
        /// written back here; edits go through the setters below.
        /// </summary>
        public IEnumerable<IConfigurableSection> GetAvailableSections()
        {
            var general = new GeneralSettings(Resource.PrintPreviewDialog_ShortTitle, true);
            // The area block also receives the two corner points, which SelectSpecificArea can
            // refresh later.
            general.RegisterSettingsBlock(new AreaToPrintSettings(Resource.PrintPreviewDialog_Common_SelectAreaCommandDescription, true)
            {
                EntireSheet = settings.GetEntireSheet(),
                TopRightPointX = settings.GetTopRightPointX(),
                TopRightPointY = settings.GetTopRightPointY(),
                BottomLeftPointX = settings.GetBottomLeftPointX(),
                BottomLeftPointY = settings.GetBottomLeftPointY()
            });

            var pagesSettings = new PagesSettings(Resource.PrintPreviewDialog_Pages_TabHeader, true);
            // Calling GetPages here also refreshes the pages cache.
            pagesSettings.RegisterSettingsBlock(new PagesTabContent(Resource.PrintPreviewDialog_Pages_PagesListHeader, true) { Pages = GetPages() });

            var advanced = new AdvancedSettings(Resource.PrintPreviewDialog_Advanced_TabHeader, true);
            // The advanced section holds four blocks in this order: colours, designators, options,
            // and font replacement.
            advanced.RegisterSettingsBlock(new ColorSettings(Resource.PrintPreviewDialog_Advanced_ColorsSettings, true)
            {
                UseNetOverrideColor = settings.GetUseNetOverrideColor()
            });
            advanced.RegisterSettingsBlock(new DesignatorPrintSettings(Resource.PrintPreviewDialog_Advanced_DesignatorPrintSettings, true)
            {
                PrintPhysicalDesignators = settings.GetPrintPhysicalDesignators()
            });
            advanced.RegisterSettingsBlock(new AdvancedPageOptionsSettings(Resource.PrintPreviewDialog_Advanced_Options, true)
            {
                PrintKeepoutObjects = settings.GetPrintKeepoutObjects()
            });
            // Each of the three fonts has its own replace flag next to its name, plus
            // EnableFontReplacement.
            advanced.RegisterSettingsBlock(new ReplaceFontsSettings(Resource.PrintPreviewDialog_Advanced_ReplaceStrokeFonts, true)
            {
                EnableFontReplacement = settings.GetEnableFontReplacement(),
                ReplaceDefaultFont = settings.GetReplaceDefaultFont(),
                DefaultFont = settings.GetDefaultFont(),
                ReplaceSerifFont = settings.GetReplaceSerifFont(),
                SerifFont = settings.GetSerifFont(),
                ReplaceSansSerifFont = settings.GetReplaceSansSerifFont(),
                SansSerifFont = settings.GetSansSerifFont()
            });

            // Sections are returned in the order general, pages, advanced.
            return new IConfigurableSection[] { general, pagesSettings, advanced };
        }

        private Page[] GetPages()
        {
            // Builds one Page per printout index from 0 to count - 1; with a count of 0 the cache
            // becomes an empty array, not null. Each page's layers come from GetPageLayer, once
            // per layer index of that page. For example, a count of 2 with 3 and 1 layers gives
            // pages with 3 and 1 entries.
            pages = Enumerable.Range(0, settings.GetPrintoutCount()).Select(i => new Page
            {
                Name = settings.GetPrintoutName(i),
                ShowSurfaceMount = settings.GetShowSurfaceMount(i),
                ShowThroughHole = settings.GetShowThroughHole(i),
                ShowHoles = settings.GetShowHoles(i),
                ShowDesignViews = settings.GetShowDesignViews(i),
                MirrorLayers = settings.GetMirrorLayers(i),
                ShowPadNumbers = settings.GetShowPadNumbers(i),
                ShowPadNets = settings.GetShowPadNets(i),
                PadFontSize = settings.GetPadNumberFontSize(i),
                Layers = Enumerable.Range(0, settings.GetPageLayerCount(i)).Select(j => GetPageLayer(i, j)).ToList()
            }).ToArray();
            // The returned array is the cached one, so the pages handed out are the very objects
            // IsDefaultPageSettings searches for.
            return pages;
        }

        /// <summary>
        /// Builds the layer at page i, position j. The host's class flag picks LayerSet and
        /// otherwise Layer, so IteratedLayer is never produced here.
        /// </summary>
        private PageLayer GetPageLayer(int i, int j)
        {
            // Each primitive state is the host's integer cast directly, so 3 becomes Full; values
            // outside 0 to 3 stay as unnamed enum values.
            return new PageLayer
            {
                LayerId = settings.GetPageLayerId(i, j),
                LayerType = settings.IsPageLayerClass(i, j) ? PageLayerType.LayerSet : PageLayerType.Layer,
                Name = settings.GetPageLayerName(i, j),
                FreePrimitivesArcs = (PageLayerPrimitiveState)settings.GetPageLayerFreePrimitivesArcs(i, j),
                FreePrimitivesFills = (PageLayerPrimitiveState)settings.GetPageLayerFreePrimitivesFills(i, j),
                FreePrimitivesStrings = (PageLayerPrimitiveState)settings.GetPageLayerFreePrimitivesStrings(i, j),
                FreePrimitivesPads = (PageLayerPrimitiveState)settings.GetPageLayerFreePrimitivesPads(i, j),
                FreePrimitivesRegions = (PageLayerPrimitiveState)settings.GetPageLayerFreePrimitivesRegions(i, j),
                FreePrimitivesVias = (PageLayerPrimitiveState)settings.GetPageLayerFreePrimitivesVias(i, j),
                FreePrimitivesTracks = (PageLayerPrimitiveState)settings.GetPageLayerFreePrimitivesTracks(i, j),
                ComponentPrimitivesArcs = (PageLayerPrimitiveState)settings.GetPageLayerComponentPrimitivesArcs(i, j),
                ComponentPrimitivesFills = (PageLayerPrimitiveState)settings.GetPageLayerComponentPrimitivesFills(i, j),
                ComponentPrimitivesStrings = (PageLayerPrimitiveState)settings.GetPageLayerComponentPrimitivesStrings(i, j),
                ComponentPrimitivesPads = (PageLayerPrimitiveState)settings.GetPageLayerComponentPrimitivesPads(i, j),
                ComponentPrimitivesRegions = (PageLayerPrimitiveState)settings.GetPageLayerComponentPrimitivesRegions(i, j),
                ComponentPrimitivesVias = (PageLayerPrimitiveState)settings.GetPageLayerComponentPrimitivesVias(i, j),
                ComponentPrimitivesTracks = (PageLayerPrimitiveState)settings.GetPageLayerComponentPrimitivesTracks(i, j),
                Designator = (PageLayerPrimitiveState)settings.GetPageLayerDesignator(i, j),
                Comments = (PageLayerPrimitiveState)settings.GetPageLayerComments(i, j),
                Polygons = (PageLayerPrimitiveState)settings.GetPageLayerPolygons(i, j),
                Dimensions = (PageLayerPrimitiveState)settings.GetPageLayerDimensions(i, j),
                Coordinates = (PageLayerPrimitiveState)settings.GetPageLayerCoordinates(i, j)
            };
        }

        public PrintRange GetPrintRange()
        {
            // Both enum reads cast the host's integer directly, with no range check.
            return (PrintRange)settings.GetPrintRange();
        }

        public PageColorSet GetColorSet()
        {
            return (PageColorSet)settings.GetColorSet();
        }

        public Task<object> GetPreviewPage(int pageIndex)
        {
            // Wraps the host's synchronous result in a finished task; no work runs in the
            // background.
            return Task.FromResult(settings.GetPreviewPage(pageIndex));
        }

        public bool SelectSpecificArea(object owner, AreaToPrintSettings area)
        {
            // The host performs the selection; on false the area is left as it was.
            if (!settings.SelectSpecificArea())
            {
                return false;
            }

            // Only the corner points are refreshed; the area's EntireSheet value is left as it
            // was.
            area.TopRightPointX = settings.GetTopRightPointX();
            area.TopRightPointY = settings.GetTopRightPointY();
            area.BottomLeftPointX = settings.GetBottomLeftPointX();
            area.BottomLeftPointY = settings.GetBottomLeftPointY();
            return true;
        }

        public Layer[] GetBoardLayers()
        {
            // Maps each board layer index to its layer id, then asks the host for that id's name
            // and electrical flag.
            return Enumerable.Range(0, settings.GetBoardLayerCount()).Select(i => settings.GetBoardLayer(i)).Select(id => new Layer
            {
                LayerId = id,
                Name = settings.GetLayerName(id),
                IsElectricalLayer = settings.IsElectricalLayer(id)
            }).ToArray();
        }

        public Layer[] GetBoardClasses()
        {
            // Class entries get only a name; LayerId and IsElectricalLayer keep their defaults.
            return Enumerable.Range(0, settings.GetBoardClassCount()).Select(i => new Layer { Name = settings.GetBoardClassName(i) }).ToArray();
        }

        public IEnumerable<Layer> GetElectricalLayers()
        {
            // Rebuilds the full board layer list on each call and keeps only the electrical
            // layers.
            return GetBoardLayers().Where(layer => layer.IsElectricalLayer);
        }

        public IEnumerable<PageLayer> GetSignalAndPlaneLayers(Page page)
        {
            // Skips layer class entries through LayersOf and keeps the layers the host calls
            // electrical.
            return LayersOf(page).Where(layer => settings.IsElectricalLayer(layer.LayerId));
        }

        public IList<PageLayerGroup> GetLayerPairs(Page page)
        {
            // Materialised so that each pair lookup scans the same list.
            var layers = LayersOf(page).ToList();
            // Matches each side by LayerId.ID against the top and bottom of host pair i, and a
            // side not on the page is null. Pairs with neither side on the page are dropped, so a
            // pair missing only its bottom layer is kept with just its top.
            return Enumerable.Range(0, settings.GetLayerPairCount())
                .Select(i => new PageLayerGroup(
                    layers.FirstOrDefault(layer => layer.LayerId.ID == settings.GetLayerPairTop(i).ID),
                    layers.FirstOrDefault(layer => layer.LayerId.ID == settings.GetLayerPairBottom(i).ID),
                    settings.GetLayerPairKindName(i)))
                .Where(pair => pair.Top != null || pair.Bottom != null)
                .ToList();
        }

        public IEnumerable<PageLayer> GetMechanicalLayers(Page page)
        {
            return LayersOf(page).Where(layer => settings.IsMechanicalLayer(layer.LayerId));
        }

        public IEnumerable<PageLayer> GetOtherLayers(Page page)
        {
            // Collects whatever is neither electrical nor mechanical, so every non-class layer
            // falls into at least one of the three groups.
            return LayersOf(page).Where(layer => !settings.IsElectricalLayer(layer.LayerId) && !settings.IsMechanicalLayer(layer.LayerId));
        }

        public IEnumerable<PageLayer> GetLayerClasses(Page page)
        {
            // Returns only the layer class entries; a page with null Layers gives an empty
            // sequence.
            return (page.Layers ?? new List<PageLayer>()).Where(layer => layer.LayerType == PageLayerType.LayerSet);
        }

        private static IEnumerable<PageLayer> LayersOf(Page page)
        {
            // Shared by the layer groups above: null Layers counts as empty, and class entries are
            // left out.
            return (page.Layers ?? new List<PageLayer>()).Where(layer => layer.LayerType != PageLayerType.LayerSet);
        }

        public bool ShowSeparateLayerGroups()
        {
            return settings.ShowSeparateLayerGroups();
        }

        public bool IsDefaultPageSettings(Page page)
        {
            // Finds the page's position in the cached array. Before GetPages has run, or for a
            // page not in the array, the host receives -1.
            return settings.IsDefaultPageSettings(Array.IndexOf(pages ?? new Page[0], page));
        }

        public void AddPageLayer(Page page, int pageIndex, PageLayer layer, bool isLayerClass)
        {
            // The host receives the index, the layer's ID and name, and the class flag. The cached
            // Page is not updated, so its list refreshes only when GetPages runs again.
            settings.AddPageLayer(pageIndex, layer.LayerId.ID, layer.Name, isLayerClass);
        }

        /// <summary>
        /// Colours cross between the host and WPF through ColorUtils in both directions.
        /// </summary>
        public Color GetPageLayerColor(uint layerId)
        {
            return ColorUtils.PcbColorToColor(settings.GetPageLayerColor(layerId));
        }

        public void SetPageLayerColor(uint layerId, Color color)
        {
            settings.SetPageLayerColor(layerId, ColorUtils.ColorToPcbColor(color));
        }

        /// <summary>
        /// From here on the members are plain pass-throughs to the host. Page and layer positions
        /// are passed unchanged and are not checked against the cached pages.
        /// </summary>
        public string GetPrintSettingsTitle()
        {
            return settings.GetPrintSettingsTitle();
        }

        public bool IsOutJobFirstRun()
        {
            return settings.IsOutJobFirstRun();
        }

        public int GetPagesCount()
        {
            return settings.GetPagesCount();
        }

        public int GetStartPage()
        {
            return settings.GetStartPage();
        }

        public int GetStopPage()
        {
            return settings.GetStopPage();
        }

        public void RegeneratePages()
        {
            settings.RegeneratePages();
        }

        public void CopyCurrentPage(int pageIndex)
        {
            settings.CopyCurrentPage(pageIndex);
        }

        public void ToggleUnits()
        {
            settings.ToggleUnits();
        }

        public void Print()
        {
            settings.Print();
        }

        /// <summary>
        /// Saving and restoring all settings are left entirely to the host.
        /// </summary>
        public void SaveAllSettings()
        {
            settings.SaveAllSettings();
        }

        public void RestoreSettings()
        {
            settings.RestoreSettings();
        }

        /// <summary>
        /// Printer actions take the printer name as given; only ShowPrinterSettings reports a
        /// result.
        /// </summary>
        public bool ShowPrinterSettings(string printer)
        {
            return settings.ShowPrinterSettings(printer);
        }

        public void ApplyPrinterSettings(string printer)
        {
            settings.ApplyPrinterSettings(printer);
        }

        public void SetPrinterAsDefault(string printer)
        {
            settings.SetPrinterAsDefault(printer);
        }

        /// <summary>
        /// Each area setter writes one value on its own; they do not change the area block from
        /// GetAvailableSections.
        /// </summary>
        public void SetEntireSheet(bool value)
        {
            settings.SetEntireSheet(value);
        }

        public void SetTopRightPointX(int value)
        {
            settings.SetTopRightPointX(value);
        }

        public void SetTopRightPointY(int value)
        {
            settings.SetTopRightPointY(value);
        }

        public void SetBottomLeftPointX(int value)
        {
            settings.SetBottomLeftPointX(value);
        }

        public void SetBottomLeftPointY(int value)
        {
            settings.SetBottomLeftPointY(value);
        }

        /// <summary>
        /// Renaming writes to the host only; the cached Page keeps its old Name.
        /// </summary>
        public void RenamePage(int pageIndex, string name)
        {
            settings.RenamePage(pageIndex, name);
        }

        /// <summary>
        /// Deleting or moving layers leaves the cached Layers lists as they were.
        /// </summary>
        public void DeletePageLayer(int pageIndex, int layerIndex)
        {
            settings.DeletePageLayer(pageIndex, layerIndex);
        }

        public void ChangePageLayerPosition(int pageIndex, int firstIndex, int secondIndex)
        {
            settings.ChangePageLayerPosition(pageIndex, firstIndex, secondIndex);
        }

        public void SetShowSurfaceMount(int pageIndex, bool value)
        {
            settings.SetShowSurfaceMount(pageIndex, value);
        }

        public void SetShowThroughHole(int pageIndex, bool value)
        {
            settings.SetShowThroughHole(pageIndex, value);
        }

        public void SetShowHoles(int pageIndex, bool value)
        {
            settings.SetShowHoles(pageIndex, value);
        }

        public void SetShowDesignViews(int pageIndex, bool value)
        {
            settings.SetShowDesignViews(pageIndex, value);
        }

        public void SetMirrorLayers(int pageIndex, bool value)
        {
            settings.SetMirrorLayers(pageIndex, value);
        }

        public void SetShowPadNumbers(int pageIndex, bool value)
        {
            settings.SetShowPadNumbers(pageIndex, value);
        }

        public void SetShowPadNets(int pageIndex, bool value)
        {
            settings.SetShowPadNets(pageIndex, value);
        }

        public void SetPadNumberFontSize(int pageIndex, int value)
        {
            settings.SetPadNumberFontSize(pageIndex, value);
        }

        /// <summary>
        /// Takes the page and layer positions plus a layer id.
        /// </summary>
        public void SetLayerDrillFirst(int pageIndex, int layerIndex, uint layerId)
        {
            settings.SetLayerDrillFirst(pageIndex, layerIndex, layerId);
        }

        public void SetLayerDrillLast(int pageIndex, int layerIndex, uint layerId)
        {
            settings.SetLayerDrillLast(pageIndex, layerIndex, layerId);
        }

        /// <summary>
        /// Each primitive setter sends the state's integer value, for example Draft as 2, the
        /// inverse of the cast in GetPageLayer.
        /// </summary>
        public void SetPageLayerComponentPrimitivesArcs(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComponentPrimitivesArcs(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerComponentPrimitivesFills(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComponentPrimitivesFills(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerComponentPrimitivesPads(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComponentPrimitivesPads(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerComponentPrimitivesRegions(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComponentPrimitivesRegions(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerComponentPrimitivesStrings(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComponentPrimitivesStrings(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerComponentPrimitivesTracks(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComponentPrimitivesTracks(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerComponentPrimitivesVias(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComponentPrimitivesVias(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerFreePrimitivesArcs(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerFreePrimitivesArcs(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerFreePrimitivesFills(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerFreePrimitivesFills(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerFreePrimitivesPads(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerFreePrimitivesPads(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerFreePrimitivesRegions(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerFreePrimitivesRegions(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerFreePrimitivesStrings(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerFreePrimitivesStrings(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerFreePrimitivesTracks(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerFreePrimitivesTracks(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerFreePrimitivesVias(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerFreePrimitivesVias(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerDesignator(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerDesignator(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerComments(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerComments(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerPolygons(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerPolygons(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerDimensions(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerDimensions(pageIndex, layerIndex, (int)state);
        }

        public void SetPageLayerCoordinates(int pageIndex, int layerIndex, PageLayerPrimitiveState state)
        {
            settings.SetPageLayerCoordinates(pageIndex, layerIndex, (int)state);
        }

        /// <summary>
        /// Host actions; the repository keeps no state for them.
        /// </summary>
        public void ShowDrillSymbolsDialog()
        {
            settings.ShowDrillSymbolsDialog();
        }

        /// <summary>
        /// Pages and colours already handed out are not reloaded by this call.
        /// </summary>
        public void RetrieveLayerColorsFromPcb()
        {
            settings.RetrieveLayerColorsFromPcb();
        }

        public void ResetAdvancedSettingsToDefault()
        {
            settings.ResetAdvancedSettingsToDefault();
        }

        public void SaveAdvancedSettingsAsDefault()
        {
            settings.SaveAdvancedSettingsAsDefault();
        }

        /// <summary>
        /// Printout-wide advanced options, each written to the host in its own call.
        /// </summary>
        public void SetUseNetOverrideColor(bool value)
        {
            settings.SetUseNetOverrideColor(value);
        }

        public void SetPrintPhysicalDesignators(bool value)
        {
            settings.SetPrintPhysicalDesignators(value);
        }

        public void SetPrintKeepoutObjects(bool value)
        {
            settings.SetPrintKeepoutObjects(value);
        }

        public void SetEnableFontReplacement(bool value)
        {
            settings.SetEnableFontReplacement(value);
        }

        public void SetReplaceDefaultFont(bool value)
        {
            settings.SetReplaceDefaultFont(value);
        }

        public void SetDefaultFont(string value)
        {
            settings.SetDefaultFont(value);
        }

        public void SetReplaceSerifFont(bool value)
        {
            settings.SetReplaceSerifFont(value);
        }

        public void SetSerifFont(string value)
        {
            settings.SetSerifFont(value);
        }

        public void SetReplaceSansSerifFont(bool value)
        {
            settings.SetReplaceSansSerifFont(value);
        }

        public void SetSansSerifFont(string value)
        {
            settings.SetSansSerifFont(value);
        }
    }
}
