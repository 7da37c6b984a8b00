using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Dxp.Edms.InUseManager.Interfaces;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    /// <summary>
    /// Keeps each project's conflict prevention warnings option, a parameter of the project on
    /// the projects service. Warnings are on unless the parameter turns them off; a project not
    /// refreshed yet counts as on.
    /// </summary>
    public sealed class ConflictWarningsService : IConflictWarningsService
    {
        public const string ConflictPreventionWarningsParameterName = "ConflictPreventionWarnings";

        private readonly ProjectsClient projectsClient;
        private readonly ConcurrentDictionary<string, bool> options = new ConcurrentDictionary<string, bool>();
        private readonly Logger log = new Logger();
        private bool disposed;

        public ConflictWarningsService(ProjectsClient projectsClient)
        {
            this.projectsClient = projectsClient;
        }

        public bool IsProjectConflictPreventionWarningsEnabledCache(string projectGuid)
            => projectGuid == null || !options.TryGetValue(projectGuid, out var enabled) || enabled;

        public void RemoveProjectConflictPreventionWarningsOptionCache(string projectGuid)
            => options.TryRemove(projectGuid, out _);

        /// <summary>
        /// Reads the option in the background; the cached value stays until the answer arrives.
        /// </summary>
        public void RefreshProjectConflictPreventionWarningsOption(string projectGuid)
        {
            if (string.IsNullOrEmpty(projectGuid))
            {
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    var project = projectsClient.GetProjects().FirstOrDefault(p => p.GUID == projectGuid);
                    var value = project?.Parameters
                        .FirstOrDefault(p => p.PARAMETERNAME == ConflictPreventionWarningsParameterName)?.PARAMETERVALUE;
                    if (!disposed)
                    {
                        options[projectGuid] = !bool.TryParse(value, out var enabled) || enabled;
                    }
                }
                catch (Exception exc)
                {
                    log.Error(exc, "Cannot read the conflict prevention warnings option of project " + projectGuid);
                }
            });
        }

        public void Dispose()
        {
            disposed = true;
            options.Clear();
        }
    }
}
