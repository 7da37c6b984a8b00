/*
 * Contract through which constraint views read the constraint net property collections, add or
 * update a constraint rule, and check a proposed constraint class name.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;

public interface IConstraintParametersSource : IViewModel
{
    IEnumerable<ConstraintParameterWrapperCollection> ConstraintNetProperties { get; }
    ConstraintRuleWrapper AddOrUpdateConstraintRule(ConstraintRuleWrapper constraintParameterWrapper);
    bool IsConstraintClassNameValid(string newName);
    }
