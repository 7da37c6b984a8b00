/*
 * Looks up the error level reported for a connection between a row code and a column code.
 */
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.Sch.Data.Project.Interfaces
{
    public interface IERCConnectionMatrix
    {
        TErrorLevel ErrorLevel(TConnectionCode row, TConnectionCode col);
    }
}
