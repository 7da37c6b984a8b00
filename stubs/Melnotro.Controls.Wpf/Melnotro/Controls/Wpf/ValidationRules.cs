// Stand-in for the host's Melnotro.Controls.Wpf.ValidationRules: the rules of a view model's properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Controls.Wpf
{
    public class ValidationRules
    {
        private readonly List<Tuple<string, string, Func<NotifyPropertyChangedBase, string, bool>>> rules =
            new List<Tuple<string, string, Func<NotifyPropertyChangedBase, string, bool>>>();

        public void Add(string propertyName, string errorMessage, Func<NotifyPropertyChangedBase, string, bool> validator)
        {
            rules.Add(Tuple.Create(propertyName, errorMessage, validator));
        }

        public IEnumerable<Tuple<string, Func<NotifyPropertyChangedBase, string, bool>>> For(string propertyName)
        {
            return rules.Where(rule => rule.Item1 == propertyName).Select(rule => Tuple.Create(rule.Item2, rule.Item3));
        }
    }
}
