/*
 * Reports a net that carries more than one name. The constructor sorts the naming objects by
 * descriptor so equal descriptors sit together, and Description collapses each run into one entry
 * with a count. AffectedObjects yields the connection link when there is one, then each naming
 * object once, keyed by its Layer2 id. The document path is stored exactly as passed in.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class MultipleNamesForNet : BaseViolation
    {
        private readonly string netName;
        private readonly List<Tuple<ObjectInfo, string>> namingObjects;
        private readonly ConnectionLink connectionLink;
        private readonly string documentPath;

        public MultipleNamesForNet(TErrorKind errorKind, string netName, 
            List<Tuple<ObjectInfo, string>> namingObjects, ConnectionLink connectionLink,
            string documentPath) : base(errorKind, TConnectionCode.PRI_NONE, TConnectionCode.PRI_NONE)
        {
            this.netName = netName;
            // Sorts the caller's list in place, by descriptors built from each object together
            // with its name (Item2). The run counting in GetNamingObjectsDescription depends on
            // this order.
            namingObjects.Sort((obj1, obj2) => AlphaNumericComparatorFast.Instance.Compare(obj1.Item1.GetObjectDescriptor(obj1.Item2), obj2.Item1.GetObjectDescriptor(obj2.Item2)));
            this.namingObjects = namingObjects;
            this.connectionLink = connectionLink;
            this.documentPath = documentPath;
        }

        public override string Description()
        {
            return "Nets " + netName + " has multiple names (" + GetNamingObjectsDescription() + ")";
        }

        public override string DocumentPath()
        {
            return documentPath;
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                // A null link is skipped, so AffectedObjects then begins with the naming objects.
                if (connectionLink != null)
                {
                    yield return connectionLink;
                }

                // The same object can appear in several tuples, for example under different names.
                // HashSet.Add returns false for a repeated id, so that object is yielded only
                // once.
                var returnedObjectsIds = new HashSet<Layer2Id>();
                foreach (var affectedObject in namingObjects.Select(obj => obj.Item1.Value))
                {
                    if (returnedObjectsIds.Add(affectedObject.Id))
                    {
                        yield return affectedObject;
                    }
                }
            }
        }

        private string GetNamingObjectsDescription()
        {
            var descriptions = new StringBuilder();
            // Requires at least one naming object, because indexing an empty list throws.
            var firstNamingObject = namingObjects[0];
            string firstObjectDescription = firstNamingObject.Item1.GetObjectDescriptor(firstNamingObject.Item2);
            descriptions.Append(firstObjectDescription);
            string lastObjectDescription = firstObjectDescription;
            int repetitions = 1;

            for (int i = 1; i < namingObjects.Count; i++)
            {
                var objectDescription = namingObjects[i];
                string currentObjectDescription = objectDescription.Item1.GetObjectDescriptor(objectDescription.Item2);
                // Compares each descriptor with the previous one, ignoring case, and a match only
                // increases the counter. For example, descriptors A, A, B, C, C, C produce "A (2),
                // B, C (3)".
                if (currentObjectDescription.Equals(lastObjectDescription, StringComparison.OrdinalIgnoreCase))
                    repetitions++;
                else
                {
                    if (repetitions != 1)
                    {
                        descriptions.Append(string.Format(" ({0})", repetitions));
                        repetitions = 1;
                    }
                    descriptions.Append(", " + currentObjectDescription);
                }
                lastObjectDescription = currentObjectDescription;
            }
                
            // Writes the count for the last run, which the loop never closes.
            if (repetitions != 1)
            {
                descriptions.Append(string.Format(" ({0})", repetitions));
            }

            return descriptions.ToString();
        }
    }
}
