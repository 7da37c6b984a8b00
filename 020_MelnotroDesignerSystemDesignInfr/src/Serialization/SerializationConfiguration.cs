namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization
{
	using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation;
	using Melnotro.Designer.SystemDesign.GraphicalObjects.Serialization.V1;
	using AutoMapper;

	/// <summary>
	/// AutoMapper configuration for serialization class <seealso cref="T:Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization.SerializationConfiguration" />
	/// </summary>
	/// <seealso cref="T:AutoMapper.MapperConfiguration" />
	public partial class SerializationConfiguration : MapperConfiguration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Serialization.SerializationConfiguration" /> class.
		/// </summary>
		public SerializationConfiguration() : base(RegisterTypes)
		{
		}

		/// <summary>
		/// Registers the types.
		/// </summary>
		/// <param name="cfg">The configuration.</param>
		private static void RegisterTypes(IMapperConfigurationExpression cfg)
		{
			// The base constructor runs this once, and the configuration cannot take new maps
			// after it is built, so every map the serializer needs must be registered through
			// these calls on the same expression. The item maps include the base item maps.
			cfg.CreateMap<DrawingDocumentItem, DrawingDocumentItemData>();
			cfg.CreateMap<DrawingDocumentItemData, DrawingDocumentItem>().IgnoreAllNullStructure().ForMember(item => item.Parent, opts => opts.Ignore());
			RegisterText(cfg);
			RegisterArc(cfg);
			RegisterRegion(cfg);
			RegisterLinkedProperty(cfg);
			RegisterModule(cfg);
			RegisterModuleEntry(cfg);
			RegisterNote(cfg);
			RegisterPicture(cfg);
			RegisterCallout(cfg);
		}
	}
}
