// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1.CalloutSourceData: the saved form of a drawing item.
namespace Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1
{
    public class CalloutSourceData
    {
        public int? ItemId { get; set; }
    }
}
