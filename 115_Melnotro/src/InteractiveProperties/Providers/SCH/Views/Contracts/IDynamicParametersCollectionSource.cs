/*
 * Contract for a view model that gives dynamic parameters as one read-only collection and also
 * gives the sources that supply them.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;

namespace InteractiveProperties.Providers.SCH.Views.Contracts
{
    public interface IDynamicParametersCollectionSource : IViewModel
    {
        IReadOnlyCollection<IDynamicParameter> GetDynamicParameters();
        /// <summary>
        /// The result may be lazily evaluated, so callers should not assume that enumerating it
        /// again is cheap.
        /// </summary>
        IEnumerable<IDynamicParametersSource> GetDynamicParametersSources();      
    }
}
