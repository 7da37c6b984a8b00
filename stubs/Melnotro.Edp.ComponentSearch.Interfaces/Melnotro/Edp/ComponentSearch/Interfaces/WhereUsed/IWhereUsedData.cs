// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed.IWhereUsedData.
using System;
using System.Threading.Tasks;

namespace Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed
{
    public interface IWhereUsedData
    {
        bool IsItemSoftDeleted { get; }

        string Name { get; }

        DateTime ReleaseDate { get; }

        int TimesUsed { get; }

        WhereUsedContentType ContentType { get; }

        Task<IWhereUsedPreview> GetWhereUsedPreviewAsync();

        void NavigateToRevision();
    }
}
