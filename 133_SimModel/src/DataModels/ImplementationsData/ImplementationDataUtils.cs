using System;
using System.Collections.Generic;
using System.Linq;

namespace SimModel.DataModels.ImplementationsData
{
    public static class ImplementationDataUtils
    {
        /// <summary>
        /// The parameter with the name, ignoring case, or null.
        /// </summary>
        public static ParameterData GetByName(Dictionary<string, ParameterData> parameters, string name)
        {
            return parameters.Values.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
