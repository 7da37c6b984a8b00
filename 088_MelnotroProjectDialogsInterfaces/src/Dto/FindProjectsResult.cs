/*
 * Output of IProjectsProvider.FindProjectsAsync: a list of Project items plus a separate
 * TotalCount.
 */
using System.Collections.Generic;

namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class FindProjectsResult
    {
        public List<Project> Projects { get; set; }

        public int TotalCount { get; set; }


    }
}
