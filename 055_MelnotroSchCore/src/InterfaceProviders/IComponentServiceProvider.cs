/*
 * Declares a single query that returns the local component libraries as a sequence.
 */
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Interfaces.ComponentService;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Data.Project;
using RT_Workspace;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.InterfaceProviders
{
    public interface IComponentServiceProvider
    {
        IEnumerable<IComponentLibrary> GetLocalLibraries();
    }
}
