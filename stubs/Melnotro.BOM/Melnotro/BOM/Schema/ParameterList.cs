// Stand-in for the host BOM engine's Melnotro.BOM.Schema.ParameterList: holds the values set.
using System;
using System.Collections.Generic;

namespace Melnotro.BOM.Schema
{
    public class ParameterList : Dictionary<string, string>, IParameterList
    {
        public ParameterList() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public bool TryGet(string name, out string value) => TryGetValue(name, out value);
    }
}
