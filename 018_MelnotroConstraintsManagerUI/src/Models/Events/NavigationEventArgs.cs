using System;
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.UI.Models.Events
{
    /// <summary>Selects the rows of the named constraints (Names, or Name when Names is null) in a grid.</summary>
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(string name, string[] names, bool isClass, ScopeGroupType? scopeType, bool sameColumn)
        {
            Name = name;
            Names = names;
            IsClass = isClass;
            ScopeType = scopeType;
            SameColumn = sameColumn;
        }

        public string Name { get; }

        public string[] Names { get; }

        public bool IsClass { get; }

        public ScopeGroupType? ScopeType { get; }

        public bool SameColumn { get; }
    }
}
