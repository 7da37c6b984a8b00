// Stand-in for the host's interop record Rt_EDMS.IULB_FolderFilter: what a folder search asks for.
namespace Rt_EDMS
{
    public class IULB_FolderFilter
    {
        public bool GetHRIDs { get; set; }
        public bool GetIsActives { get; set; }
        public bool GetIsEditable { get; set; }
        public string HRIDEquals { get; set; }
        public bool OrderByName { get; set; }
        public string ParentFolderGUID { get; set; }
    }
}
