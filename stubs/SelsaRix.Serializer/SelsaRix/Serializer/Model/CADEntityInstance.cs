// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.CADEntityInstance.
namespace SelsaRix.Serializer.Model
{
    /// <summary>
    /// A use of an entity inside an assembly, with how many times it is used.
    /// </summary>
    public class CADEntityInstance
    {
        public CADEntityInstance(ICADEntity entity)
        {
            Entity = entity;
        }

        public ICADEntity Entity { get; }

        public int Quantity { get; set; } = 1;
    }
}
