using System;
using System.Collections.Generic;

namespace PDNAnalyzer.Data
{
    /// <summary>
    /// What the analyzer remembers for each project while the host runs.
    /// </summary>
    public class PDNServerOptions
    {
        private readonly Dictionary<string, ProjectOptions> projectOptions = new Dictionary<string, ProjectOptions>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The options of the project file, made on first request.
        /// </summary>
        public ProjectOptions GetProjectOption(string projectFullPath)
        {
            if (!projectOptions.TryGetValue(projectFullPath, out ProjectOptions options))
            {
                options = new ProjectOptions();
                projectOptions[projectFullPath] = options;
            }
            return options;
        }
    }

    public class ProjectOptions
    {
        /// <summary>
        /// The folder the last setup was loaded from or saved to.
        /// </summary>
        public string DefaultConfigFolder { get; set; } = "";

        /// <summary>
        /// The setups of the project used last, the newest at the end.
        /// </summary>
        public List<string> RecentConfigList { get; } = new List<string>();
    }
}
