/*
 * Holds per-layer print settings for a page: one state for each of seven free and seven component
 * primitive kinds, five more for designators, comments, polygons, dimensions and coordinates, plus
 * drill-pair and display details. Clone builds a new instance by assigning all 28 properties, and
 * Page.Clone relies on it to copy its layer list.
 */
using System;
using Basic;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers
{
    public class PageLayer : ICloneable
    {
        public TV7_Layer LayerId { get; set; }

        public PageLayerType LayerType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The seven FreePrimitives and seven ComponentPrimitives properties pair up by kind (arcs,
        /// fills, strings, pads, regions, vias, tracks). A new kind needs both properties and both
        /// lines in Clone.
        /// </summary>
        public PageLayerPrimitiveState FreePrimitivesArcs { get; set; }

        public PageLayerPrimitiveState FreePrimitivesFills { get; set; }

        public PageLayerPrimitiveState FreePrimitivesStrings { get; set; }

        public PageLayerPrimitiveState FreePrimitivesPads { get; set; }

        public PageLayerPrimitiveState FreePrimitivesRegions { get; set; }

        public PageLayerPrimitiveState FreePrimitivesVias { get; set; }

        public PageLayerPrimitiveState FreePrimitivesTracks { get; set; }

        public PageLayerPrimitiveState ComponentPrimitivesArcs { get; set; }

        public PageLayerPrimitiveState ComponentPrimitivesFills { get; set; }

        public PageLayerPrimitiveState ComponentPrimitivesStrings { get; set; }

        public PageLayerPrimitiveState ComponentPrimitivesPads { get; set; }

        public PageLayerPrimitiveState ComponentPrimitivesRegions { get; set; }

        public PageLayerPrimitiveState ComponentPrimitivesVias { get; set; }

        public PageLayerPrimitiveState ComponentPrimitivesTracks { get; set; }

        /// <summary>
        /// These five states stand apart from the free and component pairs and have no counterpart
        /// on either side.
        /// </summary>
        public PageLayerPrimitiveState Designator { get; set; }

        public PageLayerPrimitiveState Comments { get; set; }

        public PageLayerPrimitiveState Polygons { get; set; }

        public PageLayerPrimitiveState Dimensions { get; set; }

        public PageLayerPrimitiveState Coordinates { get; set; }

        /// <summary>
        /// Nothing ties this flag to DrillLayerFirst and DrillLayerLast. Either layer may be null
        /// while the flag is true, so check both before use.
        /// </summary>
        public bool IsDrillLayersAvailable { get; set; }

        /// <summary>
        /// Layer is a class, so Clone hands the same Layer objects to the copy; changing a drill
        /// layer's color through the clone also changes it for the original.
        /// </summary>
        public Layer DrillLayerFirst { get; set; }

        public Layer DrillLayerLast { get; set; }

        public string ShortName { get; set; }
        public bool IsEmpty { get; set; }
        public bool IsCustomLayerPair { get; set; }

        /// <summary>
        /// Every property of the class is assigned here. A property added to the class without a
        /// matching line keeps its default value in clones.
        /// </summary>
        public object Clone()
        {
            return new PageLayer
            {
                LayerId = LayerId,
                LayerType = LayerType,
                Name = Name,
                FreePrimitivesArcs = FreePrimitivesArcs,
                FreePrimitivesFills = FreePrimitivesFills,
                FreePrimitivesStrings = FreePrimitivesStrings,
                FreePrimitivesPads = FreePrimitivesPads,
                FreePrimitivesRegions = FreePrimitivesRegions,
                FreePrimitivesVias = FreePrimitivesVias,
                FreePrimitivesTracks = FreePrimitivesTracks,
                ComponentPrimitivesArcs = ComponentPrimitivesArcs,
                ComponentPrimitivesFills = ComponentPrimitivesFills,
                ComponentPrimitivesStrings = ComponentPrimitivesStrings,
                ComponentPrimitivesPads = ComponentPrimitivesPads,
                ComponentPrimitivesRegions = ComponentPrimitivesRegions,
                ComponentPrimitivesVias = ComponentPrimitivesVias,
                ComponentPrimitivesTracks = ComponentPrimitivesTracks,
                Designator = Designator,
                Comments = Comments,
                Polygons = Polygons,
                Dimensions = Dimensions,
                Coordinates = Coordinates,
                IsDrillLayersAvailable = IsDrillLayersAvailable,
                DrillLayerFirst = DrillLayerFirst,
                DrillLayerLast = DrillLayerLast,
                ShortName = ShortName,
                IsEmpty = IsEmpty,
                IsCustomLayerPair = IsCustomLayerPair,
            };
        }
    }
}
