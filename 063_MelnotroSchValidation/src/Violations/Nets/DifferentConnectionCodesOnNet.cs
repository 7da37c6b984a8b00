/*
 * Reports a net that mixes objects of two different connection codes, and pairs each object with
 * its descriptor string. The list constructor sorts the two code groups separately, so every
 * first-code object stays ahead of every second-code object. The port and sheet-entry constructor
 * keeps the port first, then the sheet entry. Description lists the descriptors in that stored
 * order, DocumentPath reads the first object's schematic file, and AffectedObjects yields the
 * objects in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class DifferentConnectionCodesOnNet : BaseViolation
    {
        /// <summary>
        /// Each descriptor is computed once, at construction, and stored next to its object. The
        /// comparer and Description read Item1, while DocumentPath and AffectedObjects read Item2.
        /// </summary>
        private readonly List<Tuple<string, CoreObject>> coreObjects;

        private readonly string netName;

        public DifferentConnectionCodesOnNet(List<CoreObject> coreObjects1, List<CoreObject> coreObjects2, string netName, TConnectionCode connectionCode1, TConnectionCode connectionCode2) : base(TErrorKind.DIFFERENT_CONNECTIONS_ON_NET, connectionCode1, connectionCode2)
        {
            coreObjects = new List<Tuple<string, CoreObject>>();
            coreObjects1.ForEach(obj => coreObjects.Add(Tuple.Create(obj.GetObjectDescriptor(), obj)));
            coreObjects2.ForEach(obj => coreObjects.Add(Tuple.Create(obj.GetObjectDescriptor(), obj)));

            var objComparer = new CoreObjectsComparer();
            // Sorting by index range keeps the two groups apart. With 2 first-code objects and 3
            // second-code objects, indexes 0–1 and 2–4 are each sorted on their own, so the
            // message still lists the first code's objects first.
            coreObjects.Sort(0, coreObjects1.Count, objComparer);
            coreObjects.Sort(coreObjects1.Count, coreObjects2.Count, objComparer);
            this.netName = netName;
        }

        public DifferentConnectionCodesOnNet(Port port, SheetEntry sheetEntry, string netName, TConnectionCode connectionCode1, TConnectionCode connectionCode2) : base(TErrorKind.DIFFERENT_CONNECTIONS_ON_NET, connectionCode1, connectionCode2)
        {
            coreObjects = new List<Tuple<string, CoreObject>>
            {
                Tuple.Create(port.GetObjectDescriptor(), (CoreObject)port),
                Tuple.Create(sheetEntry.GetObjectDescriptor(), (CoreObject)sheetEntry)
            };
            this.netName = netName;
        }

        public override string Description()
        {
            string connectionCode1Name = Consts.cConnectionCodeStrings[Code1];
            string connectionCode2Name = Consts.cConnectionCodeStrings[Code2];
            string objectsDescription = GetMultipleValuesString(coreObjects.Select(obj => obj.Item1),",");
            return netName + " contains " + connectionCode1Name + " and " + connectionCode2Name + " objects (" + objectsDescription + ").";
        }

        public override string DocumentPath()
        {
            // Needs at least one stored object, since First() throws on an empty list. The file
            // path comes from the first first-code object in sorted order, or from the port.
            return coreObjects.First().Item2.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects => coreObjects.Select(obj => obj.Item2);

        private class CoreObjectsComparer : IComparer<Tuple<string, CoreObject>>
        {
            public int Compare(Tuple<string, CoreObject> obj1, Tuple<string, CoreObject> obj2)
            {
                // Only the descriptor strings are compared, with the alphanumeric comparer. The ?.
                // passes null instead of dereferencing a null tuple.
                return AlphaNumericComparatorFast.Instance.Compare(obj1?.Item1, obj2?.Item1);
            }
        }
    }
}
