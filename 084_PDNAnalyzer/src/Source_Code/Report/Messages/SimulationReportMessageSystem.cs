/*
 * Holds one plain-text report message with a severity class, maps that class to a caption and
 * returns the stored text as the body.
 */
using PDNA.Services;

using PDNAnalyzer.Source_Code.Report.Messages;

namespace PDNAnalyzer.Source_Code.Report.Messages
{
    public class SimulationReportMessageSystem : SimulationReportMessageBase
    {
        public MessageClass MessageClass { get; private set; }
        public string Msg { get; private set; }

        public SimulationReportMessageSystem(MessageClass messageClass, string msg)
            : base()
        {
            this.MessageClass = messageClass;
            this.Msg = msg;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // Explicit disposal blanks the text; base.Dispose runs in the finally block,
                    // so it is reached even if this block throws.
                    Msg = "";
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public override string GetMsgCaption()
        {
            switch (MessageClass)
            {
                case MessageClass.Error: return "Error";
                case MessageClass.FatalError: return "Fatal Error";
                case MessageClass.Warning: return "Warning";
                case MessageClass.Hint: return "Hint";
                // Information, and any MessageClass value not listed above, both fall through to
                // the "Info" caption.
                case MessageClass.Information:
                default: return "Info";
            }
        }

        public override string GetMsgBody()
        {
            return Msg;
        }
    }
}
