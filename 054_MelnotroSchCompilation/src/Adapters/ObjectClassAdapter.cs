using System;
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// A class of one document whose members are compiled objects (nets, components, sheet
    /// instances...), each kept once under the name it was added with.
    /// </summary>
    public abstract class ObjectClassAdapter : ObjectClassBaseAdapter
    {
        private readonly List<BaseAdapter> members = new List<BaseAdapter>();
        private readonly List<string> memberNames = new List<string>();

        protected ObjectClassAdapter(Layer3Id id, string name, DocumentBaseAdapter ownerDocument)
            : base(id, name)
        {
            OwnerDocument = ownerDocument;
        }

        public DocumentBaseAdapter OwnerDocument { get; }

        /// <summary>Adds a member unless one of the same name (ignoring case) is already in the class.</summary>
        protected void AddMember(BaseAdapter member, string memberName)
        {
            if (member == null || memberNames.Exists(name => string.Equals(name, memberName, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            members.Add(member);
            memberNames.Add(memberName);
        }

        public override string DM_LongDescriptorString() => Name;

        public override IDocument DM_OwnerDocument() => OwnerDocument;

        public string DM_Name() => Name;

        public int DM_MemberCount() => members.Count;

        public string DM_Members(int index) => memberNames[index];

        public IDMObject DM_MemberObjects(int index) => members[index];

        public override int MemberCount() => members.Count;

        public override IDDMObject GetMemberObject(int value) => members[value];
    }
}
