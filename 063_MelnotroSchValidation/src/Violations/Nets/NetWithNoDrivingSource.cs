/*
 * Reports a signal that has no driving source. The constructor builds one ordered list: at most
 * one connection link from the signal's objects, then its pins, then its other non-link objects.
 * It resolves the document path from the first non-link entry. Description drops the leading link
 * and lists the remaining descriptors in alphanumeric order.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class NetWithNoDrivingSource : BaseViolation
    {
        private readonly string signalFullName;
        private readonly string documentPath;
        private readonly List<CoreObject> affectedObjects;

        /// <summary>
        /// The signal's first connection link leads the list, then its pins and its other objects.
        /// </summary>
        public NetWithNoDrivingSource(TErrorKind errorKind, SignalInfo signal, ISchematicsCollection schematics)
            : base(errorKind)
        {
            signalFullName = signal.FullNameInfo.FullName;
            // Objects with null values are dropped first, so the type tests and descriptor calls
            // later on never see null.
            var objects = signal.Objects.Select(obj => obj.Value).Where(obj => obj != null).ToList();
            // Take(1) keeps only the first link even if the signal has several. The last filter
            // leaves every other link out of the list.
            affectedObjects = objects.OfType<ConnectionLink>().Take(1).Cast<CoreObject>()
                .Concat(signal.GetPins(true).Select(pin => (CoreObject)pin.Value))
                .Concat(objects.Where(obj => !(obj is ConnectionLink)))
                .ToList();
            var placedObject = affectedObjects.FirstOrDefault(obj => !(obj is ConnectionLink));
            // The path comes from a placed object's schematic, not from the link. If the list
            // holds only a link, or nothing at all, the path is the empty string.
            documentPath = placedObject?.GetSchematic(schematics).GetFilePath() ?? string.Empty;
        }

        public override string Description()
        {
            IEnumerable<CoreObject> connections;
            // Only a link at index 0 is skipped, which matches the order the constructor builds.
            // For example, [link, pin, port] lists just the pin and the port, sorted.
            if (affectedObjects.Count > 0 && affectedObjects[0] is ConnectionLink)
            {
                connections = affectedObjects.Skip(1);
            }
            else
            {
                connections = affectedObjects;
            }
            var connectionsDescriptions = string.Join(", ", connections.Select(affectedObject => affectedObject.GetObjectDescriptor()).OrderBy(descriptor => descriptor, AlphaNumericComparatorFast.Instance));
            return "Net " + signalFullName + " has no driving source (" + connectionsDescriptions + ")";
        }

        public override string DocumentPath()
        {
            return documentPath;
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                return this.affectedObjects;
            }
        }
    }
}
