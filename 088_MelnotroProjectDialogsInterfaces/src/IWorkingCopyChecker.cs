using System;
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.Interfaces
{
    /// <summary>
    /// Looks at a managed project's local working copy folder.
    /// </summary>
    public interface IWorkingCopyChecker
    {
        WorkingCopyCheckResult Check(string dir);

        DateTime GetNewestFileDateTime(string dir);
    }
}
