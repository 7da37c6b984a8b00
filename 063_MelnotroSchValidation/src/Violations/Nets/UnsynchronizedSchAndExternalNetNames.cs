/*
 * Reports a pin whose external net name differs from the schematic net name of its signal. The pin
 * supplies the document path and is the only affected object. The message puts the pin's
 * ExternalNetName parameter beside the signal's full name.
 */
using System.Collections.Generic;
using RT_Workspace;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class UnsynchronizedSchAndExternalNetNames : BaseViolation
    {
        private readonly PinInfo pin;
        private readonly SignalInfo signal;

        public UnsynchronizedSchAndExternalNetNames(TErrorKind errorKind, PinInfo pin, SignalInfo signal)
            : base(errorKind, TConnectionCode.Link)
        {
            this.pin = pin;
            this.signal = signal;
        }

        public override string Description()
        {
            // If the pin has no ExternalNetName parameter, the null-conditional yields null and
            // the parentheses in the message stay empty.
            var externalNetName = pin.Value.SchData.GetParameterByName("ExternalNetName")?.GetText();
            return "External (" + externalNetName + ") and Schematic (" + signal.FullNameInfo.FullName + ") Net Names are Unsynchronized for \"Pin " + pin.GetDesignator("-") + "\"";
        }

        public override string DocumentPath()
        {
            return pin.Value.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get { return new CoreObject[] { pin.Value }; }
        }
    }
}
