// Stand-in for the host's interop enum RT_PCB.T3DModelType.
namespace RT_PCB
{
    public enum T3DModelType
    {
        e3DModelType_Generic,
        e3DModelTypeExtruded,
        e3DModelTypeCylinder,
        e3DModelTypeSphere,
        // The same kinds under the names other callers use.
        e3DModelTypeGeneric = e3DModelType_Generic,
        eGenericModel = e3DModelType_Generic,
        eGeneric_3DModel = e3DModelType_Generic,
        eExtruded = e3DModelTypeExtruded,
        eCylinder = e3DModelTypeCylinder,
        eSphere = e3DModelTypeSphere
    }
}
