using Melnotro.Sch.Core.Design;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.InterfaceProviders
{
    /// <summary>
    /// Init is expected before GetModelTypes; the result is a list of model type name and description pairs.
    /// </summary>
    public interface IModelTypesProvider
    {
        void Init();
        IEnumerable<(string Name, string Description)> GetModelTypes();
    }
}
