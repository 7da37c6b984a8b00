// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.IScopeData: a named scope.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public interface IScopeData
    {
        string Name { get; }

        /// <summary>The scope's key among the document's scopes.</summary>
        string Identity { get; }

        ScopeType Type { get; }
    }
}
