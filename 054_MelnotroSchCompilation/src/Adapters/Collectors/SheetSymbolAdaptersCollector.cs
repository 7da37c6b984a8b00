/*
 * Creates one sheet symbol adapter for each channel of every sheet symbol, in every hierarchy
 * instance of each schematic. The adapters are indexed two ways: by symbol, hierarchy path and
 * channel index, and as a list per owning schematic instance. Each adapter is linked to its child
 * documents, which the documents provider resolves at the hierarchy path below the symbol, and
 * those documents record the adapter as a parent. The getters return empty maps until
 * CollectSheetSymbolAdapters has run. That method is meant to run once, because it fills the maps
 * with Add, which throws on a key already present.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Extensions;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters.Collectors;

public class SheetSymbolAdaptersCollector
{
  private readonly IProjectAdapter projectAdapter;

  private readonly CompiledData compiledData;

  private readonly ProjectHierarchies hierarchies;

  /// <summary>
  /// The key combines the symbol id, the hierarchy path of the parent schematic instance, and the
  /// channel index within a repeated symbol.
  /// </summary>
  private readonly Dictionary<ChannelHierarchyObjId, SheetSymbolAdapter> sheetSymbolAdapters = new Dictionary<ChannelHierarchyObjId, SheetSymbolAdapter>();

  /// <summary>
  /// This map is keyed by the parent schematic id and hierarchy path. Each list is sorted with
  /// SheetSymbolAdapter.Compare once collection ends.
  /// </summary>
  private readonly Dictionary<HierarchyObjId, List<SheetSymbolAdapter>> schematicHIdToSheetSymbolsList = new Dictionary<HierarchyObjId, List<SheetSymbolAdapter>>();

  private readonly System.Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider;

  public SheetSymbolAdaptersCollector(IProjectAdapter projectAdapter, CompiledData compiledData, System.Func<Layer2Id, HierarchyPath, DocumentAdapter> documentsProvider)
  {
    this.projectAdapter = projectAdapter;
    this.compiledData = compiledData;
    this.hierarchies = compiledData.Hierarchies;
    this.documentsProvider = documentsProvider;
  }

  public IReadOnlyDictionary<ChannelHierarchyObjId, SheetSymbolAdapter> GetSheetSymbolAdapters()
  {
    return this.sheetSymbolAdapters;
  }

  public IReadOnlyDictionary<HierarchyObjId, List<SheetSymbolAdapter>> GetSchematicHIdToSheetSymbolsList()
  {
    return this.schematicHIdToSheetSymbolsList;
  }

  public void CollectSheetSymbolAdapters()
  {
    ProjectData project = this.compiledData.Project;
    ProjectOptions projectOptions = this.compiledData.ProjectOptions;
    TFlattenMode hierarchyMode = this.compiledData.HierarchyMode;
    foreach (SchematicData schematicData in project.Schematics.Values)
    {
      List<SheetSymbol> sheetSymbols = schematicData.GetSheetSymbols(true).ToList<SheetSymbol>();
      // Schematics without sheet symbols get no entry in the per-schematic map, so readers of that
      // map must handle a missing key.
      if (sheetSymbols.Count > 0)
      {
        // A schematic reached through several hierarchy paths is processed once per path, which
        // gives separate adapters for each instance.
        foreach (HierarchyPath hierarchyPath in this.hierarchies.GetAllHierarchy(schematicData.Id))
        {
          HierarchyObjId key = new HierarchyObjId(schematicData.Id, hierarchyPath);
          List<SheetSymbolAdapter> sheetSymbolAdapterList = new List<SheetSymbolAdapter>();
          this.schematicHIdToSheetSymbolsList.Add(key, sheetSymbolAdapterList);
          foreach (SheetSymbol sheetSymbol in sheetSymbols)
          {
            ProjectStructure projectStructure = this.projectAdapter.ProjectStructure;
            List<Layer2Id> schematicIds = projectStructure.GetSchematicIdsOfSheetSymbol(sheetSymbol.Id).ToList<Layer2Id>();
            string designator = sheetSymbol.GetDesignator();
            RepeatsNames repeatsNames = RepeatsNames.Create(designator);
            List<string> names = repeatsNames.GetNames().ToList<string>();
            // For a plain symbol, the channel names are the same list as the names. The loop
            // indexes channelNames with positions from names, so channelNames must hold at least
            // as many entries.
            List<string> channelNames = repeatsNames.IsRepeat ? ChannelsNames.Create(designator, sheetSymbol.Id, projectStructure.GetSchematicEntry(schematicIds.FirstOrDefault<Layer2Id>())).GetNames().ToList<string>() : names;
            HierarchyObjId hierarchyObjId = new HierarchyObjId(sheetSymbol.Id, hierarchyPath);
            for (int index = 0; index < names.Count; ++index)
            {
              string sheetSymbolFullDesignator = ConnectionSignalUtils.GetSheetSymbolFullDesignator(sheetSymbol, index, hierarchyPath, this.hierarchies, projectOptions);
              // This is the path below the symbol for this channel. The provider uses it so that
              // each child document resolves to its instance under this channel.
              HierarchyPath hierDown = hierarchyPath.MoveDownIfPossible(hierarchyMode, sheetSymbol, channelNames[index]);
              List<DocumentAdapter> documents = schematicIds.Select(delegate (Layer2Id id)
              {
                return this.documentsProvider(id, hierDown);
              }).ToList<DocumentAdapter>();
              SheetSymbolAdapter sheetSymbolAdapter = new SheetSymbolAdapter(Layer3Id.Create(), sheetSymbol, hierarchyPath, names[index], sheetSymbolFullDesignator, documents, repeatsNames.IsRepeat, this.documentsProvider);
              // The provider may return null for an id. The null-conditional skips linking for
              // that entry, but the null stays in the adapter's document list.
              documents.ForEach(doc => doc?.AddParentSheetSymbol(sheetSymbolAdapter));
              this.sheetSymbolAdapters.Add(new ChannelHierarchyObjId(hierarchyObjId, index), sheetSymbolAdapter);
              sheetSymbolAdapterList.Add(sheetSymbolAdapter);
            }
          }
        }
      }
    }
    // Sorting runs after every list is complete, so the lists come out in Compare order regardless
    // of schematic iteration order.
    this.SortCollections();
  }

  private void SortCollections()
  {
    foreach (List<SheetSymbolAdapter> sheetSymbolAdapterList in this.schematicHIdToSheetSymbolsList.Values)
      sheetSymbolAdapterList.Sort(new System.Comparison<SheetSymbolAdapter>(SheetSymbolAdapter.Compare));
  }
}
