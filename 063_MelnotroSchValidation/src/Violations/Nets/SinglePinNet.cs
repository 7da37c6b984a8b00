/*
 * Reports a net that reaches only one pin. The pin info gives the descriptor in the message and
 * the schematic path. The optional connection link is reported alongside the pin as an affected
 * object.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Compilation.AdaptersUtils;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class SinglePinNet : BaseViolation
    {
        private readonly string signalName;
        private readonly PinInfo pinInfo;
        private readonly ConnectionLink connectionLink;

        public SinglePinNet(TErrorKind errorKind, string signalName, PinInfo pinInfo, ConnectionLink connectionLink)
            : base(errorKind, TConnectionCode.Link)
        {
            this.signalName = signalName;
            this.pinInfo = pinInfo;
            this.connectionLink = connectionLink;
        }

        public override string Description()
        {
            // Whether the pin comes from an alternate part is passed to the descriptor along with
            // the pin object itself.
            var pinDesignator = ObjectsDescriptorsUtils.GetPinDescriptor(pinInfo.Value, pinInfo.DoesItComeFromAlternatePart());
            return "Net " + signalName + " has only one pin (" + pinDesignator + ")";
        }

        public override string DocumentPath()
        {
            return pinInfo.Value.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // The link may be null, in which case only the pin is yielded. When the link is
                // present, it comes before the pin.
                if (connectionLink != null)
                    yield return connectionLink;

                yield return pinInfo.Value;
            }
        }
    }
}
