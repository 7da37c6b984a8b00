// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.IColumnsAliasesOption: parameter name and its column alias.
using System;
using System.Collections.Generic;

namespace Melnotro.ActiveBOM.Options
{
    public interface IColumnsAliasesOption : IEnumerable<Tuple<string, string>>
    {
    }
}
