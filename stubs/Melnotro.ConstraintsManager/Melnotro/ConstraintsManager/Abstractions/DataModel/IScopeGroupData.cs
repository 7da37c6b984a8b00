// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.IScopeGroupData: a named group of scopes.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public interface IScopeGroupData
    {
        string Name { get; }

        /// <summary>The from and to scopes of an advanced rule.</summary>
        IScopeData ScopeDataFrom { get; set; }

        IScopeData ScopeDataTo { get; set; }
    }
}
