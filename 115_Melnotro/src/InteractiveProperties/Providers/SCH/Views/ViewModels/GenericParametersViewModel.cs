/*
 * Supplies generic-component parameter values to the schematic properties view.
 * GenericParametersViewModel reads the Component Type parameter of its
 * SchGenericComponentViewModel and caches that type's parameter filters from
 * GenericComponentParametersProvider. It then answers which parameters are editable and which
 * values each can take. ParameterValuesCollection finds keys with ParameterId.EqualsEx, so a name
 * with a trailing bracketed unit, or Value against Capacitance/Resistance, still matches. Reading
 * ParameterValuesModels may trigger a load, and a load rewrites the view model's Comment.
 */
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.GenericComponents.Contracts;
using Melnotro.GenericComponents.Contracts.Filters;

using Rt_Schematic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{

    public class GenericParametersViewModel : NotifyPropertyChangedBase
    {
        #region Private members
        private bool componentSearchServerLoadRequested;
        private readonly SchGenericComponentViewModel viewModel;
        private readonly GenericComponentParametersProvider parametersProvider;
        /// <summary>
        /// Cache key into parameterValuesModels. It is never null, and it is empty when no
        /// Component Type parameter exists.
        /// </summary>
        private string currentComponentType;

        /// <summary>
        /// While this is true, reading ParameterValuesModels does not start another load.
        /// </summary>
        private bool isLoading;
        private readonly Dictionary<string, ParameterValuesCollection> parameterValuesModels = new Dictionary<string, ParameterValuesCollection>();
        #endregion


        public bool IsLoading
        {
            get => isLoading;
            private set => Set(ref isLoading, value, nameof(IsLoading));
        }
        #region Public members

        public bool IsAvailable
        {
            // True only when every data object has the same Component Type. An empty DataObjects
            // gives a count of 0 and so false, and objects without the parameter count as an empty
            // type.
            get =>
                viewModel.DataObjects != null &&
                viewModel.DataObjects.Select(GetComponentTypeOfComponent).Distinct().Count() == 1;
        }

        public bool NotAvailable => !IsAvailable;

        public ParameterValuesCollection ParameterValuesModels
        {
            get
            {
                if (!IsLoading)
                {
                    // Loads when nothing is cached for the current type or the cached collection
                    // is empty. A type for which the provider yields no values is therefore
                    // retried on every read.
                    if (!parameterValuesModels.ContainsKey(currentComponentType) || parameterValuesModels[currentComponentType].Count == 0)
                    {
                        LoadGenericParametersData();
                    }
                }

                if (parameterValuesModels.ContainsKey(currentComponentType))
                {
                    return parameterValuesModels[currentComponentType];
                }

                // A fresh empty collection is returned when nothing could be loaded, and it is not
                // cached.
                return new ParameterValuesCollection();
            }
        }
        #endregion

        /// <summary>
        /// IsSupportedGenericParameter hides these when IsAvailable is true. They are matched
        /// case-sensitively.
        /// </summary>
        private static readonly List<string> NotSupportedGenericParameterNames = new List<string>()
        {
            "Component Type",
            "Description",
        };

        public GenericParametersViewModel(SchGenericComponentViewModel viewModel)
        {
            this.viewModel = viewModel;
            parametersProvider = GenericComponentParametersProvider.Instance;
            currentComponentType = GetCurrentComponentType();
        }

        public void ReloadGenericData()
        {
            // Make sure the server is loading at least once
            if (!componentSearchServerLoadRequested)
            {
                EDP.Utils.GetComponentSearch();
                componentSearchServerLoadRequested = true;
            }
            currentComponentType = GetCurrentComponentType();

            // Drops the cached values for every type, not just the current one, before reloading.
            parameterValuesModels.Clear();
            LoadGenericParametersData();
        }

        public bool IsSupportedGenericParameter(ISchParameter parameter)
        {
            if (IsAvailable && NotSupportedGenericParameterNames.Contains(parameter.Name))
            {
                return false;
            }

            return true;
        }

        public ObservableCollectionEx<string> GetGenericValuesForParameter(ISchParameter parameter)
        {
            var filters = new List<IGenericTypedFilter>();
            // Every stored key that EqualsEx-matches is used, so asking for Value on a capacitor
            // also collects filters stored under Capacitance.
            foreach (var key in ParameterValuesModels.GetAllMatchingKeys(ParameterId.Get(parameter.Name, currentComponentType)))
                filters.Add(ParameterValuesModels[key]);

            // Merges the values of all matching filters and sorts them with the shared
            // typed-filter comparer. Each becomes its typed value when present, else its display
            // text, and duplicates are dropped keeping the first in sorted order.
            var items = filters.SelectMany(r => r.Values).OrderBy(v => v, GenericComponentsServiceEntry.GenericTypedFiltersComparer).Select(v => v.HasTypedValue ? v.TypedValue : v.DisplayText).Distinct().ToList();

            if (!items.Any())
            {
                return null;
            }

            return new ObservableCollectionEx<string>(items);
        }

        public bool ValuesExistForParameter(ISchParameter parameter)
        {
            return ParameterValuesModels.ContainsKey(ParameterId.Get(parameter.Name, currentComponentType)); ;
        }

        private void LoadGenericParametersData()
        {
            if (viewModel.Parameters == null)
            {
                return;
            }

            IsLoading = true;

            try
            {
                // The cache entry is created only when the provider yields at least one value.
                foreach (var parameterValue in parametersProvider[currentComponentType])
                {
                    if (!parameterValuesModels.ContainsKey(currentComponentType))
                    {
                        parameterValuesModels[currentComponentType] = new ParameterValuesCollection();
                    }

                    var key = ParameterId.Get(parameterValue.Name, currentComponentType); ;
                    // Each ParameterId here is a new instance and the class defines no equality
                    // override, so every value gets its own entry even when names repeat.
                    parameterValuesModels[currentComponentType].Add(key, parameterValue);
                }
                // Runs even when nothing was loaded, and it does nothing unless IsAvailable is
                // true.
                UpdateComment();
            }
            finally
            {
                // Reset in finally so an exception from the provider does not leave loading on and
                // block later loads.
                IsLoading = false;
            }
        }

        public string GetCurrentComponentType()
        {
            // Takes the first parameter named Component Type, compared ignoring case. A null
            // Parameters list or no match gives an empty string.
            return viewModel.Parameters?
                .Where(p => string.Equals(p.Name, "Component Type", StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Value)
                .FirstOrDefault()
                ?? string.Empty;
        }

        private string GetComponentTypeOfComponent(SchGenericComponentDataObject component)
        {
            var value = string.Empty;
            var componentTypeAttribute = component?.Parameters?.FirstOrDefault(p => string.Equals(p.Name, "Component Type", StringComparison.OrdinalIgnoreCase));
            if (componentTypeAttribute != null)
            {
                value = componentTypeAttribute.Value;
            }

            return value;
        }

        private void UpdateComment()
        {
            if (!IsAvailable)
                return;


            // Non-empty parameter names must be unique, compared case-sensitively, or ToDictionary
            // throws. Unnamed parameters are skipped.
            var commentValue = ParametersBuilder.GetCommentValueForGenericComponent(
                viewModel.DesignItemId,
                viewModel.Parameters.Where(p => !string.IsNullOrEmpty(p.Name)).ToDictionary(p => p.Name, p => p.Value));

            viewModel.SetPropertyValue("Comment", commentValue);
        }

    }

    [DebuggerDisplay("Name: {Name} - ParameterType: {ParameterType}")]
    public class ParameterId
    {
        public string Name { get; }
        static readonly List<string> CapacitorsTypeNames = new List<string>()
        {
            "Capacitor",
            "Capacitors",
        };
        static readonly List<string> ResistorsTypeNames = new List<string>()
        {
            "Resistor",
            "Resistors"
        };

        public string ParameterType { get; }

        public ParameterId(string name, string parameterType)
        {
            Name = name;
            ParameterType = parameterType;
        }

        public static ParameterId Get(string name, string parameterType)
        {
            return new ParameterId(name, parameterType);
        }

        /// <summary>
        /// Types must match exactly and case-sensitively. Names then match if they are equal, if
        /// they are equal ignoring case after TrimName, or if both are in the capacitor or resistor
        /// alias set. Example: type Capacitor with "Capacitance (F)" and "value" trims to
        /// "Capacitance" and "value"; these differ, but both are in {Value, Capacitance}, so the
        /// result is true.
        /// </summary>
        public bool EqualsEx(ParameterId otherId)
        {
            if (otherId == null)
                return false;

            if (!string.Equals(ParameterType, otherId.ParameterType))
                return false;

            if (string.Equals(Name, otherId.Name))
                return true;

            var name1 = TrimName(Name);
            var name2 = TrimName(otherId.Name);
            if (string.Equals(name1, name2, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            var set = new List<string>();
            if (CapacitorsTypeNames.Contains(ParameterType, StringComparer.InvariantCultureIgnoreCase))
            {
                set.AddRange(new string[] { "Value", "Capacitance" });
            }
            else if (ResistorsTypeNames.Contains(ParameterType, StringComparer.InvariantCultureIgnoreCase))
            {
                set.AddRange(new string[] { "Value", "Resistance" });
            }

            return set.Contains(name1, StringComparer.InvariantCultureIgnoreCase) &&
                   set.Contains(name2, StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Drops a bracketed suffix only when the first '(' comes before the first ')' and that ')'
        /// is the last character. "Tolerance (%)" becomes "Tolerance", while "Voltage (V) max"
        /// stays unchanged.
        /// </summary>
        string TrimName(string name)
        {
            var leftIndex = name.IndexOf('(');
            var rightIndex = name.IndexOf(')');

            if (leftIndex > -1 && rightIndex > -1 && rightIndex > leftIndex)
            {
                if (rightIndex == name.Length - 1)
                {
                    return name.Remove(leftIndex).Trim();
                }
            }

            return name;
        }
    }

    /// <summary>
    /// Add and the indexer use reference equality on keys, while ContainsKey and GetAllMatchingKeys
    /// scan every key with EqualsEx. The indexer therefore needs a key obtained from
    /// GetAllMatchingKeys.
    /// </summary>
    public class ParameterValuesCollection
    {
        readonly Dictionary<ParameterId, IGenericTypedFilter> parameterValuesViewModels = new Dictionary<ParameterId, IGenericTypedFilter>();

        public int Count => parameterValuesViewModels.Count;

        public void Add(ParameterId parameterId, IGenericTypedFilter genericParameterValuesViewModel)
        {
            parameterValuesViewModels[parameterId] = genericParameterValuesViewModel;
        }

        public bool ContainsKey(ParameterId key)
        {
            return parameterValuesViewModels.Keys.Any(k => k.EqualsEx(key));
        }

        public IEnumerable<ParameterId> GetAllMatchingKeys(ParameterId key)
        {
            return parameterValuesViewModels.Keys.Where(k => k.EqualsEx(key));
        }

        public IGenericTypedFilter this[ParameterId key] => parameterValuesViewModels[key];
    }
}
