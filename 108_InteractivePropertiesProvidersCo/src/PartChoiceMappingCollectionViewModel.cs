/*
 * Builds the editable rows of manufacturer/part-number column pairs shared by all selected data
 * source tables, and supplies the column choices for the row being edited. GetMergedItems uses the
 * data object with the most mappings as a template. For each template pair, it collects the
 * mapping with the same occurrence position from every data object, and only pairs found in all
 * objects become group-edit rows. The column lists contain names present in every object's table
 * mapper, minus identifier-like and common-parameter-like names, with each name flagged when every
 * object already maps it. AddItem appends an empty mapping to each object, and GetNewItem finds
 * the last row with both columns empty.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Extensions;
using InteractiveProperties.LibraryMigrator.View.ViewModels;
using InteractiveProperties.Providers.ComponentSync.DataModel;
using InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers;
using System;
using System.Collections.Generic;
using System.Linq;
using static LibraryMigrator.Contracts.Utils;

namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels
{
  public class PartChoiceMappingCollectionViewModel : BaseWrapperGroupEditCollectionViewModel<PartChoiceMappingWrapperCollection, IPartChoiceMappingWrapper>
  {
    /// <summary>
    /// Cleared and refilled in place by GetMergedItems, so every call returns the same collection
    /// instance.
    /// </summary>
    private readonly PartChoiceMappingWrapperCollection groupedParameters;
    private readonly DataSourceTablePropertiesViewModel viewModel;
    private readonly IAnalyticsService analyticsService;    
    /// <summary>
    /// Matched exactly after upper-casing, so "Name" is dropped but "Name2" is not.
    /// </summary>
    private readonly string[] forbiddenPartChoiceParameterNameList = new string[] {"ID", "NAME" };
    /// <summary>
    /// Matched as substrings of the upper-cased name, so "Rated Voltage" (contains VOLTAGE) and
    /// "Part Type" (contains TYPE) are both dropped.
    /// </summary>
    private readonly string[] forbiddenPartChoiceParameterNameMaskList = new string[] { "COMPONENT TYPE", "COMPONENTTYPE", "VALUE", "TOLERANCE", "CASE", "PACKAGE", "DESIGNATOR", "PIN COUNT", "TYPE", "VOLTAGE", "POWER", "HEIGHT", "WIDTH", "WEIGHT", "AUTHOR", "NOTE", "DESIGN ITEM ID" };

    public PartChoiceMappingCollectionViewModel(DataSourceTablePropertiesViewModel viewModel, IAnalyticsService analyticsService) : base(viewModel)
    {
      this.viewModel = viewModel;      
      this.analyticsService = analyticsService;
      this.groupedParameters = new PartChoiceMappingWrapperCollection(viewModel.DataObjects, viewModel);
    }

    /// <summary>
    /// Recomputed on every read and empty while no row is current; OnCurrentItemChanged re-raises
    /// it.
    /// </summary>
    public List<TableColumnInfo> AvailableManufacturerColumns
    {
      get { return GetAvailableManufacturerColumns(); }
    }

    public List<TableColumnInfo> AvailablePartNumberColumns
    {
      get { return GetAvailablePartNumberColumns(); }
    }

    protected override PartChoiceMappingWrapperCollection GetItems()
    {
      return GetMergedItems();
    }

    protected override PartChoiceMappingWrapperCollection GetMergedItems()
    {
      // Clearing and each Add run inside one suppression block instead of raising a change per
      // step.
      using (this.groupedParameters.DeclareSuppressChangeEventsBlock())
      {
        groupedParameters.Clear();
        Dictionary<string, int> itemDic = new Dictionary<string, int>();

        // Template is the data object with the most mappings; OrderByDescending is stable, so
        // among equal counts the first object wins.
        var q = viewModel.DataObjects.OrderByDescending(d => d.PartChoiceMappings.Count).Select(d => d.PartChoiceMappings).First().ToList();
        foreach (var o in q)
        {
          // Null columns become empty text in the key, which only counts occurrences of a pair
          // within the template.
          String key = (o.ManufacturerColumn == null ? String.Empty : o.ManufacturerColumn) + " - " + (o.PartNumberColumn == null ? String.Empty : o.PartNumberColumn);
          // Occurrence index of this pair: template pairs A-B, A-B, C-D give 0, 1, 0, so the
          // second A-B is matched with the second A-B of every object.
          Int32 keyIdx = 0;
          if (itemDic.ContainsKey(key))
          {
            keyIdx = itemDic[key];
            keyIdx++;
            itemDic[key] = keyIdx;
          }
          else
            itemDic.Add(key, keyIdx);

          // Null when some data object has fewer occurrences of the pair, and then no row is
          // added.
          var col = GetCommonPartChoiceMappings(keyIdx, o.ManufacturerColumn, o.PartNumberColumn);
          if (col != null)
          {
            var p = new PartChoiceMappingWrapperGroupEdit(col, ViewModel.DataObjects, ViewModel, this.analyticsService);
            groupedParameters.Add(p);
          }
        }

      }
      return groupedParameters;
    }

    /// <summary>
    /// Per data object, keeps mappings whose two columns equal the given ones by ordinal
    /// String.Equals, then takes the index-th. An object with one A-B asked for index 1 makes the
    /// whole result null; otherwise the list follows DataObjects order.
    /// </summary>
    private IEnumerable<PartChoiceMappingWrapper> GetCommonPartChoiceMappings(int index, String manufacturerColumn, String partNumberColumn)
    {
      List<PartChoiceMappingWrapper> col = new List<PartChoiceMappingWrapper>();
      foreach (var i in viewModel.DataObjects)
      {
        var q = i.PartChoiceMappings.Where(p => String.Equals(p.ManufacturerColumn, manufacturerColumn) && String.Equals(p.PartNumberColumn, partNumberColumn)).ToList();
        if (q.Count <= index)
          return null;
        else
          col.Add(q[index] as PartChoiceMappingWrapper);
      }
      return col;
    }

    protected override void OnCurrentItemChanged()
    {
      // Both column lists depend on CurrentItem, so they are re-raised whenever it changes.
      OnPropertyChanged(nameof(AvailableManufacturerColumns));
      OnPropertyChanged(nameof(AvailablePartNumberColumns));
    }

    /// <summary>
    /// Adds an empty mapping to each data object and returns null instead of an item; GetNewItem
    /// below finds such a row by its empty columns.
    /// </summary>
    protected override object AddItem()
    {
      foreach (var i in viewModel.DataObjects)
        i.TableMapper.AddComponentPartChoiceMapping();
      return null;
    }

    protected override IPartChoiceMappingWrapper GetNewItem(object itemParam)
    {
      // Scans from the end so the most recent empty row wins; null when no row has both columns
      // empty.
      for (int i = this.Items.Count - 1; i >= 0; i--)
      {
        var item = Items[i];
        if (String.IsNullOrEmpty(item.ManufacturerColumn) && String.IsNullOrEmpty(item.PartNumberColumn))
          return item;
      }
      return null;
    }

    private List<TableColumnInfo> GetAvailableManufacturerColumns()
    {
      var result = new List<TableColumnInfo>();

      if (CurrentItem == null)
      {
        return result;
      }

      var colList = GetAvailableColumnNameList();
      foreach (var c in colList)
        result.Add(new TableColumnInfo(c, IsMappedManufacturerColumn(c)));

      return result;
    }

    private List<TableColumnInfo> GetAvailablePartNumberColumns()
    {
      var result = new List<TableColumnInfo>();

      if (CurrentItem == null)
      {
        return result;
      }

      var colList = GetAvailableColumnNameList();
      foreach (var c in colList)
        result.Add(new TableColumnInfo(c, IsMappedPartNumberColumn(c)));

      return result;
    }

    private List<String> FilterManufacturerAndPartNumberParamNameList(List<String> list)
    {
      List<String> resultList = new List<String>();
      foreach (var i in list)
      {
        if (String.IsNullOrEmpty(i))
          continue;

        // Component link parameters are never offered.
        if (global::LibraryMigrator.Contracts.Utils.IsComponentLinkParameter(i))
          continue;

        String str = i.ToUpper();
        Boolean isAccept = false;
        // A name equal to any of these is excluded.
        foreach (var j in forbiddenPartChoiceParameterNameList)
        {
          if (String.Equals(str, j))
          {
            isAccept = true;
            break;
          }
        }
        if (!isAccept)
        {
          // Otherwise a name containing any mask is excluded.
          foreach (var j in forbiddenPartChoiceParameterNameMaskList)
          {
            if (str.IndexOf(j) != -1)
            {
              isAccept = true;
              break;
            }
          }
        }

        if (!isAccept)
          resultList.Add(i);
      }

      return resultList;
    }

    private Boolean IsCommonColumn(String columnName)
    {
      // False as soon as one data object lacks the column (case-insensitive); true for all-match.
      foreach (var i in viewModel.DataObjects)
      {
        if (!i.TableMapper.ColumnNames.ContainsIgnoreCase(columnName))
          return false;
      }
      return true;
    }

    private List<String> GetAvailableColumnNameList()
    {
      List<String> colList = new List<String>();

      // Candidate names and their order come from the first data object.
      var table = viewModel.DataObjects.First().TableMapper.ColumnNames;
      foreach (var i in table)
      {
        if (!IsCommonColumn(i))
          continue;
        colList.Add(i);
      }
      return FilterManufacturerAndPartNumberParamNameList(colList);
    }

    private Boolean IsMappedManufacturerColumn(String columnName)
    {
      foreach (var i in viewModel.DataObjects)
      {
        // Exists per object; one object without such a mapping makes the result false.
        var q = i.TableMapper.PartChoiceMappings.Exists(m => m.ManufacturerColumn.IsSameText(columnName));
        if (!q)
          return false;
      }
      return true;
    }

    private Boolean IsMappedPartNumberColumn(String columnName)
    {
      foreach (var i in viewModel.DataObjects)
      {
        var q = i.TableMapper.PartChoiceMappings.Exists(m => m.PartNumberColumn.IsSameText(columnName));
        if (!q)
          return false;
      }
      return true;
    }

  }
}
