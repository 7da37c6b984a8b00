// Stand-in for the host's managed reference object: a component part or net of a project, known by its schematic handle.
using System.Linq;
using RT_Workspace;

namespace Melnotro.Edp.Classes.Utils
{
    public class ReferenceObject : Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects.IReferenceObject
    {
        public ReferenceObject(RT_Workspace.IReferenceObject hostObject)
        {
            HostObject = hostObject;
        }

        public RT_Workspace.IReferenceObject HostObject { get; }

        /// <summary>The net of the handle in the project's flattened document, else the component part of it.</summary>
        public IDMObject DmObject(IProject project)
        {
            var handle = HostObject?.SchHandle();
            var document = project?.DM_DocumentFlattened();
            if (string.IsNullOrEmpty(handle) || document == null)
            {
                return null;
            }

            return (IDMObject)document.DM_GetNet(handle) ?? Enumerable.Range(0, document.DM_ComponentCount()).Select(document.DM_Components)
                .SelectMany(component => Enumerable.Range(0, component.DM_SubPartCount()).Select(component.DM_SubParts))
                .FirstOrDefault(part => part.DM_SchHandle() == handle);
        }
    }
}
