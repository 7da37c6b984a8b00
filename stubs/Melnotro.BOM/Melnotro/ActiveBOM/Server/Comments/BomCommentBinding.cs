// Stand-in for the ActiveBOM document server's Melnotro.ActiveBOM.Server.Comments.BomCommentBinding: the BOM row values a thread keeps (as "Bom.<name>" extra properties).
using Rt_Comments.Interfaces;

namespace Melnotro.ActiveBOM.Server.Comments
{
    public static class BomCommentBinding
    {
        public static string GetBomParameter(ICommentThread thread, string parameterName)
        {
            return thread.GetExtraProperty("Bom." + parameterName);
        }
    }
}
