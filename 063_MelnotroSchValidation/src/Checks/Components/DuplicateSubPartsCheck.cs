using System;
using System.Collections.Generic;

using Melnotro.Dxp.Interfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;

using RT_Workspace;

namespace Melnotro.Sch.Validation.Checks.Components
{
    // Corresponds to RT_Session.bgit_UpdateSubpart.
    public class DuplicateSubPartsCheck : ProjectViolationCheck
    {
        // Keeps component designators of parts with their subparts in the same component
        // (and path, if any in the session though not considered here).
        private readonly Dictionary<string, List<Part>> components = new Dictionary<string, List<Part>>();

        // Corresponds to RT_Session.bgit_HashSubPnt.
        // Maps pairs of designator and subpart ID to first part that has the subpart with the same ID in this
        // component with the same designator.
        private readonly Dictionary<Tuple<string, int>, Part> visitedComponents = new Dictionary<Tuple<string, int>, Part>();

        // Corresponds to RT_Erc.MF_ErcInit for reserved value TYPE_TEST_SAME_SUBPART.
        public DuplicateSubPartsCheck() : base(new[] { TErrorKind.TYPE_TEST_SAME_SUBPART })
        {
        }

        /// <summary>
        /// Alternate parts are skipped, and only multi-part components are checked, because a
        /// single part cannot repeat a sub-part.
        /// </summary>
        public override void Visit(IPartInfo partInfo)
        {
            if (partInfo.IsAlternatePart)
            {
                return;
            }

            if (partInfo is MultiPartInfo multiPart)
            {
                foreach (PartInfo subPart in multiPart.GetSubParts())
                {
                    Visit(subPart.Part, subPart.FullDesignatorInfo.ComponentPhysicalDesignator);
                }
            }
        }

        private void Visit(Part part, string designator)
        {
            // The designator and design item ID are joined with '|' and lowercased, so the match
            // ignores case; for example "U1" and "74LS00" give "u1|74ls00".
            string key = (designator + "|" + part.SchData.GetDesignItemId()).ToLower();
            // A duplicate is a second part with the same key and the same CurrentPartId.
            var pair = Tuple.Create(key, part.CurrentPartId);

            if (visitedComponents.TryGetValue(pair, out Part visitedPart))
            {
                // The first part seen is added only once, because the same list can get a third or
                // later duplicate.
                if (components.TryGetValue(key, out List<Part> parts))
                {
                    // Add parts with the same part designator and subpart ID to the list.
                    parts.Add(part);
                    if (!parts.Contains(visitedPart))
                    {
                        parts.Add(visitedPart);
                    }
                }
                else
                {
                    // A new list starts with the first part seen followed by the part that repeats
                    // it.
                    components.Add(key, new List<Part>() { visitedPart, part });
                }
            }
            else
            {
                // The first part with this pair is kept so it can be reported along with any later
                // duplicate.
                visitedComponents.Add(pair, part);
            }
        }

        // Implement Erc_UpdateSubpart combined with Erc_GetResult.
        public override void Finish()
        {
            // One violation for each designator and design item key, listing every part whose
            // sub-part repeats.
            foreach (List<Part> parts in components.Values)
            {
                // One violation for each component with the same designator but multiple parts with the same subpart ID,
                // that is for each key.
                // Corresponds to RT_Erc.ERC_ERRORS for ERC_SAME_SUBPART.
                AddViolation(
                    new DuplicateSubParts(TErrorKind.TYPE_TEST_SAME_SUBPART, parts),
                    GetNoErcInfoAll(parts));
            }
        }
    }
}
