using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Verification
{
    /// <summary>
    /// The verification step: the electrical and component warnings of the last verification.
    /// </summary>
    public class VerificationModel
    {
        public List<ElectricalCheckWarning> ElectricalWarnings { get; } = new List<ElectricalCheckWarning>();
        public List<ComponentCheckWarning> ComponentWarnings { get; } = new List<ComponentCheckWarning>();
    }
}
