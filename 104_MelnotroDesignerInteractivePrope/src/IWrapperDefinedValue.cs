/*
 * Contract for applying a nullable defined flag to a collection of wrapper objects, reporting the
 * outcome as a bool.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    public interface IWrapperDefinedValue
    {
        bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers);
    }
}
