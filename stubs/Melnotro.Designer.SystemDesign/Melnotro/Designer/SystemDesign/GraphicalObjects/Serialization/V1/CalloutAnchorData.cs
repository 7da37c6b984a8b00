// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.CalloutAnchorData: the saved form of a drawing item.
using System.Windows;

namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class CalloutAnchorData
    {
        public Point? Point { get; set; }
    }
}
