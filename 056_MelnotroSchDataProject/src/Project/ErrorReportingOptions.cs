using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Interfaces;
using RT_Workspace;

namespace Melnotro.Sch.Data.Project.Project
{
    /// <summary>
    /// The report level of each kind of error; a kind the project does not set is not reported.
    /// </summary>
    public class ErrorReportingOptions : IErrorReportingOptions
    {
        private readonly Dictionary<TErrorKind, TErrorLevel> errorLevels = new Dictionary<TErrorKind, TErrorLevel>();

        public ErrorReportingOptions()
        {
        }

        /// <summary>
        /// A copy whose levels change apart from the source's; no source gives no levels.
        /// </summary>
        public ErrorReportingOptions(ErrorReportingOptions other)
        {
            if (other != null)
                errorLevels = new Dictionary<TErrorKind, TErrorLevel>(other.errorLevels);
        }

        public void SetErrorLevel(TErrorKind errorKind, TErrorLevel errorLevel)
        {
            errorLevels[errorKind] = errorLevel;
        }

        public TErrorLevel GetErrorLevelByErrorKind(TErrorKind errorKind)
        {
            return errorLevels.TryGetValue(errorKind, out var errorLevel) ? errorLevel : TErrorLevel.eErrorLevel_NoReport;
        }
    }
}
