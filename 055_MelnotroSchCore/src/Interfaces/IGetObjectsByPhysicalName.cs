/*
 * Declares finding the parts and the connection links that share a given physical name, each
 * returned as a sequence.
 */
using Melnotro.Sch.Core.Design;
using System.Collections.Generic;

namespace Melnotro.Sch.Core.Interfaces
{
    public interface IGetObjectsByPhysicalName
    {
        IEnumerable<Part> GetPartsByPhysicalName(string physicalName);
        IEnumerable<ConnectionLink> GetConnectionLinksByPhysicalName(string physicalName);
    }
}
