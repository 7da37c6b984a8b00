/*
 * Puts changed components that share a comment, kind, change kind and identical property changes
 * into one group, reusing groups across calls on the same instance.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using RT_Workspace;
using System.Collections.Generic;
using System.Text;

namespace Melnotro.Comparison.LogicalChangesReport
{
    public class GroupAssigner
    {
        public GroupAssigner()
        {

        }

        private readonly Dictionary<string, ChangesGroup> groups = new Dictionary<string, ChangesGroup>();


        private string PropertyChangeToStr(ObjectChanges changes, ChangedProperty p)
        {
            return p.PropertyId + "|" + p.OldValue + "|" + p.NewValue;
        }

        /// <summary>
        /// Line breaks keep the parts apart; e.g. two updated components with comment R and the
        /// same value change share a key, while a different new value yields a separate group also
        /// titled R.
        /// </summary>
        private string GetFullGroupKey(string groupKey, ObjectChanges changes)
        {
            var sb = new StringBuilder();
            sb.AppendLine(groupKey);
            sb.AppendLine(changes.ObjectKindStr);
            sb.AppendLine(changes.ChangesKind.ToString());
            foreach (var changedProperty in changes.ChangedProperties)
                sb.AppendLine(PropertyChangeToStr(changes, changedProperty));
            return sb.ToString();
        }

        public void AssignGroup(ObjectChanges changes)
        {
            // Non-components and components with an empty comment keep whatever group they had.
            if (changes.ObjectKind != TWorkspaceObjectId.Component) return;

            var groupKey = changes.AnyObject.GetPropertyValue(DmObjectProperty.Comment);
            if (string.IsNullOrEmpty(groupKey)) return;

            var fullGroupKey = GetFullGroupKey(groupKey, changes);

            if (!groups.TryGetValue(fullGroupKey, out var group))
            {
                group = new ChangesGroup(groupKey, null);
                groups.Add(fullGroupKey, group);
            }

            changes.ChangesGroup = group;
        }
    }
}
