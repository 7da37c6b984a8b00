// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.ProjectsProxy.ArrayOfString: a list of strings sent to the projects service.
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.ProjectsProxy
{
    public class ArrayOfString : List<string>
    {
    }
}
