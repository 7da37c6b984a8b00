// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Cell.Primitive.ComponentType: the kinds of component.
namespace Ansys.Ansoft.Edb.Cell.Primitive
{
    public enum ComponentType
    {
        kOther,
        kResistor,
        kCapacitor,
        kInductor,
        kIC,
        kIO
    }
}
