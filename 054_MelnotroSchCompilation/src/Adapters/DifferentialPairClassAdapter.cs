/*
 * Groups differential pairs under one class name for the workspace model and reports the
 * differential pair kind. Member storage comes from the ObjectClassAdapter base, through
 * AddMember.
 */
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>A differential pair class: the pairs whose nets name it in a DifferentialPairClassName parameter.</summary>
    public class DifferentialPairClassAdapter : ObjectClassAdapter, IDifferentialPairClass
    {
        public DifferentialPairClassAdapter(Layer3Id id, string name, DocumentFlattenedAdapter ownerDocument)
            : base(id, name, ownerDocument)
        {
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eDifferentialPairClass;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.socDPair;

        public override string DM_LongDescriptorString() => $"Differential Pair Class [{base.DM_LongDescriptorString()}]";

        /// <summary>
        /// The pair is filed under the given name through the base's AddMember.
        /// </summary>
        public void AddDifferentialPair(DifferentialPairAdapter differentialPair, string differentialPairName)
        {
            AddMember(differentialPair, differentialPairName);
        }
    }
}
