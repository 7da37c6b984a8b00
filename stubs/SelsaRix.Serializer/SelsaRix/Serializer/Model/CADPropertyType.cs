// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.CADPropertyType.
namespace SelsaRix.Serializer.Model
{
    public enum CADPropertyType
    {
        Text,
        String,
        Number,
        Boolean
    }
}
