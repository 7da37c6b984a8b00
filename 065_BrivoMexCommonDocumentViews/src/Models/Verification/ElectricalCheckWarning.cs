/*
 * Holds one warning: the schematic document it belongs to, the check that raised it and the
 * Messages that check produced, all set once by the constructor.
 */
using BrivoMex.Common.DocumentViews.Models.Verification.Messenger;

namespace BrivoMex.Common.DocumentViews.Models.Verification
{
    /// <summary>
    /// One electrical-check warning of a schematic document with its messages.
    /// </summary>
    public class ElectricalCheckWarning
    {
        /// <summary>
        /// Arguments are stored as given; none are checked for null.
        /// </summary>
        public ElectricalCheckWarning(SCHInterfaces.ISchDocument document, ElectricalCheckType checkType, Messages messages)
        {
            Document = document;
            CheckType = checkType;
            Messages = messages;
        }

        public SCHInterfaces.ISchDocument Document { get; }
        public ElectricalCheckType CheckType { get; }
        public Messages Messages { get; }
    }
}
