using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    /// <summary>
    /// One property a data object type shows: its view model type, the group, tab and sub-group it
    /// sits in, and the document kinds it is limited to (none: every kind).
    /// </summary>
    public class PropertyUsage
    {
        private PropertyUsage(Type viewModelType, GroupData group)
        {
            ViewModelType = viewModelType;
            Group = group;
        }

        public Type ViewModelType { get; }

        public GroupData Group { get; }

        public TabGroupData? TabGroup { get; private set; }

        public Guid SubGroupId { get; private set; }

        /// <summary>The sub-group's caption, when it was given with one.</summary>
        public string SubGroupName { get; private set; }

        /// <summary>Not shown in the defaults (primitive preferences) panel.</summary>
        public bool IsHiddenForDefaults { get; private set; }

        /// <summary>Not shown while the object is being placed.</summary>
        public bool IsHiddenWhenPlacing { get; private set; }

        public IReadOnlyCollection<string> DocumentKinds { get; private set; }

        public bool IsUsedIn(string documentKind) => DocumentKinds == null || documentKind == null || DocumentKinds.Contains(documentKind);

        public class Builder
        {
            private readonly PropertyUsage usage;

            public Builder(Type viewModelType, GroupData group)
            {
                usage = new PropertyUsage(viewModelType, group);
            }

            public Builder WithDocumentKinds(IEnumerable<string> documentKinds)
            {
                usage.DocumentKinds = documentKinds.ToList();
                return this;
            }

            public Builder WithDocumentKinds(params string[] documentKinds)
            {
                return WithDocumentKinds((IEnumerable<string>)documentKinds);
            }

            public Builder WithTabGroup(TabGroupData tabGroup)
            {
                usage.TabGroup = tabGroup;
                return this;
            }

            public Builder WithSubGroupId(Guid subGroupId)
            {
                usage.SubGroupId = subGroupId;
                return this;
            }

            public Builder WithSubGroup(SubGroupData subGroup)
            {
                usage.SubGroupId = subGroup.Id;
                usage.SubGroupName = subGroup.Name;
                return this;
            }

            public Builder WithIsHiddenForDefaults()
            {
                usage.IsHiddenForDefaults = true;
                return this;
            }

            public Builder WithIsHiddenWhenPlacing()
            {
                usage.IsHiddenWhenPlacing = true;
                return this;
            }

            public PropertyUsage Build() => usage;
        }
    }
}
