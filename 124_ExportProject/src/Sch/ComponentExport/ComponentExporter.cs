/*
 * Turns schematic components into Part records. The constructor chooses the compiled or uncompiled
 * strategy from projectCompiled, and ExportParts hands the work to that strategy. The static
 * helpers are shared by the strategies. ExportComponentProperties must run before CreatePart
 * because it fills the property list and the parameter unique-id set that CreatePart stores and
 * forwards to the drawing exporter. Render numbers come from the shared nextRenderOrder delegate,
 * one per part and one per graphic.
 */
using System;
using System.Collections.Generic;
using EDP;
using ExportProject.Sch.Dto;
using ExportProject.Sch.Dto.DrawingObjects;
using ExportProject.Sch.WorkspaceManager;
using ExportProject.Utils;
using SCH;

namespace ExportProject.Sch.ComponentExport;

public class ComponentExporter
{
    private readonly IComponentExportStrategy exportStrategy;

    public ComponentExporter(DesignReviewFontManager fontManager, Func<int> nextRenderOrder, IUnifiedDataModel dataModel, bool projectCompiled)
    {
        // Only the compiled strategy receives the unified data model.
        if (projectCompiled)
        {
            exportStrategy = new CompiledComponentExporter(dataModel, fontManager, nextRenderOrder);
            return;
        }

        exportStrategy = new UncompiledComponentExporter(fontManager, nextRenderOrder);
    }

    public List<Part> ExportParts(ISch_Document sch_Document, IDocument document)
    {
        return exportStrategy.ExportParts(sch_Document, document);
    }

    internal static Part CreatePart(ISch_Component schComponent,
        HashSet<string> parameterUniqueIds,
        List<Property> properties,
        DesignReviewFontManager fontManager,
        Func<int> nextRenderOrder)
    {
        // The part's render number is taken before ComponentGraphics draws the graphics' numbers,
        // so the part gets the earliest number of the batch. If this were read inside the
        // initializer after Graphics, that order would flip.
        int renderOrder = nextRenderOrder();
        return new Part
        {
            Id = IdUtils.GenerateId(),
            X = schComponent.GetState_Location().X,
            Y = schComponent.GetState_Location().Y,
            UniqueId = schComponent.GetState_UniqueId(),
            IdentifierString = schComponent.GetState_IdentifierString(),
            Orientation = schComponent.GetState_Orientation().ToString(),
            Designator = SchematicGraphicalObjectExporter.DesignatorGraphics(fontManager, schComponent.GetState_SchDesignator()),
            PhysicalDesignator = schComponent.FullPartDesignator(schComponent.GetState_SchDesignator().GetState_OwnerPartId()),
            BoundingBox = SchematicGraphicalObjectExporter.BoundingBoxGraphic(schComponent),
            Pins = ProcessPins(schComponent, fontManager),
            Graphics = ComponentGraphics(schComponent, parameterUniqueIds, fontManager, nextRenderOrder),
            Properties = properties,
            RenderOrder = renderOrder,
        };
    }

    /// <summary>
    /// Collects only pin primitives of the current display mode and current part, and converts each
    /// one with PinGraphics.
    /// </summary>
    internal static List<Pin> ProcessPins(ISch_Component schComponent, DesignReviewFontManager fontManager)
    {
        List<Pin> pins = new();

        ISch_Iterator schIterator = schComponent.SchIterator_Create();
        schIterator.AddFilter_CurrentDisplayModePrimitives();
        schIterator.AddFilter_CurrentPartPrimitives();
        TObjectSet objectSet = new TObjectSet
        {
            TObjectId.ePin,
        };
        schIterator.AddFilter_ObjectSet(objectSet);
        for (
            ISch_BasicContainer container = schIterator.FirstSchObject();
            container != null;
            container = schIterator.NextSchObject())
        {
            TObjectId objId = container.GetState_ObjectId();
            switch (objId)
            {
                case TObjectId.ePin:
                    pins.Add(SchematicGraphicalObjectExporter.PinGraphics(fontManager, container as ISch_Pin));
                    break;
            }
        }

        return pins;
    }

    /// <summary>
    /// Walks every primitive of the current display mode and part except designators and pins,
    /// which CreatePart exports separately through Designator and Pins. Process may call the
    /// callback zero or more times per primitive, and each resulting object gets the container's
    /// identifier string and its own render number.
    /// </summary>
    internal static List<GraphicalObject> ComponentGraphics(ISch_BasicContainer schComponent,
        HashSet<string> parameterUniqueIds,
        DesignReviewFontManager fontManager,
        Func<int> nextRenderOrder)
    {
        List<GraphicalObject> graphics = new List<GraphicalObject>();

        ISch_Iterator schIterator = schComponent.SchIterator_Create();
        schIterator.AddFilter_CurrentDisplayModePrimitives();
        schIterator.AddFilter_CurrentPartPrimitives();

        ISch_BasicContainer container = schIterator.FirstSchObject();

        DrawingObjectExporter drawingObject = new DrawingObjectExporter(fontManager);

        while (container != null)
        {
            TObjectId objId = container.GetState_ObjectId();
            switch (objId)
            {
                case TObjectId.eDesignator:
                case TObjectId.ePin:
                    break;

                default:
                    drawingObject.Process(container, parameterUniqueIds, graphicalObject =>
                    {
                        graphicalObject.IdentifierString = container.GetState_IdentifierString();
                        graphicalObject.RenderOrder = nextRenderOrder();
                        graphics.Add(graphicalObject);
                    });
                    break;
            }

            container = schIterator.NextSchObject();
        }

        // The iterator is released only after the loop has finished with it.
        schComponent.SchIterator_Destroy(ref schIterator);

        return graphics;
    }

    /// <summary>
    /// Fills properties in two passes: first from the component's own parameters and
    /// implementations, then fixed entries that are added only if they are still missing. The list
    /// is sorted by name at the end.
    /// </summary>
    internal static void ExportComponentProperties(ISch_Component schComponent, List<Property> properties, HashSet<string> parameterUniqueIds)
    {
        ISch_Iterator schIterator = schComponent.SchIterator_Create();
        TObjectSet objectSet = new TObjectSet
        {
            TObjectId.eParameter,
            TObjectId.eImplementation,
        };
        schIterator.AddFilter_ObjectSet(objectSet);

        // Parameters and implementations
        ISch_BasicContainer schBasicContainer = schIterator.FirstSchObject();
        while (schBasicContainer != null)
        {
            if (TObjectId.eParameter.Equals(schBasicContainer.GetState_ObjectId()))
            {
                ISch_Parameter schParameter = schBasicContainer as ISch_Parameter;
                string paramName = schParameter.GetState_Name();
                // Empty parameter names are skipped. For repeated names the first one wins, using
                // a case-sensitive match, and only the unique ids of accepted parameters are
                // recorded.
                if (!string.IsNullOrEmpty(paramName) && !properties.Exists(exportedProperty => exportedProperty.Name.Equals(paramName)))
                {
                    parameterUniqueIds.Add(schParameter.GetState_UniqueId());
                    properties.Add(new Property
                    {
                        Name = paramName,
                        Value = schParameter.GetState_CalculatedValueString()
                    });
                }
            }
            else if (TObjectId.eImplementation.Equals(schBasicContainer.GetState_ObjectId()))
            {
                ISch_Implementation schImplementation = schBasicContainer as ISch_Implementation;
                // A footprint counts only when it is the current PCBLIB model. If no current one
                // exists, the null fallback below supplies Footprint.
                if ("PCBLIB".Equals(schImplementation.GetState_ModelType()) && schImplementation.GetState_IsCurrent())
                {
                    AddProperty(properties, "Footprint", schImplementation.GetState_ModelName());
                }
                else if ("SI".Equals(schImplementation.GetState_ModelType()))
                {
                    AddProperty(properties, "Signal Integrity", schImplementation.GetState_ModelName());
                }
                else if ("SIM".Equals(schImplementation.GetState_ModelType()))
                {
                    AddProperty(properties, "Simulation", schImplementation.GetState_ModelName());
                }
                else if ("PCB3D".Equals(schImplementation.GetState_ModelType()))
                {
                    AddProperty(properties, "PCB3D", schImplementation.GetState_ModelName());
                }
                else if ("IBIS".Equals(schImplementation.GetState_ModelType()))
                {
                    AddProperty(properties, "Ibis Model", schImplementation.GetState_ModelName());
                }
            }
            schBasicContainer = schIterator.NextSchObject();
        }

        // Add properties unconditionally, in case they were not found
        AddProperty(properties, "Footprint", null);
        AddProperty(properties, "Signal Integrity", null);
        AddProperty(properties, "Simulation", null);
        AddProperty(properties, "PCB3D", null);
        AddProperty(properties, "Ibis Model", null);

        // The enum name has its prefix removed, so a kind named eComponentKind_X is stored as X.
        AddProperty(properties, "Type", schComponent.GetState_ComponentKind().ToString().Replace("eComponentKind_", ""));
        AddProperty(properties, "Source", schComponent.GetState_SourceLibraryName());
        AddProperty(properties, "Description", schComponent.GetState_ComponentDescription());

        // The ITEMID lookup ignores case, unlike the other name checks. When it is found, its
        // value replaces the component's library reference.
        Property itemIdProperty = properties.Find(property => property.Name.Equals("ITEMID", StringComparison.InvariantCultureIgnoreCase));
        string libraryReferenceValue = itemIdProperty == null ? schComponent.GetState_LibReference() : itemIdProperty.Value;

        AddProperty(properties, "Library Reference", libraryReferenceValue);

        if (schComponent.GetState_DatabaseTableName() != null)
        {
            AddProperty(properties, "Database Table Name", schComponent.GetState_DatabaseTableName());
        }

        // string.Compare uses culture-sensitive ordering, so the final list is alphabetical by
        // name.
        properties.Sort((p1, p2) => string.Compare(p1.Name, p2.Name));

        schComponent.SchIterator_Destroy(ref schIterator);
    }

    /// <summary>
    /// A name that already exists is left untouched. The match is exact and case-sensitive, so
    /// "footprint" and "Footprint" would both be kept.
    /// </summary>
    private static void AddProperty(List<Property> properties, string propertyName, string value)
    {
        if (!properties.Exists(exportedProperty => exportedProperty.Name.Equals(propertyName)))
        {
            properties.Add(new Property
            {
                Name = propertyName,
                Value = value
            });
        }
    }
}
