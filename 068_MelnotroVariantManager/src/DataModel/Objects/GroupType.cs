/*
 * Names a group kind and holds the groups of that kind, read-only through IGroupType and as a
 * mutable list internally.
 */
using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.DataModel.Objects
{
	internal class GroupType : IGroupType
	{
		private readonly List<IGroup> groups = new List<IGroup>();
		public GroupType(GroupKind kind, string name)
		{
			Kind = kind;
			Name = name;
		}

		public GroupKind Kind { get; set; }

		public string Name { get; set; }

		IReadOnlyCollection<IGroup> IGroupType.Groups => groups;
		/// <summary>
		/// Returns the same list instance, so changes made here show through the interface view.
		/// </summary>
		public List<IGroup> Groups => groups;
	}
}
