// Stand-in for the host's Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects.IReferenceObjectManager: the objects of a project a text can refer to.
using System.Collections.Generic;
using RT_Workspace;

namespace Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects
{
    public interface IReferenceObjectManager
    {
        IEnumerable<TWorkspaceObjectId> AvailableObjectTypes { get; }

        IEnumerable<IReferenceObject> GetReferenceObject(TWorkspaceObjectId objectType);

        string GetJsonByReferenceObject(IReferenceObject referenceObject);

        void JumpToObject(string json);
    }
}
