// Stand-in for the host BOM engine's Melnotro.BOM.IBomManagerOptions: the settings of a BOM document.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM
{
    public interface IBomManagerOptions
    {
        /// <summary>Visible columns in order: parameter name and width in pixels.</summary>
        IEnumerable<Tuple<string, int>> VisibleOrder { get; }

        int ProductionQuantity { get; }

        string Currency { get; }

        bool MultiVariant { get; }

        string VariantName { get; }

        bool IncludeDocumentParameters { get; }
    }
}
