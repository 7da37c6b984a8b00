// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.DDM.IDDMObject.
namespace Melnotro.Sch.Interfaces.Compilation.DDM
{
    public interface IDDMObject
    {
        RT_SchDataModel.ISchDataObject GetSourceObject();
    }
}
