// Stand-in for the host BOM engine's Melnotro.BOM.BomManagerOptions: holds what is set.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM
{
    public class BomManagerOptions : IBomManagerOptions
    {
        public List<Tuple<string, int>> VisibleOrder { get; } = new List<Tuple<string, int>>();

        IEnumerable<Tuple<string, int>> IBomManagerOptions.VisibleOrder => VisibleOrder;

        public int ProductionQuantity { get; set; } = 1;

        public string Currency { get; set; } = "USD";

        public bool MultiVariant { get; set; }

        public string VariantName { get; set; } = string.Empty;

        public bool IncludeDocumentParameters { get; set; }
    }
}
