using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Har.LayoutDrawing.ECO
{
    /// <summary>
    /// The layout drawing takes no objects from the design: the handler has no document, so an
    /// added object reports failure, as the wiring diagram's handler does for objects it does not
    /// handle, and removals and changes report success without doing anything.
    /// </summary>
    public partial class HarnessLayoutDrawingECO
    {
        public void DM_Begin()
        {
        }

        public void DM_End()
        {
        }

        public bool DM_AddObject(TECO_Mode mode, IDMObject referenceObject)
        {
            return false;
        }

        public bool DM_RemoveObject(TECO_Mode mode, IDMObject objectToRemove)
        {
            return true;
        }

        public bool DM_AddMemberToObject(TECO_Mode mode, IDMObject referenceMember,
            IDMObject referenceParent, IDMObject targetParent)
        {
            return true;
        }

        public bool DM_RemoveMemberFromObject(TECO_Mode mode, IDMObject memberObject, IDMObject parentObject)
        {
            return true;
        }

        public bool DM_ChangeObject(TECO_Mode mode, TModificationKind kind, IDMObject objectToChange, IDMObject referenceObject,
            IUpdateParameterOptions updateParameterOptions)
        {
            return true;
        }
    }
}
