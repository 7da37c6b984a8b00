/*
 * Save argument for one component's variant names; copies of the struct share one Variants list.
 */
using System.Collections.Generic;

namespace Melnotro.VariantManager.Contracts.Arguments
{
    public struct SaveVariantArg
    {
        public string ComponentName { get; set; }
        public string Designator { get; set; }
        public List<string> Variants { get; set; }
    }
}
