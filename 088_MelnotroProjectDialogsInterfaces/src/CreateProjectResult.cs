/*
 * Immutable result of a project-creation step: the constructor stores a parameters string, a
 * description, ProjectParameter name/value pairs and ACLObject defaults, and each is exposed
 * through a get-only property.
 */
using Melnotro.Sdk.DxpAppServer.Projects;
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public class CreateProjectResult
    {
        public CreateProjectResult(string parameters, string description, IEnumerable<ProjectParameter> projectParameters,
            IEnumerable<ACLObject> projectDefaultAcls)
        {
            Parameters = parameters;
            Description = description;
            // The two sequences are stored as passed, not copied, so a lazy enumerable is
            // evaluated again each time it is enumerated.
            ProjectParameters = projectParameters;
            ProjectDefaultAcls = projectDefaultAcls;
        }

        public string Parameters { get; }
        public string Description { get; }
        public IEnumerable<ProjectParameter> ProjectParameters { get; }
        public IEnumerable<ACLObject> ProjectDefaultAcls { get; }
    }
}
