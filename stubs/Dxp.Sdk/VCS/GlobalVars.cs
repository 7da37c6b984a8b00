// Stand-in for the host SDK's VCS.GlobalVars: the host's version control manager, null until the host sets one.

namespace VCS
{
    public static class GlobalVars
    {
        public static RT_VcsInterfaces.IVcsManager VcsManager { get; set; }
    }
}
