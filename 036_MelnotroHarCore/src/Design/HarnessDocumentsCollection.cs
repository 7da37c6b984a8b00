/*
 * Keeps harness documents keyed by Layer2Id behind a read-only dictionary that starts empty, and
 * exposes only the documents themselves for enumeration.
 */
using Melnotro.Har.Base.Design;
using Melnotro.Sch.Layer2Base.Design;
using System.Collections.Generic;

namespace Melnotro.Har.Core.Design
{
    public class HarnessDocumentsCollection
    {
        public HarnessDocumentsCollection()
        {
            Documents = new Dictionary<Layer2Id, HarnessDocument>();
        }

        private IReadOnlyDictionary<Layer2Id, HarnessDocument> Documents { get; }
        public IEnumerable<HarnessDocument> Values => Documents.Values;
    }
}
