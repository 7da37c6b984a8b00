/*
 * Rule record holding a kind, two scope expressions, attributes, description, name, unique id,
 * owner document and net class names, plus one settable flag. A second constructor copies a rule
 * under a new id with new scopes and an empty net class list. Equality compares the kind, every
 * string field case-insensitively and the net classes in order. The hash uses only the unique id,
 * so rules that are equal always hash alike. The numeric width, via, topology and priority getters
 * return constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Pcbtypes;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class RuleAdapter : BaseAdapter, IRule, IEquatable<RuleAdapter>
    {
        private readonly TRuleKind ruleKind;
        private readonly string scope1Expression;
        private readonly string scope2Expression;
        private readonly string attributes;
        private readonly string description;
        private readonly string ruleName;
        private readonly string uniqueId;
        private readonly IDocument ownerDocument;
        private readonly IReadOnlyList<string> netClasses;
        /// <summary>
        /// The only field that changes after construction. It is left out of equality, and the copy
        /// constructor leaves it false.
        /// </summary>
        private bool definedByLogicalDocument;

        public RuleAdapter(
            Layer3Id id,
            TRuleKind ruleKind,
            string scope1Expression,
            string scope2Expression,
            string attributes,
            string description,
            string ruleName,
            string uniqueId,
            IDocument ownerDocument,
            IReadOnlyList<string> netClasses) :
            base(id)
        {
            this.ruleKind = ruleKind;
            this.scope1Expression = scope1Expression;
            this.scope2Expression = scope2Expression;
            this.attributes = attributes;
            this.description = description;
            this.ruleName = ruleName;
            this.uniqueId = uniqueId;
            this.ownerDocument = ownerDocument;
            this.netClasses = netClasses;
        }

        /// <summary>
        /// Copies every field except the scopes, which are replaced, and the net classes, which
        /// become empty.
        /// </summary>
        public RuleAdapter(Layer3Id id, RuleAdapter ruleAdapter, string scope1Expression, string scope2Expression) : base(id)
        {
            ruleKind = ruleAdapter.ruleKind;
            attributes = ruleAdapter.attributes;
            description = ruleAdapter.description;
            ruleName = ruleAdapter.ruleName;
            uniqueId = ruleAdapter.uniqueId;
            ownerDocument = ruleAdapter.ownerDocument;

            this.scope1Expression = scope1Expression;
            this.scope2Expression = scope2Expression;
            netClasses = new List<string>();
        }

        /// <summary>
        /// After the base comparison, scope1 is compared with the arguments reversed and scope2 in
        /// normal order. For example, with scope1 "A" vs "B", string.Compare("B","A") is positive,
        /// so the "A" rule sorts after the "B" rule: scope1 descends while scope2 ascends.
        /// </summary>
        public static int Compare(RuleAdapter rule1, RuleAdapter rule2)
        {
            var result = BaseAdapter.Compare(rule1, rule2);
            if (result != 0)
            {
                return result;
            }

            result = string.Compare(rule2.scope1Expression, rule1.scope1Expression, StringComparison.OrdinalIgnoreCase);
            if (result != 0)
            {
                return result;
            }

            return string.Compare(rule1.scope2Expression, rule2.scope2Expression, StringComparison.OrdinalIgnoreCase);
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eRule;

        /// <summary>
        /// With strict set, a rule with no net classes matches any name. Without it, an empty list
        /// matches nothing. Names compare case-insensitively, so ["Power"] matches "power".
        /// </summary>
        public bool DoesBelongToNetClass(string netClassName, bool strict = false) =>
            (strict && netClasses.Count == 0) ||
            netClasses.Any(netClass => netClass.Equals(netClassName, StringComparison.OrdinalIgnoreCase));

        public bool GetDefinedByLogicalDocument() => definedByLogicalDocument;

        public void SetDefinedByLogicalDocument(bool value) => definedByLogicalDocument = value;

        public override bool Equals(object obj)
        {
            if (obj is RuleAdapter other)
            {
                return Equals(other);
            }

            return false;
        }

        public bool Equals(RuleAdapter other)
        {
            return other != null &&
                   ruleKind == other.ruleKind &&
                   string.Equals(scope1Expression, other.scope1Expression, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(scope2Expression, other.scope2Expression, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(attributes, other.attributes, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(description, other.description, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(ruleName, other.ruleName, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(uniqueId, other.uniqueId, StringComparison.OrdinalIgnoreCase) &&
                   netClasses.SequenceEqual(other.netClasses, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses the unique id alone, case-insensitively, in line with Equals. A null id hashes the
        /// same as an empty one.
        /// </summary>
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(uniqueId ?? string.Empty);

        /// <summary>
        /// Sums four string hash codes with unchecked int wrap-around, then widens the result to a
        /// pointer. All four strings must be non-null.
        /// </summary>
        public override IntPtr DM_ObjectAdress() =>
            new IntPtr(ruleName.GetHashCode() + scope1Expression.GetHashCode() + scope2Expression.GetHashCode() + uniqueId.GetHashCode());

        public override string DM_LongDescriptorString() => DM_Description();
        public override IDocument DM_OwnerDocument() => ownerDocument;
        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eRule;

        public int DM_RuleKind() => (int)ruleKind;
        public string DM_Scope1Expression() => scope1Expression;
        public string DM_Scope2Expression() => scope2Expression;
        /// <summary>
        /// These numeric getters ignore the rule's data and always return fixed values. The via
        /// style is always 3 and every other value is 0.
        /// </summary>
        public int DM_MaxWidth() => 0;
        public int DM_MinWidth() => 0;
        public int DM_PreferedWidth() => 0;
        public int DM_ViaHole() => 0;
        public int DM_ViaWidth() => 0;
        public int DM_MinViaHole() => 0;
        public int DM_MaxViaHole() => 0;
        public int DM_MinViaWidth() => 0;
        public int DM_MaxViaWidth() => 0;
        public int DM_ViaStyle() => 3;
        public int DM_Topology() => 0;
        public int DM_Priority() => 0;
        /// <summary>
        /// The layer index is ignored, and the result is 0 for every index.
        /// </summary>
        public int DM_RoutingLayers(int argIndexLayer) => 0;
        public string DM_Attributes() => attributes;
        public string DM_Description() => description;
        public string DM_RuleName() => ruleName;
        public string DM_UniqueId() => uniqueId;
    }
}
