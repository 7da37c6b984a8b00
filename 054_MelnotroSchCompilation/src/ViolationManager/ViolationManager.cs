using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.ViolationManager
{
    /// <summary>
    /// The ERC violations of a compiled project: kept in report order (by document, then the
    /// most severe first), shown in the host's Messages panel and counted per sheet.
    /// </summary>
    public class ViolationManager : IViolationManager
    {
        private readonly object sync = new object();
        private readonly ProjectAdapter project;
        private List<ISchViolation> violations = new List<ISchViolation>();
        private string activeDocumentPath;

        public ViolationManager(ProjectAdapter project)
        {
            this.project = project;
        }

        public void ClearViolations()
        {
            lock (sync)
            {
                violations = new List<ISchViolation>();
            }
        }

        public void AddViolation(ISchViolation violation)
        {
            lock (sync)
            {
                violations.Add(violation);
            }
        }

        /// <summary>By document path (alphanumerically, ignoring case), then error level, most severe first, then description.</summary>
        public void Sort()
        {
            lock (sync)
            {
                violations = violations
                    .OrderBy(violation => violation.DocumentPath() ?? string.Empty, AlphaNumericComparatorFast.Instance)
                    .ThenByDescending(violation => GetErrorLevel(violation))
                    .ThenBy(violation => violation.Description(), StringComparer.Ordinal)
                    .ToList();
            }
        }

        public IReadOnlyList<ISchViolation> GetViolations()
        {
            lock (sync)
            {
                return violations;
            }
        }

        /// <summary>The violation at the index as the DDM sees it.</summary>
        public IViolation GetViolation(int index)
        {
            var violation = GetViolations()[index];
            var document = project.GetDocumentByPath(violation.DocumentPath()) as DocumentAdapter;
            return new ViolationAdapter(Layer3Id.Create(), document, this, violation.ErrorKind, GetErrorLevel(violation), violation.Description());
        }

        /// <summary>Remembers the sheet in front, whose violations <see cref="PopulateSchematicObjectsErrorFields"/> counts.</summary>
        public void DocumentChanged(string documentPath)
        {
            activeDocumentPath = documentPath;
        }

        public TErrorLevel GetErrorLevelByErrorKind(TErrorKind errorKind)
        {
            return project.ProjectOptions.ErrorReporting.GetErrorLevelByErrorKind(errorKind);
        }

        public TErrorLevel GetErrorLevelByConnectionCode(TConnectionCode code1, TConnectionCode code2)
        {
            return project.ProjectOptions.ERCConnectionMatrix.ErrorLevel(code1, code2);
        }

        public void ClearMessagesManager(IMessagesManager messagesManager)
        {
            foreach (TErrorLevel level in Enum.GetValues(typeof(TErrorLevel)))
            {
                messagesManager.ClearMessagesOfClass(GetMessageClass(level));
            }
        }

        /// <summary>
        /// Adds a message for each reported violation (not suppressed, level above "no report");
        /// gives the number of messages added.
        /// </summary>
        public int PopulateMessagesManager(IMessagesManager messagesManager, bool showMessagePanel)
        {
            var count = 0;
            messagesManager.BeginUpdate();
            try
            {
                foreach (var violation in GetViolations())
                {
                    var level = GetErrorLevel(violation);
                    if (violation.IsSuppressed || level == TErrorLevel.eErrorLevel_NoReport)
                    {
                        continue;
                    }

                    messagesManager.AddMessage(GetMessageClass(level), violation.Description(), PathHelper.GetFileName(project.ProjectData.ProjectFilePath),
                        PathHelper.GetFileName(violation.DocumentPath() ?? string.Empty), string.Empty, string.Empty, (int)level, false, string.Empty, string.Empty);
                    count++;
                }
            }
            finally
            {
                messagesManager.EndUpdate();
            }

            return count;
        }

        /// <summary>The number of reported violations on the given sheet, or on the sheet last brought to front when none is given.</summary>
        public int PopulateSchematicObjectsErrorFields(SCHInterfaces.ISchDocument document)
        {
            var documentName = document?.GetState_DocumentName() ?? activeDocumentPath;
            if (string.IsNullOrEmpty(documentName))
            {
                return 0;
            }

            var fileName = PathHelper.GetFileName(documentName);
            return GetViolations().Count(violation => !violation.IsSuppressed &&
                string.Equals(PathHelper.GetFileName(violation.DocumentPath() ?? string.Empty), fileName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Kinds that the connection matrix rates keep the level the checker gave them from their two connection codes; the others take their own.</summary>
        private TErrorLevel GetErrorLevel(ISchViolation violation)
        {
            return Consts.cErrorKindSetUseConnectionMatrix.Contains(violation.ErrorKind)
                ? violation.ErrorLevel
                : GetErrorLevelByErrorKind(violation.ErrorKind);
        }

        private static string GetMessageClass(TErrorLevel level)
        {
            switch (level)
            {
                case TErrorLevel.eErrorLevel_Fatal:
                    return "[Fatal Error]";
                case TErrorLevel.eErrorLevel_Error:
                    return "[Error]";
                case TErrorLevel.eErrorLevel_Warning:
                    return "[Warning]";
                default:
                    return "[Info]";
            }
        }
    }
}
