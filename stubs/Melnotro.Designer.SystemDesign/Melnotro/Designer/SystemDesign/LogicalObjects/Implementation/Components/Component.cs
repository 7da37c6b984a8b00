// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components.Component: a part.
using System.Collections.Generic;

namespace Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components
{
    public class Component : BaseLogicalObject
    {
        public List<Pin> Pins { get; } = new List<Pin>();
    }
}
