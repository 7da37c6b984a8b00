/*
 * Converts one project variant into its export model. Each component variation is copied with its
 * unique id, designator, kind and varied parameters, and is given a render order. The order comes
 * from the exported parts' map by unique id. A variation whose part is not in the map draws a
 * fresh value from the shared render-order delegate.
 */
using System;
using System.Collections.Generic;
using ExportProject.Utils;
using ExportProject.Variant.Dto;

namespace ExportProject.Variant;

/// <summary>
/// Exports a project variant's component variations. A variation draws at its part's render order,
/// or after everything when the part was not exported.
/// </summary>
public class VariantExporter
{
    private readonly ISch_ServerInterface server;
    /// <summary>
    /// Each call consumes one value, so a variation with no known part lands after every order
    /// handed out before it.
    /// </summary>
    private readonly Func<int> renderOrderFunc;
    private readonly Dictionary<string, int> partsRenderOrder;
    private readonly IProject project;

    public VariantExporter(ISch_ServerInterface server, Func<int> renderOrderFunc, Dictionary<string, int> partsRenderOrder, IProject project)
    {
        this.server = server;
        this.renderOrderFunc = renderOrderFunc;
        this.partsRenderOrder = partsRenderOrder;
        this.project = project;
    }

    public ProjectVariant ExportVariant(IProjectVariant projectVariant)
    {
        var result = new ProjectVariant
        {
            Id = IdUtils.GenerateId(),
            Name = projectVariant.DM_Description(),
            UniqueId = projectVariant.DM_UniqueId(),
            ComponentVariations = new List<ComponentVariation>()
        };
        for (int i = 0; i < projectVariant.DM_VariationCount(); i++)
        {
            IComponentVariation variation = projectVariant.DM_Variations(i);
            string uniqueId = variation.DM_UniqueId();
            var exported = new ComponentVariation
            {
                UniqueId = uniqueId,
                Designator = variation.DM_PhysicalDesignator(),
                Kind = variation.DM_VariationKind().ToString(),
                RenderOrder = partsRenderOrder.TryGetValue(uniqueId ?? string.Empty, out int order) ? order : renderOrderFunc()
            };
            for (int p = 0; p < variation.DM_VariationCount(); p++)
            {
                IParameterVariation parameter = variation.DM_Variations(p);
                // This is an indexer assignment, so a parameter name that appears twice keeps its
                // last varied value.
                exported.Parameters[parameter.DM_ParameterName()] = parameter.DM_VariedValue();
            }
            result.ComponentVariations.Add(exported);
        }
        return result;
    }
}
