/*
 * Wraps a Component as a member of a group and forwards its identity, name and designator fields.
 * It adds group-specific state: its own SourceLibraryName, the IsMissing flag that Group sets, and
 * a map from each option to the variant part used for it.
 */
using System.Collections.Generic;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.UI.Properties;


namespace Melnotro.VariantManager.DataModel.Objects
{
	internal class GroupComponent : IGroupComponent
	{
		private readonly Component component;
		/// <summary>
		/// Read-only through the interface and writable internally through Mapping.
		/// </summary>
		private readonly Dictionary<IOption, IVariantPart> mapping = new Dictionary<IOption, IVariantPart>();

		public GroupComponent(Component component)
		{
			this.component = component;
		}

		public string Identity => component.Identity;
		public string Name => component.Name;
		
		public string Designator => component.Designator;
		
		public string PhysicalPath => component.PhysicalPath;
		
		public string LogicalDesignator => component.LogicalDesignator;

		/// <summary>
		/// Not forwarded; it is set independently of the wrapped component's SourceLibraryName.
		/// </summary>
		public string SourceLibraryName { get; internal set; }

		public bool IsMissing { get; internal set; }

		IComponent IGroupComponent.Component => component;

		internal Component Component => component;

		IReadOnlyDictionary<IOption, IVariantPart> IGroupComponent.OptionToVariantPartMapping => mapping;

		internal Dictionary<IOption, IVariantPart> Mapping => mapping;
	}
}
