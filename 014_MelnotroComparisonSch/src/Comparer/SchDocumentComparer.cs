/*
 * Declares the document-level settings a schematic document comparison checks, such as units,
 * grids, border, sheet size, reference zones and template identity, on top of those the
 * parametrized group comparer already registers. Each setting is registered under a display name
 * with a getter that reads it from the document. Every contained object is accepted for
 * comparison. Concrete comparers derive from this class and fix the document type.
 */
using Melnotro.Comparison.Contracts;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal abstract class SchDocumentComparer<TObj> : SchParametrizedGroupComparer<TObj> where TObj : ISch_Document
    {
        public SchDocumentComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            // Runs first so the inherited properties are registered before the document ones.
            // Without it, the inherited properties would not be registered at all, because this
            // override replaces the base method.
            base.RegisterProperties();

            RegisterProperty<TUnit>("Unit", obj => obj.GetState_Unit());
            RegisterProperty<bool>("HotSpotGridOn", obj => obj.GetState_HotspotGridOn());
            RegisterProperty<int>("HotSpotGridSize", obj => obj.GetState_HotspotGridSize());
            RegisterProperty<bool>("BorderOn", obj => obj.GetState_BorderOn());
            // The registered names differ from the getters here: "BorderColor" reads the plain
            // color and "SheetColor" reads the area color.
            RegisterProperty<uint>("BorderColor", obj => obj.GetState_Color());
            RegisterProperty<uint>("SheetColor", obj => obj.GetState_AreaColor());
            RegisterProperty<bool>("SnapGridOn", obj => obj.GetState_SnapGridOn());
            RegisterProperty<int>("SnapGridSize", obj => obj.GetState_SnapGridSize());
            RegisterProperty<bool>("VisibleGrid", obj => obj.GetState_VisibleGridOn());
            RegisterProperty<int>("VisibleGridSize", obj => obj.GetState_VisibleGridSize());
            RegisterProperty<int>("SystemFont", obj => obj.GetState_SystemFont());
            RegisterProperty<TSheetStyle>("SheetStyle", obj => obj.GetState_SheetStyle());
            RegisterProperty<string>("TemplateFileName", obj => obj.GetState_TemplateFileName());
            RegisterProperty<bool>("ReferenceZonesOn", obj => obj.GetState_ReferenceZonesOn());
            RegisterProperty<TSheetReferenceZoneStyle>("ReferenceZoneStyle", obj => obj.GetState_ReferenceZoneStyle());
            RegisterProperty<bool>("UseCustomSheet", obj => obj.GetState_UseCustomSheet());
            // The standard and custom sheet dimensions are both registered no matter what
            // UseCustomSheet holds. A document can therefore report a difference in a size set it
            // is not using.
            RegisterProperty<int>("StandardSheetSizeX", obj => obj.GetState_SheetSizeX());
            RegisterProperty<int>("StandardSheetSizeY", obj => obj.GetState_SheetSizeY());
            RegisterProperty<int>("StandardSheetZonesX", obj => obj.GetState_SheetZonesX());
            RegisterProperty<int>("StandardSheetZonesY", obj => obj.GetState_SheetZonesY());
            RegisterProperty<int>("StandardSheetMarginWidth", obj => obj.GetState_SheetMarginWidth());
            RegisterProperty<int>("CustomSheetSizeX", obj => obj.GetState_CustomX());
            RegisterProperty<int>("CustomSheetSizeY", obj => obj.GetState_CustomY());
            RegisterProperty<int>("CustomSheetZonesX", obj => obj.GetState_CustomXZones());
            RegisterProperty<int>("CustomSheetZonesY", obj => obj.GetState_CustomYZones());
            RegisterProperty<int>("CustomSheetMarginWidth", obj => obj.GetState_CustomMarginWidth());
            RegisterProperty<TSheetDocumentBorderStyle>("DocumentBorderStyle", obj => obj.GetState_DocumentBorderStyle());
            RegisterProperty<TSheetOrientation>("WorkspaceOrientation", obj => obj.GetState_WorkspaceOrientation());
            RegisterProperty<bool>("ShowTemplateGraphics", obj => obj.GetState_ShowTemplateGraphics());

            // The template identifiers are read through GetTemplate getters rather than GetState_
            // ones, and are compared as strings.
            RegisterProperty<string>("TemplateItemGUID", obj => obj.GetTemplateItemGUID());
            RegisterProperty<string>("TemplateRevisionGUID", obj => obj.GetTemplateRevisionGUID());
            RegisterProperty<string>("TemplateRevisionHRID", obj => obj.GetTemplateRevisionHRID());
            RegisterProperty<string>("TemplateVaultGUID", obj => obj.GetTemplateVaultGUID());
            RegisterProperty<string>("TemplateVaultHRID", obj => obj.GetTemplateVaultHRID());
        }

        protected override bool AcceptContainedObjectToCompare(ISch_BasicContainer obj)
        {
            // No contained object is filtered out, whatever its type.
            return true;
        }
    }
}
