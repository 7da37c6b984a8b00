/*
 * Returns recent project paths as a list of strings.
 */
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface IRecentProjectsProvider
    {
        List<string> GetProjectPathes();
    }
}
