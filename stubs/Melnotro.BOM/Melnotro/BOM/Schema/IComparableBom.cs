// Stand-in for the host BOM engine's Melnotro.BOM.Schema.IComparableBom: what BomComparer compares.
using System.Collections.Generic;

namespace Melnotro.BOM.Schema
{
    public interface IComparableBom
    {
        string CurrentVariant { get; }

        IEnumerable<string> Variants { get; }

        IEnumerable<IBomComponent> Components { get; }
    }
}
