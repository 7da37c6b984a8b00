/*
 * Input to IProjectsProvider.FindProjectsAsync: filter text, sort field and direction, paging by
 * start index and page size, plus a server-search flag.
 */
namespace Melnotro.ProjectDialogs.Interfaces.Dto
{
    public class FindProjectsArgs
    {
        public string Filter { get; set; }

        public string OrderBy { get; set; }

        public bool OrderByAsc { get; set; }

        public int StartIndex { get; set; }

        public int CountPerPage { get; set; }

        public bool IsServerSearchSupported { get; set; }
    }
}
