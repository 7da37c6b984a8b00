/*
 * Backs the net-rules list. GetItems reads NetRules straight from the view model, while
 * GetMergedItems builds one group per rule that every net-parameter source shares, matched on both
 * name and value. A single rule is edited through SourceViewModel; a group is edited through its
 * first rule's parent data object, and the result is copied onto the rest. Adding and group edits
 * run between ViewModel BeginUpdate and EndUpdate inside ExecuteTrasactChanges, and
 * IsLocketByImportToConstraintManager blocks both adding and editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels.Collections
{
    public class SchNetRulesCollectionViewModel : SchNetParametersCollectionViewModel
    {
        readonly IAnalyticsService analyticsService;

        public SchNetRulesCollectionViewModel(Melnotro.Designer.InteractiveProperties.Providers.SCH.Views.INetParametersSource viewModel, INavigationSchService navigationSchService, IAnalyticsService analyticsService)
            : base(viewModel, navigationSchService, analyticsService)
        {
            this.analyticsService = analyticsService;
        }

        protected override SchParameterWrapperCollection GetItems()
        {
            // The property is read by name through GetPropertyValue and cast, so it must hold a
            // SchParameterWrapperCollection.
            return (SchParameterWrapperCollection)ViewModel.GetPropertyValue(nameof(INetParametersSource.NetRules));
        }

        protected override SchParameterWrapperCollection GetMergedItems()
        {
            // The clear and all the adds happen inside this block, which is disposed before the
            // collection is returned on every path.
            using (GroupWireParameters.DeclareSuppressChangeEventsBlock())
            {
                GroupWireParameters.Clear();

                if (ViewModel.DataObjects == null)
                    return GroupWireParameters;

                IEnumerable<INetParametersSource> sources = SourceViewModel.GetNetParametersSources();
                // The rule list of the source with the most rules drives the loop, e.g. sources
                // with 3 and 5 rules use the 5-rule list; ToList takes a snapshot of it.
                var sortedDataList = sources?.OrderByDescending(d => d.NetRules.Count).Select(d => d.NetRules).First().ToList();
                if (sortedDataList == null)
                    return GroupWireParameters;

                foreach (var param in sortedDataList)
                {
                    // Null means some source has no rule with this name and value, so no group is
                    // made; e.g. "Width=10" present on two nets but not on a third is left out.
                    var rules = GetRulesByNameAndValue(param.Name, param.Value); 
                    if(rules != null)
                    {
                        var group = new SchParameterWrapperGroupEdit(rules, ViewModel.DataObjects, ViewModel, analyticsService);
                        GroupWireParameters.Add(group);
                    }
                }
            }

            return GroupWireParameters;
        }
        /// <summary>
        /// Collects from every source all rules whose name and value both match case-insensitively.
        /// Returns null if the sources are null or any one source has no match, so a non-null
        /// result covers each source; entries that are not SchParameterWrapper are dropped by
        /// OfType.
        /// </summary>
        private IEnumerable<SchParameterWrapper> GetRulesByNameAndValue(string parameterName, string parameterValue)
        {
            var Rules = new List<SchParameterWrapper>();
            
            if (SourceViewModel.GetNetParametersSources() == null)
                return null;
            
            foreach(var netSource in SourceViewModel.GetNetParametersSources())
            {
                var paras = netSource.NetRules.Where(p => string.Equals(p.Name, parameterName, StringComparison.OrdinalIgnoreCase) &&string.Equals(p.Value, parameterValue, StringComparison.OrdinalIgnoreCase)).ToList();
                if(!paras.Any())
                    return null;
                Rules.AddRange(paras.OfType<SchParameterWrapper>());
            }

            return Rules;
        }
        
        protected override bool CanAddItem(object param)
        {
            if (IsLocketByImportToConstraintManager)
                return false;

            return base.CanAddItem(param);
        }

        protected override bool CanEditItem(object param)
        {
            if (IsLocketByImportToConstraintManager) 
                return false;

            if (param is SchParameterWrapper parameterWrapper)
                return true;

            // Multi-selection arrives as a List<SelectedGridItem>. Only a single selected row is
            // editable, and only if it is not a read-only SchRuleWrapper; any other argument type,
            // or zero or several rows, returns false.
            var selectedItems = param as List<SelectedGridItem>;
            if (selectedItems == null)
                return false;
            if (selectedItems.Count == 1)
            {
                return !selectedItems.Any(w =>
                {
                    var rule = w.Item as SchRuleWrapper;
                    return rule != null && rule.IsReadOnly;
                });
            }

            return false;
        }

        protected override void EditItem(object param)
        {
            // The target is either the argument itself or the item of the first selected grid row;
            // a read-only SchParameterWrapper stops the edit.
            var wrapper = param as IWrapperGroupEdit ?? (param as IEnumerable<SelectedGridItem>)?.FirstOrDefault()?.Item as IWrapperGroupEdit;
            if (!(wrapper is IWrapperGroupEdit wrapperGroupEdit) || (wrapper as SchParameterWrapper)?.IsReadOnly == true)
                return;

            // Single parameter
            if (wrapperGroupEdit is SchParameterWrapper sourceParameter)
            {
                if (SourceViewModel.EditRule(sourceParameter))
                    NotifyPropertiesChanged();
                return;
            }
            // Parameter group
            var groupWrapper = wrapperGroupEdit as SchParameterWrapperGroupEdit;
            if (groupWrapper == null)
                return;

            // EndUpdate sits in finally so it runs even when the early return below or an
            // exception leaves the block.
            ViewModel?.BeginUpdate();
            try
            {
                var firstWrapper = groupWrapper.Wrappers.FirstOrDefault() as SchParameterWrapper;
                if (firstWrapper == null)
                    return;

                ExecuteTrasactChanges(() =>
                {
                    var dataObject = firstWrapper.GetParentObject() as SchParametrizedGroupDataObject;
                    if (dataObject == null)
                        return;

                    // Edit first wrapper
                    if (dataObject.EditParameter(firstWrapper))
                    {
                        // Update other wrappers
                        foreach (var wrapper in groupWrapper.Wrappers.OfType<SchParameterWrapper>())
                        {
                            // Wrappers are compared by reference to skip the one already edited;
                            // this loop only runs when EditParameter on the first wrapper returns
                            // true, and wrappers whose parent is not a
                            // SchParametrizedGroupDataObject stay unchanged.
                            if (wrapper == firstWrapper)
                                continue;

                            dataObject = wrapper.GetParentObject() as SchParametrizedGroupDataObject;
                            dataObject?.UpdateParameter(firstWrapper, wrapper);
                        }
                    }
                });
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
        }

        protected override object AddItem()
        {
            ViewModel?.BeginUpdate();
            try
            {
                ExecuteTrasactChanges(() =>
                {
                    try
                    {
                        // IsChanging is reset in finally, so a failing AddRule does not leave it
                        // set; a null result keeps the current item.
                        IsChanging = true;
                        var item = SourceViewModel.AddRule();
                        if (item != null)
                            CurrentItem = item;
                    }
                    finally
                    {
                        IsChanging = false;
                    }
                });
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
            return "Rule";
        }

    }
}
