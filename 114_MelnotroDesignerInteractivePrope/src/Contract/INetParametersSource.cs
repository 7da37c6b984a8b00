/*
 * Exposes three separate collections of the same wrapper type, one each for net parameters, net
 * rules and net classes, so callers read each group apart.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract
{
    public interface INetParametersSource
    {
        SchParameterWrapperCollection NetParameters { get; }
        SchParameterWrapperCollection NetRules { get; }
        SchParameterWrapperCollection NetClasses { get;}
    }
}
