// Stand-in for the host's Melnotro.ConstraintsManager.Implementation.Scopes.ExpressionScopeData: a scope written as a query expression.
using Melnotro.ConstraintsManager.Abstractions.DataModel;

namespace Melnotro.ConstraintsManager.Implementation.Scopes
{
    public class ExpressionScopeData : BaseScopeData, IScopeData
    {
        public ExpressionScopeData(string name, string expression, bool isCustom, bool isDefault, bool isSystem)
        {
            Name = name;
            Expression = expression;
            IsCustom = isCustom;
            IsDefault = isDefault;
            IsSystem = isSystem;
        }

        public string Name { get; set; }

        public string Identity => Name;

        public ScopeType Type => ScopeType.None;

        public string Expression { get; set; }

        public bool IsCustom { get; }

        public bool IsDefault { get; }

        public bool IsSystem { get; }

        /// <summary>A named expression is referred to by its name, not by its text.</summary>
        public bool IsNamedExpression { get; set; }

        /// <summary>The expression refers to the object of the other scope, so it can only be a rule's second scope.</summary>
        public bool IsContextDependent { get; set; }
    }
}
