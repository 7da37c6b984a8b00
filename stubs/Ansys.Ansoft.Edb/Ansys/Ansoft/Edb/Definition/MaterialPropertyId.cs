// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Definition.MaterialPropertyId: the properties of a material.
namespace Ansys.Ansoft.Edb.Definition
{
    public enum MaterialPropertyId
    {
        kPermittivity,
        kDielectricLossTangent,
        kBulkConductivity
    }
}
