// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.LogicalDocument: the logical design and its physical connections.
using System.Collections.Generic;
using Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper;

namespace Melnotro.Designer.SystemDesign.LogicalObjects.Implementation
{
    public class LogicalDocument
    {
        public List<PhysicalConnectionWrapper> PhysicalConnections { get; } = new List<PhysicalConnectionWrapper>();
    }
}
