using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Design.Resolvers;
using System;
using System.Collections.Generic;
using Rt_CoreManagement;
using Rt_Project;

namespace Melnotro.Sch.Core.InterfaceProviders
{
    /// <summary>
    /// Init is expected before GetModelTypes; the result is a list of type and subtype pairs.
    /// </summary>
    public interface IModelTypesProvider
    {
        void Init();
        IEnumerable<(string Type, string SubType)> GetModelTypes();
    }
}
