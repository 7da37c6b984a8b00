using System;
using System.IO;
using System.Linq;
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Dto;

namespace Melnotro.ProjectDialogs.UI.ViewModels.OpenDialog.MainPane.ManagedEntities
{
    /// <summary>
    /// Reads a working copy folder from the file system; a folder that can't be read gives its
    /// error message instead.
    /// </summary>
    public class WorkingCopyChecker : IWorkingCopyChecker
    {
        public WorkingCopyCheckResult Check(string dir)
        {
            var info = new WorkingCopyCheckResult { Dir = dir };
            try
            {
                info.IsDirNotEmpty = !string.IsNullOrEmpty(dir) && Directory.Exists(dir)
                    && Directory.EnumerateFileSystemEntries(dir).Any();
            }
            catch (Exception e)
            {
                info.Error = e.Message;
            }
            return info;
        }

        public DateTime GetNewestFileDateTime(string dir)
        {
            return Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
                .Select(File.GetLastWriteTime)
                .DefaultIfEmpty(DateTime.MinValue)
                .Max();
        }
    }
}
