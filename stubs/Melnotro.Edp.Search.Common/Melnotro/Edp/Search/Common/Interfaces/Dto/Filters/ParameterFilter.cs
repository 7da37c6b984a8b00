// Stand-in for the program's search filter Dto: a parameter and the values a component may have for it.
using System.Collections.Generic;

namespace Melnotro.Edp.Search.Common.Interfaces.Dto.Filters
{
    public class ParameterFilter
    {
        public ParameterFilter(string parameterName, params string[] values)
        {
            ParameterName = parameterName;
            Values = new List<string>(values);
        }

        public string ParameterName { get; }

        public List<string> Values { get; }

        public bool IsSelected => Values.Count > 0;
    }
}
