// Stand-in for the host's Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects.IReferenceObject: one object a text can refer to.
namespace Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects
{
    public interface IReferenceObject
    {
        /// <summary>The project's design object this reference stands for; null where the project has none.</summary>
        RT_Workspace.IDMObject DmObject(RT_Workspace.IProject project);
    }
}
