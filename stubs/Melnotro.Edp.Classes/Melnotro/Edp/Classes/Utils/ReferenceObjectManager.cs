// Stand-in for the host's managed reference-object manager: the component parts and nets of a project, over its flattened document's manager.
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects;
using RT_Workspace;

namespace Melnotro.Edp.Classes.Utils
{
    public class ReferenceObjectManager : Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects.IReferenceObjectManager
    {
        private readonly RT_Workspace.IReferenceObjectManager manager;

        public ReferenceObjectManager(RT_Workspace.IReferenceObjectManager manager)
        {
            this.manager = manager;
        }

        public IEnumerable<TWorkspaceObjectId> AvailableObjectTypes =>
            Enumerable.Range(0, manager.GetAvailableObjectTypesCount()).Select(manager.GetAvailableObjectType).ToList();

        public IEnumerable<Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects.IReferenceObject> GetReferenceObject(TWorkspaceObjectId objectType) =>
            Enumerable.Range(0, manager.GetReferenceObjectsCount(objectType)).Select(i => new ReferenceObject(manager.GetReferenceObject(objectType, i))).ToList();

        public string GetJsonByReferenceObject(Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects.IReferenceObject referenceObject) =>
            manager.GetJsonByReferenceObject(((ReferenceObject)referenceObject).HostObject);

        public void JumpToObject(string json) => manager.JumpToObject(json);
    }
}
