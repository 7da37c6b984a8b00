// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.CADProperty.
namespace SelsaRix.Serializer.Model
{
    /// <summary>
    /// One property of a CAD entity: its id, shown name, value and type.
    /// </summary>
    public class CADProperty
    {
        public CADProperty(string id, string name, object value, CADPropertyType type = CADPropertyType.Text)
        {
            Id = id;
            Name = name;
            Value = value;
            Type = type;
        }

        public string Id { get; }

        public string Name { get; }

        public object Value { get; set; }

        public CADPropertyType Type { get; }
    }
}
