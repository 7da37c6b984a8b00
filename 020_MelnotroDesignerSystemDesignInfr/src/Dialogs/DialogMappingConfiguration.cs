/*
 * Builds an AutoMapper configuration that turns design objects into the models used by dialogs.
 * The constructor passes the static Configuration method to the base class, so every map is
 * registered when an instance is created. Connection wrappers become address records, and a type
 * converter builds the whole list of records for a document. Parts and pins become component rows,
 * dispatched by their runtime type. Module entries become entry models whose component rows are
 * sorted by name. Hit-test results are converted entirely by a dedicated resolver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.SystemDesign.Common.UI.HelperClasses.Drawing;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Converter;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Resolvers;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Components;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;
using Melnotro.Designer.SystemDesign.UI.DataWrappers.PhysicalConnectionWrapper;
using Melnotro.Designer.SystemDesign.UI.InteractiveProperties.Converters;
using Melnotro.Designer.SystemDesign.UI.Models.ConnectionManager;
using Melnotro.Designer.SystemDesign.UI.Models.HitTestResolver;
using Melnotro.Designer.SystemDesign.UI.Models.SplitEntries;
using Melnotro.Infrastructure.Composition;
using AutoMapper;
using RT_SystemDesign.ECO;
using TSdConnectionType = RT_SystemDesign.ECO.TSdConnectionType;
using Melnotro.Designer.SystemDesign.LogicalObjects.Helpers;
using Melnotro.Designer.SystemDesign.Interfaces.UI;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Dialogs
{
    /// <summary>
    /// Instances carry only the maps registered in Configuration, so mappers built from them can
    /// only do these conversions.
    /// </summary>
    public class DialogMappingConfiguration : MapperConfiguration
    {
        /// <summary>
        /// Connection types whose address records report swapping as supported; any other type maps
        /// IsConnectionSwapSupported to false.
        /// </summary>
        private static readonly TSdConnectionType[] connectionSwapSupported =
        {
            TSdConnectionType.sdctOption,
            TSdConnectionType.sdctLink
        };

        /// <summary>
        /// Configuration is passed as the delegate that the base class runs to register the maps.
        /// </summary>
        public DialogMappingConfiguration()
            : base(Configuration)
        {
        }

        /// <summary>
        /// Defines the configuration how the entities are supposed to be mapped
        /// </summary>
        private static void Configuration(IMapperConfigurationExpression cfg)
        {
            // ConnectionName joins the logical id, the type name with its "sdct" prefix removed,
            // and the designator. For example, id 12 of type sdctLink with a null designator gives
            // "12#Link ()". PhysicalConnectionId is 0 when there is no physical connection.
            // OldWireNetName and WireNetName use the same resolver, so a freshly mapped record has
            // both set to the same value.
            cfg.CreateMap<PhysicalConnectionWrapper, ConnectionAddressModel>()
                .ForMember(record => record.Id,
                    opts => opts.MapFrom(wrapper => wrapper.LogicalConnection.Id))
                .ForMember(record => record.ConnectionName,
                    opts =>
                        opts.MapFrom(
                            wrapper =>
                                $"{wrapper.LogicalConnection.Id}#{wrapper.LogicalConnection.ConnectionType.ToString().Replace("sdct", string.Empty)} ({wrapper.LogicalConnection.Designator ?? string.Empty})"))
                .ForMember(record => record.IsConnectionSwapSupported,
                    opts => opts.MapFrom(wrapper => connectionSwapSupported.Contains(wrapper.LogicalConnection.ConnectionType)))
                .ForMember(record => record.PhysicalConnectionId,
                    opts => opts.MapFrom(
                            wrapper => wrapper.PhysicalConnection != null ? wrapper.PhysicalConnection.Id : 0))
                .ForMember(record => record.WireId, opts => opts.MapFrom(wrapper => wrapper.Designator))
                .ForMember(record => record.OldWireNetName, opts => opts.MapFrom<WrapperNetNameResolver>())
                .ForMember(record => record.WireNetName, opts => opts.MapFrom<WrapperNetNameResolver>())
                .ForMember(record => record.FromModuleNet, opts => opts.MapFrom<ModuleNetResolverFrom>())
                .ForMember(record => record.ToModuleNet, opts => opts.MapFrom<ModuleNetResolverTo>())
                .ForMember(record => record.CanEditWireNetName,
                    opts => opts.MapFrom<CanEditWireNetNameResolver>());

            // A document and its composition service are converted to the full sequence of address
            // records by ConnectionAddressTypeConverter rather than member by member.
            cfg.CreateMap<Tuple<LogicalDocument, IComponentCompositionService>, IEnumerable<ConnectionAddressModel>>()
                .ConvertUsing<ConnectionAddressTypeConverter>();

            // MatedComponentName uses the mated component of the first pin that has one. If no pin
            // is mated, FirstOrDefault passes null to ConvertToMated. ComponentType is always Part
            // for this map.
            cfg.CreateMap<Component, ModuleEntryComponent>()
                .ForMember(record => record.ComponentName,
                    opts => opts.MapFrom(component => PartDescriptionConverter.ConvertTo(component)))
                .ForMember(record => record.MatedComponentName,
                    opts =>
                        opts.MapFrom(
                            component =>
                                PartDescriptionConverter.ConvertToMated(
                                    component.Pins.Where(pin => pin.GetMatedComponent() != null)
                                        .Select(pin => pin.GetMatedComponent()).FirstOrDefault())))
                .ForMember(record => record.Id, opts => opts.MapFrom(component => component.Id))
                .ForMember(record => record.ComponentType, opts => opts.MapFrom(_ => ModuleEntryComponentType.Part));

            // The pin's entry is cast to ModuleEntry to reach its Connection, so this map requires
            // pins that belong to a ModuleEntry; any other entry type makes the cast throw.
            // ComponentType is always Pin.
            cfg.CreateMap<Pin, ModuleEntryComponent>()
                .ForMember(record => record.ComponentName, opts => opts.MapFrom(pin => PinDescriptionConverter.ConvertTo(pin)))
                .ForMember(record => record.MatedComponentName,
                    opts =>
                        opts.MapFrom(
                                pin =>
                                    PinDescriptionConverter.ConvertToMated(pin.GetMatedPin(),
                                        ((ModuleEntry)pin.GetEntry()).Connection)))
                .ForMember(record => record.Id, opts => opts.MapFrom(pin => pin.Id))
                .ForMember(record => record.ComponentType, opts => opts.MapFrom(_ => ModuleEntryComponentType.Pin));

            // Parts and pins reach an entry's list as BaseLogicalObject, so each is mapped by its
            // own type through the two maps above.
            cfg.CreateMap<BaseLogicalObject, ModuleEntryComponent>()
                .Include<Component, ModuleEntryComponent>()
                .Include<Pin, ModuleEntryComponent>();

            // Components holds parts when the entry has more than one part. Otherwise, with zero
            // or one part, it holds the entry's pins. For example, an entry with two parts gets
            // two part rows, but an entry with one part and four pins gets four pin rows. Sorting
            // happens in AfterMap because it needs the mapped ComponentName values, and it uses
            // AlphanumericComparator to compare them.
            cfg.CreateMap<ModuleEntry, ModuleEntryModel>()
                .ForMember(record => record.EntryName,
                    opts => opts.MapFrom(entry => EntryNameDescriptionConverter.ConvertTo(entry)))
                .ForMember(record => record.MatedEntryName,
                    opts => opts.MapFrom(entry => EntryNameDescriptionConverter.ConvertToMated(entry.MatedEntry)))
                .ForMember(record => record.Components,
                    opts =>
                        opts.MapFrom(
                            entry =>
                                entry.GetParts().Count() > 1
                                    ? entry.GetParts().OfType<BaseLogicalObject>()
                                    : entry.GetPins()))
                .AfterMap(
                    (entry, record) =>
                        record.Components = record.Components.OrderBy(x => x.ComponentName, new AlphanumericComparator()));

            // HitTestedItemResolver converts a hit-test result to HitTestedItem as a whole, so no
            // member maps apply here.
            cfg.CreateMap<DrawingHitTestResult, HitTestedItem>().ConvertUsing<HitTestedItemResolver>();
        }
    }
}
