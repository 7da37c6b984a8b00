/*
 * Shows the parameter mappings of several libraries (viewModel.DataObjects) as one grid of
 * group-edit rows, and lets the user add, delete and validate them. GetMergedItems takes the data
 * object with the most mappings as a template. For each template mapping it gathers the matching
 * wrapper from every data object, so a row appears only when all of them have that mapping.
 * AddItem writes a new mapping into each library and returns its name, which GetNewItem looks up
 * among Items. Editability flags and the source list are computed from CurrentItem and
 * re-announced in OnCurrentItemChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.LM.Views;
using DevExpress.Data.Extensions;
using DevExpress.Utils;
using InteractiveProperties.LibraryMigrator.DataModel;
using InteractiveProperties.LibraryMigrator.DataModel.Classes;
using InteractiveProperties.LibraryMigrator.DataModel.Wrappers;
using LibraryMigrator.Contracts;
using LibraryMigrator.Contracts.Interfaces;
using DefaultBoolean = DevExpress.Utils.DefaultBoolean;

namespace InteractiveProperties.LibraryMigrator.View.ViewModels
{
    public class ParameterMappingCollectionViewModel : BaseWrapperGroupEditCollectionViewModel<
        ParameterMappingWrapperCollection, IParameterMapping>
    {
        private readonly LibraryConfigurationViewModel viewModel;
        /// <summary>
        /// Created once in the constructor; GetMergedItems clears and refills this same instance on
        /// every call, so the instance returned is always the same one.
        /// </summary>
        private readonly ParameterMappingWrapperCollection groupedParameters;
        private readonly IAnalyticsService analyticsService;

        /// <summary>
        /// Recomputed on each read from the feature allowance of the configuration view model.
        /// </summary>
        public List<string> ParameterTypeNameListSource => Utils.GetParameterTypeNameList(viewModel.GetFeatureAllowance().ExtendedRevParameterTypes);
        /// <summary>
        /// Recomputed on each read. OnCurrentItemChanged raises its change so the editor list
        /// follows the selected row.
        /// </summary>
        public List<SourceParameterInfo> AvailableSourceParameterListSource => GetAvailableSourceParameterList();

        /// <summary>
        /// These three flags are recomputed from CurrentItem on every read; OnCurrentItemChanged
        /// raises their change notifications.
        /// </summary>
        public DefaultBoolean CanEditName => GetCanEditName();
        public DefaultBoolean CanEditSourceParameter => GetCanEditSourceParameter();
        public DefaultBoolean CanEditType => GetCanEditType();

        public ICommand ValidateServerParameterCommand { get; }
        public ICommand ValidateSourceParameterCommand { get; }

        public ParameterMappingCollectionViewModel(LibraryConfigurationViewModel viewModel, IAnalyticsService analyticsService) : base(viewModel)
        {
            this.viewModel = viewModel;
            this.analyticsService = analyticsService;
            // Built over the same DataObjects the rows are later gathered from.
            groupedParameters = new ParameterMappingWrapperCollection(viewModel.DataObjects, viewModel);

            // Both commands receive the grid's cell validation parameters and report failure by
            // setting IsValid and ErrorContent on them.
            ValidateServerParameterCommand = new RelayCommand<GridCellValidationParameters>(ValidateServerParameter);
            ValidateSourceParameterCommand = new RelayCommand<GridCellValidationParameters>(ValidateSourceParameter);
        }

        protected override ParameterMappingWrapperCollection GetItems() => GetMergedItems();

        protected override ParameterMappingWrapperCollection GetMergedItems()
        {
            // Clear and all Adds run inside the block returned by the collection, which is
            // disposed when the using ends.
            using (groupedParameters.DeclareSuppressChangeEventsBlock())
            {
                groupedParameters.Clear();
                // Counts repeats of each "server - source" pair in the template. The first
                // occurrence gets index 0, the next 1, and so on. For example, two template
                // mappings "Width - W" get indexes 0 and 1, and each picks its own match in every
                // data object.
                Dictionary<string, int> keys = new Dictionary<string, int>();
                // The template is the data object with the most mappings; among ties,
                // OrderByDescending keeps the earliest. First throws InvalidOperationException if
                // DataObjects is empty.
                foreach (var p in viewModel.DataObjects.OrderByDescending(d => d.ParameterMappings.Count)
                             .Select(d => d.ParameterMappings)
                             .First().ToList())
                {
                    // Null names become empty, so server "Width" with a null source gives the key
                    // "Width - ".
                    string commonMappingName = (p.ServerParameter ?? string.Empty) + ' ' + '-' + ' ' + (p.SourceParameter ?? string.Empty);
                    int index = 0;
                    if (keys.ContainsKey(commonMappingName))
                    {
                        index = keys[commonMappingName];
                        index++;
                        keys[commonMappingName] = index;
                    }
                    else
                    {
                        keys.Add(commonMappingName, index);
                    }
                    IEnumerable<ParameterMappingWrapper> commonMapping = GetCommonParameterMappings(index, p.ServerParameter, p.SourceParameter, p.IsRequired);
                    // Null means some data object has fewer matches than this occurrence index, so
                    // no row is shown for it.
                    if (commonMapping != null)
                    {
                        var parameterGrouped = new ParameterMappingWrapperGroupEdit(commonMapping, ViewModel.DataObjects, ViewModel, analyticsService);
                        groupedParameters.Add(parameterGrouped);
                    }
                }
            }
            return groupedParameters;
        }
        
        /// <summary>
        /// Adds a mapping with the same generated name to every library. Its source is
        /// "&lt;Skip&gt;", it is not required and it has the default type. The returned name is the
        /// value GetNewItem casts back to string.
        /// </summary>
        protected override object AddItem()
        {
            string newParameterName = GenerateNewParameterName();
            foreach (var dataObject in viewModel.DataObjects)
            {
                var parameterMapping = new ParameterMapping
                {
                    Source = DataSource.CurrentLibrary,
                    IsRequired = false,
                    ServerParameter = newParameterName,
                    SourceParameter = "<Skip>",
                    Type = Utils.GetDefaultParameterTypeInfo().Name
                };

                dataObject.Library.ParameterMappingList.Add(parameterMapping);
                // Only libraries that implement INotificationSettingsChanged are told about the
                // new mapping.
                if (dataObject.Library is INotificationSettingsChanged library)
                {
                    library.ParameterMappingAdded(parameterMapping.ServerParameter, parameterMapping.SourceParameter, parameterMapping.Type);
                }
            }

            return newParameterName;
        }

        protected override IParameterMapping GetNewItem(object itemParam)
        {
            // Looks the row up by server name with Utils.IsSameText. The result is null when no
            // merged row carries that name.
            int index = Items.FindIndex(p => Utils.IsSameText(p.ServerParameter, (string)itemParam));
            if (index < 0)
            {
                return null;
            }
            return Items[index];
        }

        protected override bool CanAddItem(object param)
        {
            // Adding is refused while any library is of kind eMelnotroLibraryConnected.
            if (!base.CanAddItem(param) || viewModel.DataObjects == null) return false;
            return !viewModel.DataObjects.Any(i => i.Library.Kind == TLibraryKind.eMelnotroLibraryConnected);
        }

        protected override bool CanDeleteItem(object param)
        {
            if (!base.CanDeleteItem(param)) return false;
            // The parameter is read as the grid's selected items. Anything else gives null and
            // blocks deletion, as does an empty selection or one that contains a required mapping.
            var items = (param as List<SelectedGridItem>)?.Select(i => i.Item as IParameterMapping).Where(i => i != null)
                .ToList();
            if (items == null || !items.Any() || items.Exists(i => i.IsRequired))
            {
                return false;
            }
            return true;
        }

        protected override void OnCurrentItemChanged()
        {
            OnPropertyChanged(nameof(CanEditName));
            OnPropertyChanged(nameof(CanEditSourceParameter));
            OnPropertyChanged(nameof(CanEditType));
            OnPropertyChanged(nameof(AvailableSourceParameterListSource));
        }

        /// <summary>
        /// Returns one wrapper per data object, in DataObjects order, each being the index-th
        /// mapping that matches server name, source name and required flag. It returns null as soon
        /// as one data object has index or fewer matches.
        /// </summary>
        private IEnumerable<ParameterMappingWrapper> GetCommonParameterMappings(int index, string serverParameter, string sourceParameter, bool isRequired)
        {
            var result = new List<ParameterMappingWrapper>();
            foreach (var dataObject in viewModel.DataObjects)
            {
                var parameterMappings = dataObject.ParameterMappings.Where(p =>
                    Utils.IsSameText(p.ServerParameter, serverParameter) &&
                    Utils.IsSameText(p.SourceParameter, sourceParameter) && p.IsRequired == isRequired).ToList();
                if (parameterMappings.Count <= index) return null;
                result.Add(parameterMappings[index] as ParameterMappingWrapper);
            }
            return result;
        }

        /// <summary>
        /// Builds the list in this order: "&lt;Auto&gt;" (only for a Default-source ID row), then
        /// "&lt;Skip&gt;" (only for a non-required row), then library parameters.
        /// </summary>
        private List<SourceParameterInfo> GetAvailableSourceParameterList()
        {
            var list = new List<SourceParameterInfo>();
            if (CurrentItem == null) return list;

            if (CurrentItem.Source == DataSource.Default && Utils.IsSameText(CurrentItem.ServerParameter, "ID"))
            {
                list.Add(new SourceParameterInfo("<Auto>", false));
            }

            if (!CurrentItem.IsRequired)
            {
                list.Add(new SourceParameterInfo("<Skip>", false));
            }

            // Candidates come from the first library's parameter names; the check below keeps only
            // those usable in every library.
            foreach (string parameterName in viewModel.DataObjects.First().Library.ParameterNameList)
            {
                bool checkGroupParameter = Utils.IsComponentTypeParameter(parameterName);
                if (IsCanBeMappedForAllLibraries(parameterName, checkGroupParameter))
                {
                    list.Add(new SourceParameterInfo(parameterName, IsMappedParameter(parameterName)));
                }
            }
            return list;
        }

        /// <summary>
        /// Returns false if any library lacks the name. It also returns false when the name is a
        /// component-type parameter and equals that library's group parameter name.
        /// </summary>
        private bool IsCanBeMappedForAllLibraries(string parameterName, bool checkGroupParameter)
        {
            foreach (var dataObject in viewModel.DataObjects)
            {
                if (!dataObject.Library.ParameterNameList.Exists(p => Utils.IsSameText(p, parameterName)) ||
                    checkGroupParameter && Utils.IsSameText(dataObject.Library.GroupParameterName, parameterName))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The flag is true only if every library already maps this source name. For a library
        /// whose template action is eSort, only mappings with Template as their source count.
        /// </summary>
        private bool IsMappedParameter(string parameterName)
        {
            foreach (var dataObject in viewModel.DataObjects)
            {
                if (dataObject.Library.ComponentTemplate.Action == ComponentTemplateAction.eSort)
                {
                    if (dataObject.Library.ParameterMappingList.Exists(p =>
                            p.Source == DataSource.Template && Utils.IsSameText(p.SourceParameter, parameterName)))
                    {
                        continue;
                    }
                    return false;
                }

                if (!dataObject.Library.ParameterMappingList.Exists(p => Utils.IsSameText(p.SourceParameter, parameterName)))
                {
                    return false;
                }
            }
            return true;
        }

        private DefaultBoolean GetCanEditName()
        {
            // Required mappings and an empty selection lock the name.
            if (CurrentItem == null || CurrentItem.IsRequired) return DefaultBoolean.False;
            return DefaultBoolean.True;
        }

        private DefaultBoolean GetCanEditSourceParameter()
        {
            // Because && binds tighter than ||, editing is blocked when there is no row, or when
            // the row is ID and any library is of the connected kind.
            if (CurrentItem == null ||
                Utils.IsSameText(CurrentItem.ServerParameter, "ID") &&
                viewModel.DataObjects.Any(i => i.Library.Kind == TLibraryKind.eMelnotroLibraryConnected))
                return DefaultBoolean.False;
            return DefaultBoolean.True;
        }

        private DefaultBoolean GetCanEditType()
        {
            // Type editing also needs the ParameterTypes feature to be allowed.
            if (CurrentItem == null || CurrentItem.IsRequired || !viewModel.GetFeatureAllowance().ParameterTypes)
                return DefaultBoolean.False;
            return DefaultBoolean.True;
        }

        /// <summary>
        /// Tries "Parameter 1", "Parameter 2" and so on until no data object has that name. If 1
        /// and 2 exist anywhere, it returns "Parameter 3".
        /// </summary>
        private string GenerateNewParameterName()
        {
            int newParameterIndex = 1;
            while (true)
            {
                string newParameterName = $"Parameter {newParameterIndex}";
                bool isCorrectName = viewModel.DataObjects.All(i => !i.ParameterMappings.Exists(newParameterName));
                if (isCorrectName)
                {
                    return newParameterName;
                }
                newParameterIndex++;
            }
        }

        private void ValidateServerParameter(GridCellValidationParameters validationParameter)
        {
            // Without a current row there is nothing to validate, so the value passes.
            if (!HasItems || CurrentItem == null) return;

            var parameterName = validationParameter.Value as string;
            if (string.IsNullOrEmpty(parameterName))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = "Parameter name is required";
                return;
            }
            // Any name equal to "ID" is rejected, per Utils.IsSameText.
            if (Utils.IsSameText(parameterName, "ID"))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = "Only one parameter with name ID can be created";
                return;
            }

            // A mapping whose source is "<Skip>" is not checked for pair uniqueness.
            if (Utils.IsSameText(CurrentItem.SourceParameter, "<Skip>")) return;

            // The pair is checked first against the merged rows, then against every mapping of
            // every data object. Each check has its own message.
            if (HasParameterMappingBySelectedLibraries(parameterName, CurrentItem.SourceParameter, Items))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = "Pair 'Parameter' - 'Library Source Parameter' must be unique";
            }
            else if (HasParameterMappingBySelectedLibraries(parameterName, CurrentItem.SourceParameter, viewModel.DataObjects.SelectMany(d => d.ParameterMappings).ToList()))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = "Pair 'Parameter' - 'Library Source Parameter' must be unique within the selected libraries";
            }
        }

        private void ValidateSourceParameter(GridCellValidationParameters validationParameter)
        {
            if (!HasItems || CurrentItem == null) return;

            // Values that are not SourceParameterInfo, and "<Skip>", pass without checks.
            if (validationParameter.Value is not SourceParameterInfo sourceParameterInfo ||
                Utils.IsSameText(sourceParameterInfo.Name, "<Skip>"))
            {
                return;
            }

            if (HasParameterMappingBySelectedLibraries(CurrentItem.ServerParameter, sourceParameterInfo.Name, Items))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = "Pair 'Parameter' - 'Library Source Parameter' must be unique";
            }
            else if (HasParameterMappingBySelectedLibraries(CurrentItem.ServerParameter, sourceParameterInfo.Name, viewModel.DataObjects.SelectMany(d => d.ParameterMappings).ToList()))
            {
                validationParameter.IsValid = false;
                validationParameter.ErrorContent = "Pair 'Parameter' - 'Library Source Parameter' must be unique within the selected libraries";
            }
        }

        /// <summary>
        /// Compares the presence of the pair in the given list with its presence among the grid's
        /// selected items. For example, a pair found in the list and also selected gives false. A
        /// pair found only in the list, or only among the selected items, gives true.
        /// </summary>
        private bool HasParameterMappingBySelectedLibraries(string serverParameter, string sourceParameter, IEnumerable<IParameterMapping> parameterMappings)
        {
            bool hasOther = parameterMappings.Any(i =>
                Utils.IsSameText(i.ServerParameter, serverParameter) && Utils.IsSameText(i.SourceParameter, sourceParameter));
            bool hasSelected = Items.SelectedItems.Any(i =>
                Utils.IsSameText(i.ServerParameter, serverParameter) &&
                Utils.IsSameText(i.SourceParameter, sourceParameter));

            // Equivalent to hasOther != hasSelected: a conflict is reported only when the two
            // results differ.
            if (hasOther && !hasSelected || !hasOther && hasSelected) return true;
            return false;
        }
    }
}
