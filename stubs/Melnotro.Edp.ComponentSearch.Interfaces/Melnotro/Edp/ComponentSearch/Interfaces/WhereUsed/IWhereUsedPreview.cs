// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed.IWhereUsedPreview.
namespace Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed
{
    public interface IWhereUsedPreview
    {
        string Url { get; }

        bool Success { get; }

        string ErrorMessage { get; }

        byte[] Data { get; }
    }
}
