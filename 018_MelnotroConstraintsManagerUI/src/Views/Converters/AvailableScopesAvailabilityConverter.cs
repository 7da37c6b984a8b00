/*
 * Looks up the scope list for the ScopeType given as the converter parameter in a dictionary keyed
 * by scope type, and falls back to a shared empty list when the value, the parameter or the key is
 * missing. Layer scopes lose three named entries and are sorted by Identity with an alphanumeric
 * comparator. Every other type returns the stored collection itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Melnotro.Controls.Wpf;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.Infrastructure.Comparators;

namespace Melnotro.ConstraintsManager.UI.Views.Converters
{
    public class AvailableScopesAvailabilityConverter : IValueConverter
    {
        /// <summary>
        /// A single static list is returned for every miss, so all such bindings receive the same
        /// instance.
        /// </summary>
        private static readonly List<IScopeData> EmptyData = new List<IScopeData>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IReadOnlyDictionary<ScopeType, ObservableCollectionEx<IScopeData>> dict)
                if (parameter is ScopeType scopeType)
                    if (dict.ContainsKey(scopeType))
                        if (scopeType == ScopeType.Layers)
                            return dict[scopeType].Where(p => p.Name != "OnTopLayer" && p.Name != "OnMid" && p.Name != "OnBottomLayer")
                                                  .OrderBy(x => x.Identity, new AlphanumericComparator(true));
                        else
                            return dict[scopeType];
                    else
                        return EmptyData;
            return EmptyData;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the source untouched on any write-back.
            return Binding.DoNothing;
        }
    }
}
