/*
 * Returns the first parameter whose name matches ordinally ignoring case, so "gain" finds "Gain";
 * returns null when none matches.
 */
using Melnotro.Sch.Core.Design;
using System;

namespace Melnotro.Sch.Core.Extensions
{
    public static class ParameterContainerExtensions
    {
        public static Parameter GetParameter(this IParameterContainer container, string parameterName)
        {
            foreach (var parameter in container.Parameters)
            {
                if (parameter.Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    return parameter;
                }
            }

            return null;
        }
    }
}
