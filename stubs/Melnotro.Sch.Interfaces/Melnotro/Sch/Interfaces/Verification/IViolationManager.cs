// Stand-in for the host's Melnotro.Sch.Interfaces.Verification.IViolationManager.
using System.Collections.Generic;

namespace Melnotro.Sch.Interfaces.Verification
{
    public interface IViolationManager
    {
        void ClearViolations();
        void AddViolation(ISchViolation violation);
        void Sort();
        IReadOnlyList<ISchViolation> GetViolations();
        void DocumentChanged(string documentPath);
        RT_Workspace.TErrorLevel GetErrorLevelByErrorKind(RT_Workspace.TErrorKind errorKind);
        RT_Workspace.TErrorLevel GetErrorLevelByConnectionCode(RT_Workspace.TConnectionCode code1, RT_Workspace.TConnectionCode code2);
        void ClearMessagesManager(RT_Workspace.IMessagesManager messagesManager);
        int PopulateMessagesManager(RT_Workspace.IMessagesManager messagesManager, bool showMessagePanel);
        int PopulateSchematicObjectsErrorFields(SCHInterfaces.ISchDocument document);
    }
}
