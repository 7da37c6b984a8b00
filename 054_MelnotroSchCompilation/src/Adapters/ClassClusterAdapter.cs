/*
 * Models a named cluster that groups component classes, net classes and other class clusters, with
 * one list per member kind. Adding a member is a no-op when that kind's list already has a member
 * with the same name, and a cluster is never added to itself. The count, object and name accessors
 * switch on TPCBClassMemberKind; any other kind gives 0 or null. DM_SameAs compares this cluster
 * with another by kind, name, total member count and, per kind, member names.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.SignalCreator.Model;

using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    public class ClassClusterAdapter : ObjectClassBaseAdapter, IObjectClassCluster
    {
        public DocumentPhysicalAdapter OwnerDocument { get; }

        private readonly List<ComponentClassAdapter> componentClasses = new List<ComponentClassAdapter>();
        private readonly List<NetClassAdapter> netClasses = new List<NetClassAdapter>();
        private readonly List<ClassClusterAdapter> classClusters = new List<ClassClusterAdapter>();

        public ClassClusterAdapter(Layer3Id id, string name, DocumentPhysicalAdapter ownerDocument)
            : base(id, name)
        {
            OwnerDocument = ownerDocument;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eClassCluster;

        public void AddComponentClass(ComponentClassAdapter componentClass)
        {
            AddMember(componentClass, componentClasses);
        }

        public void AddNetClass(NetClassAdapter netClass)
        {
            AddMember(netClass, netClasses);
        }

        /// <summary>
        /// The Id check only stops direct self-membership; a different cluster object with this
        /// cluster's name is still accepted, provided its name is new in the list.
        /// </summary>
        public void AddClassCluster(ClassClusterAdapter classCluster)
        {
            // Prevent a class cluster from being a member of itself (it will cause a crash).
            if (Id != classCluster.Id)
            {
                AddMember(classCluster, classClusters);
            }
        }

        /// <summary>
        /// Name equality uses ordinal, case-sensitive ==, and the first member with a name wins:
        /// adding "PWR" and then another "PWR" keeps only the first, while "pwr" would still be
        /// added.
        /// </summary>
        private static void AddMember<T>(T member, List<T> members)
           where T : ObjectClassBaseAdapter
        {
            if (!members.Exists(m => m.Name == member.Name))
            {
                members.Add(member);
            }
        }

        public override string DM_LongDescriptorString() => Name;

        public override IDocument DM_OwnerDocument() => OwnerDocument;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eClassCluster;

        public string DM_Name() => Name;

        /// <summary>
        /// Unknown kinds count as 0, which DM_SameAs relies on in its default branch.
        /// </summary>
        public int DM_MemberCount(TPCBClassMemberKind kind)
        {
            switch (kind)
            {
                case TPCBClassMemberKind.eClassMemberKind_Component:
                    return componentClasses.Count;

                case TPCBClassMemberKind.eClassMemberKind_Net:
                    return netClasses.Count;

                case TPCBClassMemberKind.eClassMemberKind_ClassCluster:
                    return classClusters.Count;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// For the three known kinds an out-of-range index throws from the List indexer; unknown
        /// kinds return null whatever the index.
        /// </summary>
        public IDMObject DM_MemberObjects(TPCBClassMemberKind kind, int index)
        {
            switch (kind)
            {
                case TPCBClassMemberKind.eClassMemberKind_Component:
                    return componentClasses[index];

                case TPCBClassMemberKind.eClassMemberKind_Net:
                    return netClasses[index];

                case TPCBClassMemberKind.eClassMemberKind_ClassCluster:
                    return classClusters[index];

                default:
                    return null;
            }
        }

        public string DM_Members(TPCBClassMemberKind kind, int index)
        {
            switch (kind)
            {
                case TPCBClassMemberKind.eClassMemberKind_Component:
                    return componentClasses[index].Name;

                case TPCBClassMemberKind.eClassMemberKind_Net:
                    return netClasses[index].Name;

                case TPCBClassMemberKind.eClassMemberKind_ClassCluster:
                    return classClusters[index].Name;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Sum of the three lists; used in DM_SameAs as a quick mismatch test before comparing
        /// names.
        /// </summary>
        public int DM_MemberCountAllKinds() => componentClasses.Count + netClasses.Count + classClusters.Count;

        /// <summary>
        /// Returns true only when the object kind matches, the names match ignoring case, the total
        /// counts match, and every member kind passes the per-kind name check; it stops at the
        /// first kind that fails.
        /// </summary>
        public bool DM_SameAs(IObjectClassCluster other)
        {
            bool retVal = true;

            if (DM_ObjectKind() != other.DM_ObjectKind()
                || !string.Equals(DM_Name(), other.DM_Name(), StringComparison.OrdinalIgnoreCase)
                || DM_MemberCountAllKinds() != other.DM_MemberCountAllKinds())
            {
                retVal = false;
            }
            else
            {
                // Ensure members in all kinds are same.
                foreach (TPCBClassMemberKind kind in Enum.GetValues(typeof(TPCBClassMemberKind)))
                {
                    switch (kind)
                    {
                        case TPCBClassMemberKind.eClassMemberKind_Component:
                            retVal = IsClassMembersSame(componentClasses);
                            break;

                        case TPCBClassMemberKind.eClassMemberKind_Net:
                            retVal = IsClassMembersSame(netClasses);
                            break;

                        case TPCBClassMemberKind.eClassMemberKind_ClassCluster:
                            retVal = IsClassMembersSame(classClusters);
                            break;

                        default:
                            // This cluster stores nothing for other kinds, so they match only when
                            // the other cluster also has none.
                            retVal = other.DM_MemberCount(kind) == 0;
                            break;
                    }

                    if (!retVal)
                    {
                        break;
                    }

                    // Local functions.
                    bool IsClassMembersSame<T>(List<T> members) where T : ObjectClassBaseAdapter
                    {
                        bool isSame = true;
                        if (members.Count != other.DM_MemberCount(kind))
                        {
                            isSame = false;
                        }
                        else
                        {
                            for (int i = 0; i < members.Count; i++)
                            {
                                // Member names are compared ordinally and case-sensitively, unlike
                                // the cluster names, which are compared ignoring case.
                                if (!members.Exists(m => string.Equals(m.Name, other.DM_Members(kind, i))))
                                {
                                    isSame = false;
                                    break;
                                }
                            }
                        }

                        return isSame;
                    }
                }
            }

            return retVal;
        }
    }
}
