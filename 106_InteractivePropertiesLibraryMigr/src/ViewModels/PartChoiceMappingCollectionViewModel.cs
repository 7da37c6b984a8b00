/*
 * Groups part-choice mappings across every data object of a library configuration view model, so
 * one edit row changes the matching mapping in all libraries. GetMergedItems rebuilds a single
 * reused wrapper collection, keeping only mappings found in every library. AddItem appends a blank
 * mapping to each library, and GetNewItem then finds the last blank row in Items. The manufacturer
 * and part-number pickers list parameter names shared by all libraries, minus names a filter
 * rejects. Each entry also carries a flag telling whether every library already maps that name.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.LM.Views;
using InteractiveProperties.LibraryMigrator.DataModel.Classes;
using InteractiveProperties.LibraryMigrator.DataModel.Wrappers;
using LibraryMigrator.Contracts;

namespace InteractiveProperties.LibraryMigrator.View.ViewModels
{
    public class PartChoiceMappingCollectionViewModel : BaseWrapperGroupEditCollectionViewModel<PartChoiceMappingWrapperCollection, IPartChoiceMapping>
    {
        #region Exposed properties
        /// <summary>
        /// Both lists hide base members of the same name and are rebuilt on every read, with an
        /// empty list when no item is current.
        /// </summary>
        public new List<SourceParameterInfo> AvailableManufacturerParameterListSource => GetAvailableManufacturerParameterListSource();
        public new List<SourceParameterInfo> AvailablePartNumberParameterListSource => GetAvailablePartNumberParameterListSource();
        #endregion

        #region Public methods

        public PartChoiceMappingCollectionViewModel(LibraryConfigurationViewModel viewModel, IAnalyticsService analyticsService)
            : base(viewModel)
        {
            this.viewModel = viewModel;
            this.analyticsService = analyticsService;

            // Created once and refilled by GetMergedItems, so bindings keep the same collection
            // instance.
            this.groupedParameters = new PartChoiceMappingWrapperCollection(viewModel.DataObjects, viewModel);
        }
        protected override PartChoiceMappingWrapperCollection GetItems()
        {
            return this.viewModel.PartChoiceMappings;
        }

        /// <summary>
        /// Matching mappings across libraries works by name pair plus occurrence index. Example:
        /// the fullest library has two mappings (Mfr, PN); the first gets index 0 and the second
        /// index 1. If another library has only one such pair, index 1 is missing there, so only
        /// one group row is created.
        /// </summary>
        protected override PartChoiceMappingWrapperCollection GetMergedItems()
        {
            // Change notifications are held back while the collection is cleared and refilled, so
            // listeners do not react to each intermediate step.
            using (groupedParameters.DeclareSuppressChangeEventsBlock())
            {
                groupedParameters.Clear();

                var usedParamNames = new Dictionary<string, int>();

                // The library with the most mappings drives the loop; DataObjects must not be
                // empty, since First throws on an empty sequence.
                foreach (var item in viewModel.DataObjects
                             .OrderByDescending(d => d.PartChoiceMappings.Count)
                             .Select(d => d.PartChoiceMappings)
                             .First()
                             .ToList())
                {
                    // Null field names count as empty in the key, and the count per key becomes
                    // the index of the duplicate mapping to pick from each library.
                    var key = (item.NameFieldName ?? string.Empty) + " - " + (item.PartNumberFieldName ?? string.Empty);
                    var usedIndex = 0;
                    if (usedParamNames.ContainsKey(key))
                    {
                        usedIndex = usedParamNames[key];
                        usedIndex++;

                        usedParamNames[key] = usedIndex;
                    }
                    else
                    {
                        usedParamNames.Add(key, usedIndex);
                    }

                    // A null result means some library lacks this occurrence, so no group row is
                    // added for it.
                    var mapping = GetPartChoiceMapping(usedIndex, item.NameFieldName, item.PartNumberFieldName);
                    if (mapping != null)
                    {
                        var newmapping = new PartChoiceMappingWrapperGroupEdit(mapping, ViewModel.DataObjects, ViewModel, analyticsService);
                        groupedParameters.Add(newmapping);
                    }
                }
            }
            return groupedParameters;
        }

        /// <summary>
        /// Adds an empty mapping to every library and notifies each library that supports change
        /// notification; GetNewItem is then used to find the new row.
        /// </summary>
        protected override object AddItem()
        {
            foreach (var item in viewModel.DataObjects)
            {
                var mapping = new PartChoiceMapping(false, true, string.Empty, string.Empty);

                item.Library.PartChoiceMappingList.Add(mapping);

                (item.Library as global::LibraryMigrator.Contracts.Interfaces.INotificationSettingsChanged)?
                    .PartChoiceMappingAdded(mapping.NameFieldName, mapping.PartNumberFieldName);
            }

            return null;
        }

        /// <summary>
        /// Scans from the end and returns the last item whose two field names are both empty, or
        /// null if there is none.
        /// </summary>
        protected override IPartChoiceMapping GetNewItem(object itemParam)
        {
            for (var i = Items.Count - 1; i >= 0; i--)
            {
                var item = Items[i];
                if (string.IsNullOrEmpty(item.NameFieldName) && string.IsNullOrEmpty(item.PartNumberFieldName))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// The picker lists are computed on read and depend on CurrentItem, so bindings must be
        /// told to read them again.
        /// </summary>
        protected override void OnCurrentItemChanged()
        {
            OnPropertyChanged(nameof(AvailableManufacturerParameterListSource));
            OnPropertyChanged(nameof(AvailablePartNumberParameterListSource));
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Collects the index-th mapping with these two field names, compared with IsSameText, from
        /// each library in order. It returns null as soon as one library has too few matches, so
        /// the result always has one entry per library.
        /// </summary>
        private IEnumerable<PartChoiceMappingWrapper> GetPartChoiceMapping(int index, string nameParameterName, string partNumberParameterName)
        {
            var list = new List<PartChoiceMappingWrapper>();

            foreach (var item in viewModel.DataObjects)
            {
                var mappingList = item.PartChoiceMappings.Where(
                        p => p.NameFieldName.IsSameText(nameParameterName) && p.PartNumberFieldName.IsSameText(partNumberParameterName))
                    .ToList();

                if (mappingList.Count <= index)
                {
                    return null;
                }
                list.Add(mappingList[index] as PartChoiceMappingWrapper);
            }

            return list;
        }

        /// <summary>
        /// Flags each available name by whether every library already uses it as the manufacturer
        /// (name) field of some mapping.
        /// </summary>
        private List<SourceParameterInfo> GetAvailableManufacturerParameterListSource()
        {
            var list = new List<SourceParameterInfo>();
            if (CurrentItem == null)
            {
                return list;
            }
            var nameList = GetAvailableParameterNameList();
            foreach (var item in nameList)
            {
                list.Add(new SourceParameterInfo(item, IsMappedManufacturerParameter(item)));
            }
            return list;
        }

        /// <summary>
        /// Same as the manufacturer list, but the flag checks the part-number field.
        /// </summary>
        private List<SourceParameterInfo> GetAvailablePartNumberParameterListSource()
        {
            var list = new List<SourceParameterInfo>();
            if (CurrentItem == null)
            {
                return list;
            }
            var nameList = GetAvailableParameterNameList();
            foreach (var item in nameList)
            {
                list.Add(new SourceParameterInfo(item, IsMappedPartNumberParameter(item)));
            }
            return list;
        }

        /// <summary>
        /// Drops empty names and component-link parameters. Names equal to ID or NAME are rejected,
        /// and so is any name that contains one of the masks. Example: "Package Type" is rejected
        /// because it contains PACKAGE, while "Manufacturer" is kept.
        /// </summary>
        private List<string> FilterManufacturerAndPartNumberParamNameList(List<string> list)
        {
            var resultList = new List<string>();
            foreach (var item in list)
            {
                if (!string.IsNullOrEmpty(item) && !item.IsComponentLinkParameter())
                {
                    // Comparisons use the upper-cased copy, but the original spelling is what gets
                    // added to the result.
                    var cleanString = item.ToUpper();
                    var forbidden = false;
                    foreach (var name in forbiddenPartChoiceParameterNameList)
                    {
                        if (string.Equals(cleanString, name))
                        {
                            forbidden = true;
                            break;
                        }
                    }
                    if (!forbidden)
                    {
                        foreach (var nameMask in forbiddenPartChoiceParameterNameMaskList)
                        {
                            if (cleanString.IndexOf(nameMask) != -1)
                            {
                                forbidden = true;
                                break;
                            }
                        }
                    }
                    if (!forbidden)
                    {
                        resultList.Add(item);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// True only when every library's parameter list contains the name.
        /// </summary>
        private bool IsCommonParameter(string parameterName)
        {
            foreach (var item in viewModel.DataObjects)
            {
                if (!item.Library.ParameterNameList.Exists(p => p.IsSameText(parameterName)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Candidates come from the first library and are kept only if all libraries have them, so
        /// the order follows the first library.
        /// </summary>
        private List<string> GetAvailableParameterNameList()
        {
            var paramList = new List<string>();

            foreach (var item in viewModel.DataObjects.First().Library.ParameterNameList)
            {
                if (IsCommonParameter(item))
                {
                    paramList.Add(item);
                }
            }
            return FilterManufacturerAndPartNumberParamNameList(paramList);
        }

        /// <summary>
        /// True only if each library has at least one mapping whose NameFieldName matches the
        /// parameter.
        /// </summary>
        private bool IsMappedManufacturerParameter(string parameterName)
        {
            foreach (var item in viewModel.DataObjects)
            {
                if (!item.Library.PartChoiceMappingList.Exists(p => p.NameFieldName.IsSameText(parameterName)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only if each library has at least one mapping whose PartNumberFieldName matches the
        /// parameter.
        /// </summary>
        private bool IsMappedPartNumberParameter(string parameterName)
        {
            foreach (var item in viewModel.DataObjects)
            {
                if (!item.Library.PartChoiceMappingList.Exists(p => p.PartNumberFieldName.IsSameText(parameterName)))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Fields
        private readonly IAnalyticsService analyticsService;
        
        private readonly LibraryConfigurationViewModel viewModel;
        private readonly PartChoiceMappingWrapperCollection groupedParameters;

        /// <summary>
        /// Upper-case names rejected only on an exact match.
        /// </summary>
        private readonly string[] forbiddenPartChoiceParameterNameList =
        {
            "ID",
            "NAME"
        };

        /// <summary>
        /// Upper-case fragments; a name containing any of them anywhere is rejected.
        /// </summary>
        private readonly string[] forbiddenPartChoiceParameterNameMaskList =
        {
            "COMPONENT TYPE",
            "COMPONENTTYPE",
            "VALUE",
            "TOLERANCE",
            "CASE",
            "PACKAGE",
            "DESIGNATOR",
            "PIN COUNT",
            "TYPE",
            "VOLTAGE",
            "POWER",
            "HEIGHT",
            "WIDTH",
            "WEIGHT",
            "AUTHOR",
            "NOTE",
            "DESIGN ITEM ID"
        };
        #endregion

    }
}
