/*
 * Adds a read-only, ordered list of parameters to a field object container.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Design
{
    public interface IParameterContainer : IFieldObjectsContainer
    {
        IReadOnlyList<Parameter> Parameters { get; }
    }
}
