using System.Linq;
using RT_Workspace;

namespace Melnotro.Sch.Base
{
    public static class WorkspaceConsts
    {
        /// <summary>
        /// Every defined TConnectionCode value, gathered once when the type initializes.
        /// </summary>
        public static readonly TConnectionCode[] ConnectionCodeSet = 
            System.Enum.GetValues(typeof(TConnectionCode)).Cast<TConnectionCode>().ToArray();
    }
}
