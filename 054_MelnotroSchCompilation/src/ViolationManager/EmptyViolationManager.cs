/*
 * Implements IViolationManager with bodies that do no work: every call that would change state
 * returns at once, and every query returns the empty list, zero or the no-report level, so nothing
 * is kept between calls.
 */
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Verification;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.ViolationManager
{
    /// <summary>
    /// The violation manager of free documents, which are not checked: it keeps no violations,
    /// reports nothing and rates every error as not reported.
    /// </summary>
    public class EmptyViolationManager : IViolationManager
    {
        /// <summary>
        /// One shared empty array, so every GetViolations call returns the same list and allocates
        /// nothing.
        /// </summary>
        private static readonly IReadOnlyList<ISchViolation> NoViolations = new ISchViolation[0];

        public void ClearViolations()
        {
        }

        /// <summary>
        /// The violation is dropped, so a later GetViolations still returns the empty list.
        /// </summary>
        public void AddViolation(ISchViolation violation)
        {
        }

        public void Sort()
        {
        }

        public IReadOnlyList<ISchViolation> GetViolations() => NoViolations;

        public void DocumentChanged(string documentPath)
        {
        }

        public TErrorLevel GetErrorLevelByErrorKind(TErrorKind errorKind) => TErrorLevel.eErrorLevel_NoReport;

        public TErrorLevel GetErrorLevelByConnectionCode(TConnectionCode code1, TConnectionCode code2) => TErrorLevel.eErrorLevel_NoReport;

        public void ClearMessagesManager(IMessagesManager messagesManager)
        {
        }

        /// <summary>
        /// Returns 0 without calling the messages manager at all, so no update is begun or ended on
        /// it.
        /// </summary>
        public int PopulateMessagesManager(IMessagesManager messagesManager, bool showMessagePanel) => 0;

        public int PopulateSchematicObjectsErrorFields(SCHInterfaces.ISchDocument document) => 0;
    }
}
