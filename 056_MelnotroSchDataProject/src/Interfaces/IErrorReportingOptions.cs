/*
 * Maps each error kind to the error level it is reported at.
 */
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.Sch.Data.Project.Interfaces
{
    public interface IErrorReportingOptions
    {
        TErrorLevel GetErrorLevelByErrorKind(TErrorKind errorKind);
    }
}
