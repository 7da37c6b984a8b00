/*
 * Contract for net parameter views: the net parameter, rule and class collections, the high-speed,
 * power-net and physical-colour values, adding parameters and rules, editing and removing
 * wrappers, and read-only and lock flags; SchWireViewModel implements it over its wire data
 * objects.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

public interface INetParametersSource : IViewModel
{
    /// <summary>
    /// Qualified as Contract.INetParametersSource to name the type in the Contract namespace rather
    /// than this interface of the same name.
    /// </summary>
    IEnumerable<Contract.INetParametersSource> GetNetParametersSources();

    SchParameterWrapperCollection NetParameters { get; }
    SchParameterWrapperCollection NetRules { get; }
    SchParameterWrapperCollection NetClasses { get; }

    SmartNumericValue<double> HighSpeedValue { get; }
    SmartNumericValue<double> PowerNetValue { get; }
    bool HighSpeed { get; }
    bool PowerNet { get; }
    uint PhysicalColor { get; }

    SchParameterWrapper AddParameter(string name, string value);

    SchParameterWrapper AddRule();

    bool EditRule(SchParameterWrapper parameter);

    void RemoveWrapper(SchParameterWrapper wrapper);

    bool IsReadOnly { get; }
    bool IsPhysicalColorReadOnly { get; }
    bool IsLocketByImportToConstraintManager { get; }
} 
