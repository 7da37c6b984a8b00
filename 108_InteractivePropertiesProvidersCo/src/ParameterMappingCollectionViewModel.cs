/*
 * Manages a grid that edits parameter mappings for several data source objects at once.
 * GetMergedItems rebuilds one shared collection of group-edit rows. Each row gathers the mapping
 * with the same component parameter, table column and required flag from every data object, and
 * repeated keys are paired by how often they have occurred. When the selection changes, the
 * editability flags and the column list are raised again. AddItem writes a generated name into
 * every table mapper, and GetNewItem finds the row by that name. The two validation commands check
 * that parameter names are unique and that required template parameters have a column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using ComponentSync.Server.Mapping;
using ComponentSync.Server.Resources;
using DevExpress.Utils;
using InteractiveProperties.LibraryMigrator.View.ViewModels;
using InteractiveProperties.Providers.ComponentSync.DataModel;
using InteractiveProperties.Providers.ComponentSync.DataModel.Wrappers;
using DevExpress.Data.Extensions;


namespace InteractiveProperties.Providers.ComponentSync.Views.ViewModels
{
    public class ParameterMappingCollectionViewModel : BaseWrapperGroupEditCollectionViewModel<
        ParameterMappingWrapperCollection,
        IParameterMappingWrapper>
    {
        /// <summary>
        /// A single instance that GetMergedItems clears and refills, so every rebuild returns the
        /// same collection object.
        /// </summary>
        private readonly ParameterMappingWrapperCollection groupedParameters;
        private readonly DataSourceTablePropertiesViewModel viewModel;
        private readonly IAnalyticsService analyticsService;

        public ParameterMappingCollectionViewModel(
            DataSourceTablePropertiesViewModel viewModel,
            IAnalyticsService analyticsService)
            : base(viewModel)
        {
            this.viewModel = viewModel;
            this.analyticsService = analyticsService;

            // Built once from the data objects; GetMergedItems replaces its contents later.
            groupedParameters = new ParameterMappingWrapperCollection(viewModel.DataObjects, viewModel);

            ValidateParameterCommand = new RelayCommand<GridCellValidationParameters>(ValidateParameterCommandExecute);
            ValidateColumnCommand = new RelayCommand<GridCellValidationParameters>(ValidateColumnCommandExecute);
        }

        /// <summary>
        /// Builds the drop-down entries for the current row's column cell, using only the first
        /// data object's mapper. For a non-required "ID" row the list starts with "&lt;Auto&gt;"
        /// and "&lt;Skip&gt;", followed by the mapper's columns in sorted order. The capacity of
        /// 100 is only an initial size.
        /// </summary>
        public List<TableColumnInfo> AvailableForSelectionColumns
        {
            get
            {
                List<TableColumnInfo> columnNames = new List<TableColumnInfo>(100);
                if (CurrentItem == null)
                {
                    return columnNames;
                }

                if (CurrentItem.ComponentParameter == "ID")
                {
                    columnNames.Add(new TableColumnInfo("<Auto>"));
                }

                if (!CurrentItem.IsRequired)
                {
                    columnNames.Add(new TableColumnInfo("<Skip>"));
                }

                // First() throws when DataObjects is empty.
                var mapper = viewModel.DataObjects.First().TableMapper;

                var currentMappings = mapper.ParameterMappings;

                var mappedColumns = new HashSet<string>();
                foreach (var parameterMapping in currentMappings)
                {
                    mappedColumns.Add(parameterMapping.TableColumn);
                }

                foreach (var column in mapper.ColumnNames.OrderBy(c => c))
                {
                    bool isMapped = mappedColumns.Contains(column);
                    // The flag is true only for columns mapped to some other parameter. Take
                    // columns A and B, where A is mapped to the current row and B to another row:
                    // A gets false and B gets true.
                    columnNames.Add(new TableColumnInfo(column, isMapped && CurrentItem.TableColumn != column));
                }

                return columnNames;
            }
        }

        public DefaultBoolean CanEditTableColumn
        {
            get
            {
                if (CurrentItem == null)
                {
                    return DefaultBoolean.False;
                }

                return DefaultBoolean.True;
            }
        }

        /// <summary>
        /// Names of required parameters and COMP-sourced parameters are fixed, so their cell is
        /// read-only.
        /// </summary>
        public DefaultBoolean CanEditComponentParameterName
        {
            get
            {
                if (CurrentItem == null || CurrentItem.IsRequired
                    || CurrentItem.Source == ParameterSource.COMP)
                {
                    return DefaultBoolean.False;
                }

                return DefaultBoolean.True;
            }
        }

        public System.Windows.Input.ICommand ValidateParameterCommand { get; }

        public System.Windows.Input.ICommand ValidateColumnCommand { get; }

        protected override ParameterMappingWrapperCollection GetItems()
        {
            return GetMergedItems();
        }

        protected override ParameterMappingWrapperCollection GetMergedItems()
        {
            // Change notifications are held back while the collection is emptied and refilled, so
            // listeners do not see the cleared state.
            using (groupedParameters.DeclareSuppressChangeEventsBlock())
            {
                groupedParameters.Clear();

                // Counts how many times each "parameter - column" key has appeared so far in the
                // largest list.
                Dictionary<string, int> parameterCount = new Dictionary<string, int>();
                // The parameter lists of the datasources can differ, so iterate the biggest list.
                foreach (var item in viewModel.DataObjects.OrderByDescending(d => d.ParameterMappings.Count)
                             .Select(d => d.ParameterMappings).First().ToList())
                {
                    // Different Mappers contain Parameterms with the same ComponentParameter, so you have to compare all parameters with each other.
                    string parameterKey = $"{item.ComponentParameter ?? string.Empty} - {item.TableColumn ?? string.Empty}";
                    // A zero-based occurrence index. For example, two "Width - W" mappings get 0
                    // and 1, so each pairs with the first and second matching mapping in every
                    // data object.
                    int count = 0;
                    if (parameterCount.ContainsKey(parameterKey))
                    {
                        count = parameterCount[parameterKey];
                        count++;
                        parameterCount[parameterKey] = count;
                    }
                    else
                    {
                        parameterCount.Add(parameterKey, count);
                    }

                    // Null means some data object has fewer matches than this occurrence index, so
                    // no row is created for this mapping.
                    IEnumerable<ParameterMappingWrapper>? commonParameterMappings =
                        GetCommonParameterMappings(count, item.ComponentParameter, item.TableColumn, item.IsRequired);
                    if (commonParameterMappings != null)
                    {
                        ParameterMappingWrapperGroupEdit newGroupedParameterMapping =
                            new ParameterMappingWrapperGroupEdit(commonParameterMappings, ViewModel.DataObjects, ViewModel, analyticsService);

                        groupedParameters.Add(newGroupedParameterMapping);
                    }
                }
            }

            return groupedParameters;
        }

        /// <summary>
        /// Returns one mapping per data object, in DataObjects order, each being the index-th
        /// mapping that matches all three values. It returns null as soon as any data object lacks
        /// that many matches.
        /// </summary>
        private IEnumerable<ParameterMappingWrapper>? GetCommonParameterMappings(int index, string componentParameter,
            string tableColumn, bool isRequired)
        {
            List<ParameterMappingWrapper> commonParameterMappings = new List<ParameterMappingWrapper>();
            foreach (var dataObject in viewModel.DataObjects)
            {
                var commonParameterMapping = dataObject.ParameterMappings.Where(p =>
                        p.ComponentParameter == componentParameter && p.TableColumn == tableColumn &&
                        p.IsRequired == isRequired)
                    .ToList();
                if (commonParameterMapping.Count <= index)
                {
                    return null;
                }

                commonParameterMappings.Add(commonParameterMapping[index] as ParameterMappingWrapper);
            }

            return commonParameterMappings;
        }

        /// <summary>
        /// Raising these properties makes the grid re-read the editability flags and the column
        /// list for the newly selected row.
        /// </summary>
        protected override void OnCurrentItemChanged()
        {
            OnPropertyChanged(nameof(CanEditComponentParameterName));
            OnPropertyChanged(nameof(CanEditTableColumn));
            OnPropertyChanged(nameof(AvailableForSelectionColumns));
        }

        /// <summary>
        /// Adds the same user parameter to every data object's mapper so that the merge finds it in
        /// all of them. The generated name is returned for GetNewItem to locate.
        /// </summary>
        protected override object AddItem()
        {
            string parameterName = GenerateNewParameterName();
            foreach (DataSourceTableDataObject dataObject in viewModel.DataObjects)
            {
                dataObject.TableMapper.AddUserComponentParameterMapping(parameterName);
            }

            return parameterName;
        }

        /// <summary>
        /// Looks up the row whose component parameter equals the given name. Returns null when no
        /// row has it.
        /// </summary>
        protected override IParameterMappingWrapper GetNewItem(object itemParam)
        {
            var ind = Items.FindIndex(p => p.ComponentParameter == (string)itemParam);
            if (ind < 0)
            {
                return null;
            }

            return Items[ind];
        }

        /// <summary>
        /// Deletion is allowed only when the parameter is a list of selected grid items containing
        /// at least one mapping row. A single COMP-sourced or required row in the selection blocks
        /// the whole deletion.
        /// </summary>
        protected override bool CanDeleteItem(object param)
        {
            if (!base.CanDeleteItem(param))
            {
                return false;
            }

            var currentItemsNames = (param as List<SelectedGridItem>)?.Select(i => i.Item as IParameterMappingWrapper).Where(i => i != null).ToList();
            if (currentItemsNames == null || !currentItemsNames.Any() || currentItemsNames.Any(i => i.Source == ParameterSource.COMP) 
                || currentItemsNames.Any(m => m.IsRequired))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty or whitespace name is rejected, as is a name already used by another row.
        /// Otherwise args is left untouched, so the value stays valid.
        /// </summary>
        private void ValidateParameterCommandExecute(GridCellValidationParameters args)
        {
            if (!HasItems || CurrentItem == null)
            {
                return;
            }

            var parameter = args.Value as string;
            if (string.IsNullOrWhiteSpace(parameter))
            {
                args.IsValid = false;
                args.ErrorContent = LocalizedStrings.ParameterMappingEditor_Error_ParameterNameIsRequired;
            }
            else
            {
                if (Items.Any(i => i != CurrentItem && i.ComponentParameter == parameter))
                {
                    args.IsValid = false;
                    args.ErrorContent = String.Format(
                        LocalizedStrings.ParameterMappingEditor_Error_OnlyOneParameterWithName0CanBeAdded,
                        parameter);
                }
            }
        }

        private void ValidateColumnCommandExecute(GridCellValidationParameters args)
        {
            if (!HasItems || CurrentItem == null)
            {
                return;
            }

            var value = args.Value as TableColumnInfo;

            // Only required TEMPLATE parameters must map to a real column. A null or empty column
            // name, or "<Skip>", is rejected, while "<Auto>" passes.
            if (this.CurrentItem.IsRequired && this.CurrentItem.Source == ParameterSource.TEMPLATE)
            {
                if (String.IsNullOrEmpty(value?.ColumnName) || value?.ColumnName == "<Skip>")
                {
                    args.IsValid = false;
                    args.ErrorContent = String.Format(
                        LocalizedStrings.ParameterMappingEditor_Error_TemplateParameterIsRequired,
                        this.CurrentItem?.ComponentParameter);
                }
            }
        }

        /// <summary>
        /// Returns "Parameter n" for the smallest n that no data object uses yet. If "Parameter 1"
        /// and "Parameter 2" exist anywhere, the result is "Parameter 3". A gap is reused, so with
        /// only "Parameter 1" and "Parameter 3" taken, the result is "Parameter 2".
        /// </summary>
        private string GenerateNewParameterName()
        {
            int index = 1;
            while (true)
            {
                string parameterName = $"Parameter {index}";

                if (viewModel.DataObjects.All(i =>
                        i.ParameterMappings.All(pm => pm.ComponentParameter != parameterName)))
                {
                    return parameterName;
                }

                index++;
            }
        }
    }
}
