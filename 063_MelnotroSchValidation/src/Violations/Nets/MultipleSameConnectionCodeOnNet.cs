/*
 * Reports a net that holds several objects with the same connection code, passing that code to the
 * base class as both codes. Objects are paired with their descriptors and sorted alphanumerically
 * once. Description, DocumentPath and AffectedObjects all follow that sorted order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class MultipleSameConnectionCodeOnNet : BaseViolation
    {
        private readonly List<Tuple<string, CoreObject>> coreObjects;

        private readonly string netName;

        public MultipleSameConnectionCodeOnNet(List<CoreObject> coreObjects, string netName,
            TConnectionCode connectionCode) : base(TErrorKind.MULTIPLE_CONNECTIONS_ON_NET, connectionCode,
            connectionCode)
        {
            this.coreObjects = new List<Tuple<string, CoreObject>>();
            coreObjects.ForEach(obj => this.coreObjects.Add(Tuple.Create(obj.GetObjectDescriptor(), obj)));
            // This sort also decides which file DocumentPath returns: the one holding the
            // alphanumerically first object. An empty list makes First() throw.
            this.coreObjects.Sort((obj1, obj2) => AlphaNumericComparatorFast.Instance.Compare(obj1.Item1, obj2.Item1));
            this.netName = netName;
        }

        public override string Description()
        {
            string connectionCode1Name = Consts.cConnectionCodeStrings[Code1];
            string objectsDescription = GetMultipleValuesString(coreObjects.Select(obj => obj.Item1), ",");
            // Makes the code name plural by appending "s", for example "Port" becomes "Ports".
            return "Net " + netName + " contains multiple " + connectionCode1Name + "s (" + objectsDescription + ").";
        }

        public override string DocumentPath()
        {
            return coreObjects.First().Item2.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects => coreObjects.Select(obj => obj.Item2);
    }
}
