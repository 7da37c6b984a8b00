/*
 * Models a group of components and options. Components are unique by Identity, while options are
 * kept in a plain list exactly as added. Setting IsMissing pushes the flag down to the group's
 * members.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.DataModel.Objects
{
	internal class Group : IGroup
	{
		/// <summary>
		/// Mirrors the Identity of every entry in components so that AddComponent can reject
		/// duplicates without scanning the list.
		/// </summary>
		private readonly HashSet<string> componentIdentities = new HashSet<string>();
		private readonly List<IOption> options = new List<IOption>();
		private readonly List<IGroupComponent> components = new List<IGroupComponent>();

		private bool isMissing;

		/// <summary>
		/// Uses the name as the description too.
		/// </summary>
		public Group(string identiy, string name, GroupKind groupKind)
			: this(identiy, name, name, groupKind)
		{

		}

		public Group(string identiy, string name, string description, GroupKind groupKind)
		{
			Identity = identiy;
			Name = name;
			Description = description;
			Kind = groupKind;
		}

		public string Identity { get; internal set; }

		public string Name { get; internal set; }

		public string Description { get; internal set; }

		public GroupKind Kind { get; internal set; }

		IReadOnlyCollection<IOption> IGroup.Options => options;

		public IReadOnlyCollection<IGroupComponent> Components => components;

		public bool IsMissing
		{
			get { return isMissing; }
			internal set
			{
				isMissing = value;
				// Only members of the concrete GroupComponent type receive the flag; other
				// IGroupComponent implementations are left unchanged.
				foreach (GroupComponent groupComponent in components.OfType<GroupComponent>())
				{
					groupComponent.IsMissing = value;
				}				
			}
		}

		public void AddComponent(IGroupComponent component)
		{
			// A component whose Identity is already present is ignored, so the first instance
			// stays.
			if (componentIdentities.Contains(component.Identity))
			{
				return;
			}

			componentIdentities.Add(component.Identity);
			components.Add(component);
		}

		public void RemoveComponent(IGroupComponent component)
		{
			components.Remove(component);
			componentIdentities.Remove(component.Identity);
		}


		public void AddOption(IOption option)
		{
			// No duplicate check here: the same option can be added twice, and RemoveOption then
			// removes only the first occurrence.
			options.Add(option);
		}

		public bool RemoveOption(IOption option)
		{
			return options.Remove(option);
		}
	}

}
