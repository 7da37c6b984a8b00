using Melnotro.Dxp.Interfaces.Server;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Interfaces.LanguageServerProtocol;
using Melnotro.Edp.Interfaces.LanguageServerProtocol.ComponentLibraryProtocol;
using Melnotro.Edp.Interfaces.ComponentService;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Core.Design.Resolvers;
using Melnotro.Sch.Core.Exceptions;
using Melnotro.Sch.Core.InterfaceProviders.Interfaces;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Interfaces.Server;
using Melnotro.Sch.Layer2Base.InterfaceProviders;
using RT_Workspace;
using System.Collections.Generic;
using Rt_CoreManagement;

namespace Melnotro.Sch.Core.InterfaceProviders
{
    /// <summary>
    /// Source of the component libraries that are available locally.
    /// </summary>
    public interface IComponentServiceProvider
    {
        IEnumerable<IComponentLibrary> GetLocalLibraries();
    }
}
