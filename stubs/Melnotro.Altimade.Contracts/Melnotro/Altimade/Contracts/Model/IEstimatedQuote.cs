// Stand-in for the Altimade contracts' Melnotro.Altimade.Contracts.Model.IEstimatedQuote: the estimated costs of making a project's boards.
using System.Collections.Generic;

namespace Melnotro.Altimade.Contracts.Model
{
    public interface IEstimatedQuote
    {
        IEnumerable<IQuoteCostItem> CostItems { get; }
    }
}
