// Stand-in for the host BOM engine's Melnotro.ActiveBOM.Options.ColumnsAliasesOption: holds the aliases set.
using System;
using System.Collections.Generic;

namespace Melnotro.ActiveBOM.Options
{
    public class ColumnsAliasesOption : List<Tuple<string, string>>, IColumnsAliasesOption
    {
        public void Add(string parameterName, string alias) => Add(Tuple.Create(parameterName, alias));
    }
}
