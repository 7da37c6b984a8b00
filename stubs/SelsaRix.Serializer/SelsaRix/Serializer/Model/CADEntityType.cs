// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.CADEntityType.
namespace SelsaRix.Serializer.Model
{
    public enum CADEntityType
    {
        Unknown,
        Part,
        Assembly,
        Package
    }
}
