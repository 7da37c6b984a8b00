using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Verification.Messenger
{
    /// <summary>
    /// The messages of one verification group or one component.
    /// </summary>
    public class Messages : List<Message>
    {
    }
}
