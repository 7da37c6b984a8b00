/*
 * Shows and edits the rules of one or several selected schematic objects in a grid. GetMergedItems
 * builds one group row for each rule that every selected object has, matching on name and value
 * without regard to case, and leaves out rules that any object lacks. Adding, editing and deleting
 * run between ViewModel.BeginUpdate and EndUpdate(true), and adding and group editing also run
 * inside ExecuteTrasactChanges. A change is made on one object first and is copied to the others
 * only when that object's EditParameter call returns true.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using InteractiveProperties.Providers.SCH.Views.Properties;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    public class SchRulesCollectionViewModel : SchParametersCollectionViewModel
    {
        /// <summary>
        /// This collection is reused for every merge: GetMergedItems clears and refills it, so
        /// callers always receive the same instance.
        /// </summary>
        private readonly SchParameterWrapperCollection groupRules;
        private readonly IAnalyticsService analyticsService;

        public SchRulesCollectionViewModel(SchParametrizedGroupViewModel viewModel,
            INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService) :
            base(viewModel, navigationSchService, settingsService, analyticsService)
        {
            this.analyticsService = analyticsService;
            groupRules = new SchParameterWrapperCollection(ViewModel.DataObjects) { IsGroupUpdate = true };
        }

        public override bool IsItemEditable => false;
        /// <summary>
        /// Reads the Rules property by name through GetPropertyValue; the cast throws
        /// InvalidCastException if that value is not a SchParameterWrapperCollection.
        /// </summary>
        protected override SchParameterWrapperCollection GetItems() => (SchParameterWrapperCollection)ParametrizedGroupViewModel.GetPropertyValue(nameof(SchParametrizedGroupViewModel.Rules));

        protected override SchParameterWrapperCollection GetMergedItems()
        {
            // Change events are suppressed while the collection is cleared and refilled, so
            // listeners are not notified for each Clear and Add.
            using (groupRules.DeclareSuppressChangeEventsBlock())
            {
                groupRules.Clear();
                // Candidates come only from the object with the fewest rules, because a rule
                // shared by all objects must appear in that smallest list.
                var uniqueParameters = GetUniqueCollection();

                foreach (var parameter in uniqueParameters)
                {
                    IEnumerable<SchParameterWrapper>? matchingRules = GetRulesByNameAndValue(parameter.Name, parameter.Value);

                    // A null result means some selected object lacks this name and value, so no
                    // group row is made for it.
                    if (matchingRules != null)
                    {
                        var groupRule = new SchParameterWrapperGroupEdit(matchingRules, ViewModel.DataObjects, analyticsService);
                        groupRules.Add(groupRule);
                    }
                }

                return groupRules;
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when there are no data objects. The dictionary
        /// key is the exact (Name, Value) pair, compared with case-sensitive string equality, and
        /// the first item seen for each key is kept.
        /// </summary>
        private IList<ISchParameter> GetUniqueCollection()
        {
            var firstList = ParametrizedGroupViewModel.DataObjects
                .OrderBy(d => d.Rules.Count)
                .Select(d => d.Rules)
                .First();

            var dictionary = new Dictionary<Tuple<string, string>, ISchParameter>();
            foreach (var item in firstList)
            {
                var key = new Tuple<string, string>(item.Name, item.Value);
                if (!dictionary.ContainsKey(key))
                {
                    dictionary.Add(key, item);
                }
            }

            return dictionary.Values.ToList();
        }

        private IEnumerable<SchParameterWrapper>? GetRulesByNameAndValue(string parameterName, string parameterValue)
        {
            var result = new List<SchParameterWrapper>();

            // Example: with three objects where ("Width", "10") exists only in objects 1 and 2,
            // the loop finds no match in object 3 and returns null, discarding the matches already
            // gathered.
            foreach (ISchParametrizedGroupDataObject dataObject in ParametrizedGroupViewModel.DataObjects)
            {
                var matchingRules = dataObject.Rules
                    .Where(p => string.Equals(p.Name, parameterName, StringComparison.OrdinalIgnoreCase) &&
                                string.Equals(p.Value, parameterValue, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                if (matchingRules.Count == 0)
                {
                    return null;
                }

                // OfType drops matches that are not SchParameterWrapper, but those matches still
                // counted in the emptiness check above.
                result.AddRange(matchingRules.OfType<SchParameterWrapper>());
            }

            return result;
        }

        protected override void EditItem(object param)
        {
            // param is either the wrapper itself or a grid selection, in which case the Item of
            // the first selected entry is used. Any other input leaves wrapper null, so no case
            // matches.
            var wrapper = (param as IWrapperGroupEdit) ?? (param as IEnumerable<SelectedGridItem>)?.FirstOrDefault()?.Item as IWrapperGroupEdit;
            switch (wrapper)
            {
                case SchParameterWrapper w:
                    {
                        if (ParametrizedGroupViewModel?.DataObjects?.FirstOrDefault()?.EditParameter(w) is true)
                        {
                            NotifyPropertiesChanged();
                        }

                        break;
                    }
                case SchParameterWrapperGroupEdit groupWrapper:
                    {
                        ViewModel?.BeginUpdate();
                        try
                        {
                            var firstWrapper = groupWrapper.Wrappers.FirstOrDefault() as SchParameterWrapper;
                            // An empty group returns here, and the finally block still calls
                            // EndUpdate.
                            if (firstWrapper == null) return;

                            ExecuteTrasactChanges(() =>
                            {
                                if (firstWrapper.GetParentObject() is not SchParametrizedGroupDataObject parent) return;
                                // The other objects are updated from firstWrapper only after the
                                // edit on its parent returns true, so a cancelled edit changes
                                // none of them.
                                if (parent.EditParameter(firstWrapper))
                                {
                                    foreach (var groupWrapperWrapper in groupWrapper.Wrappers.OfType<SchParameterWrapper>())
                                    {
                                        // The edited wrapper itself is skipped. Each other wrapper
                                        // is overwritten from it through its own parent; a wrapper
                                        // whose parent is not a SchParametrizedGroupDataObject
                                        // stays as it is.
                                        if (groupWrapperWrapper == firstWrapper) continue;
                                        if ((groupWrapperWrapper.GetParentObject() as SchParametrizedGroupDataObject) is { } groupParent)
                                        {
                                            groupParent.UpdateParameter(firstWrapper, groupWrapperWrapper);
                                        }
                                    }
                                }
                            });
                        }
                        finally
                        {
                            ViewModel?.EndUpdate(true);
                        }
                    }
                    break;
            }
        }

        protected override bool CanEditItem(object param)
        {
            // Editing is refused while this lock flag is set. A grid selection qualifies only if
            // it is a List<SelectedGridItem> holding exactly one item.
            if (IsLocketByImportToConstraintManager) return false;

            if (param is SchParameterWrapper) return true;
            if (param is not List<SelectedGridItem> selected) return false;
            return selected.Count == 1;
        }

        protected override bool CanAddItem(object param)
        {
            return CanAddItemInternal(param);
        }

        protected override bool CanDeleteItem(object param)
        {
            return CanDeleteItemInternal(param);
        }

        protected override object AddItem()
        {
            var newParameterName = Resources.RuleText;

            ViewModel?.BeginUpdate();
            try
            {
                ExecuteTrasactChanges(() =>
                {
                    try
                    {
                        // IsChanging stays true for the whole addition and is reset in the finally
                        // block even if a call throws.
                        IsChanging = true;
                        ISchParametrizedGroupDataObject? first = ParametrizedGroupViewModel?.DataObjects?.FirstOrDefault();

                        var wrapper = first?.AddParameter(newParameterName, string.Empty);

                        if (wrapper != null)
                        {
                            // Opens the editor for the new rule on the first object. If it returns
                            // true, a copy is added to every other non-null object; otherwise the
                            // new rule is removed again.
                            if (first.EditParameter(wrapper))
                            {
                                foreach (ISchParametrizedGroupDataObject dataObject in ParametrizedGroupViewModel.DataObjects)
                                {
                                    if (first == dataObject || dataObject == null) continue;
                                    dataObject.AddParameterCopy(wrapper);
                                }
                            }
                            else
                            {
                                first.RemoveWrapper(wrapper);
                            }

                            CurrentItem = wrapper;
                        }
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

            // Returns the rule name rather than the wrapper; the wrapper is exposed through
            // CurrentItem.
            return newParameterName;
        }

        protected override void DeleteItem(object param)
        {
            // The base deletion is bracketed by BeginUpdate and EndUpdate(true), and EndUpdate
            // still runs if the base call throws.
            ViewModel?.BeginUpdate();

            try
            {
                base.DeleteItem(param);
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
        }
    }
}
