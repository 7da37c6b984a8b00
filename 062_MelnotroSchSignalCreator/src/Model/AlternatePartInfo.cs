namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melnotro.Sch.Base.Utils;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.Core.DesignUtils;
    using Melnotro.Sch.Core.Extensions;
    using Melnotro.Sch.Core.InterfaceProviders;
    using Melnotro.Sch.Core.Model;
    using Melnotro.Sch.Data.Project.Project;
    using Melnotro.Sch.Layer2Base.Design.Geometry;
    using Melnotro.Sch.SignalCreator.Utils;
    using RT_Library;
    using Rt_Schematic;
    using Rt_Util;
    using AlternateLibraryLink = Data.Project.Project.AlternateLibraryLink;
    using SchematicUtils = Melnotro.Sch.Core.DesignUtils.SchematicUtils;
    /// <summary>
    /// Holds information about selected part replacement made in a variant
    /// </summary>
    public class AlternatePartInfo : PartInfo
    {
        private readonly AlternateLibraryLink alternateLibraryLink;

        public override bool IsAlternatePart => true;

        /// <summary>
        /// Gets the variation this part came from
        /// </summary>
        public Variation Variation => this.GetVariations().First();


        /// <summary>
        /// Gets the index of the variation this part came from
        /// </summary>
        public override int ProjectVariantIndex => this.ProjectVariant.Index;

        /// <summary>
        /// Gets the OriginalComponentInfo
        /// </summary>
        public PartInfo OriginalPartInfo { get; }

        public bool HasComponentDefinition { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlternatePartInfo"/> class based on the provided OriginalComponentInfo and Variation
        /// </summary>
        public AlternatePartInfo(
            Layer3Id id, 
            PartInfo originalPartInfo, string footprint, 
            Part part, ICompiledData compiledData, 
            IEnumerable<PinInfo> pins, 
            Variation variation,
            ProjectVariant projectVariant)
            : base(id: id, 
                  new PartFullDesignatorInfo(originalPartInfo.FullDesignatorInfo), 
                  footprint: footprint,
                  part: part, 
                  hierarchyPath: originalPartInfo.HierarchyPath, 
                  hasCustomAnnotation: originalPartInfo.HasCustomAnnotation,
                  compiledData: compiledData, 
                  originalSymbolBuilder: null)
        {
            this.UniqueId = part.GetUniqueId();

            this.AddPins(pins);
            base.AddVariation(variation);

            this.OriginalPartInfo = originalPartInfo;
            this.ProjectVariant = projectVariant;

            // When the variation has no link, this field stays null.
            if (variation.AlternateLibraryLink is not null)
            {
                alternateLibraryLink = variation.AlternateLibraryLink;
            }
        }

        public override void AddVariation(Variation variation)
        {
            // Blocked so that the Variation property keeps its single-variation invariant.
            throw new System.InvalidOperationException("AlternatePartInfo can keep only own Variation.");
        }

        public override string UniqueId { get; }

        /// <summary>
        /// Variation values go first through AddOrUpdate, then model names, then the original
        /// part's virtual parameters that are still missing. Formulas are evaluated last, once
        /// every value is in place.
        /// </summary>
        protected override IReadOnlyDictionary<string, ParameterInfo> CollectParameters(ICompiledData compiledData)
        {
            var project = compiledData.Project;

            var parametersProvider = new ParametersProvider(TObjectId.cTObjectId_Component, project);

            // Get the parameters specified in variation
            var variationParameters = this.Variation.GetParameters();

            var originalPartParameters = this.OriginalPartInfo.GetParameters();

            ParameterInfo parameterInfo;

            var projectOptions = compiledData.ProjectOptions;
            var annotations = compiledData.Annotations;
            var extraVariables = new Dictionary<string, string>
            {
                {"CurrentFootprint", this.Footprint},
                {"VariantName", this.ProjectVariant.Description},
            };

            foreach (var variationParamKey in variationParameters.Keys)
            {
                var variationParamValue = variationParameters[variationParamKey];

                // The variation parameter value can be set explicitly to <no parameter> when user deletes parameter from AlternatePartInfo in VariantManager
                // In this case we should add directive and not take it from the part.
                if ("<no parameter>".Equals(variationParamValue, StringComparison.OrdinalIgnoreCase))
                {
                    if (this.Part.GetParameter(variationParamKey) is not null)
                    {
                        variationParamValue = string.Empty;
                    }
                    else
                    {
                        continue;
                    }
                }

                if (originalPartParameters.TryGetValue(variationParamKey, out var partParameter))
                {
                    // When a component definition exists, Comment uses the replacement part's own
                    // comment object and id rather than the original's.
                    var isComment = this.HasComponentDefinition && variationParamKey.Equals("comment", StringComparison.OrdinalIgnoreCase);
                    var schDataParameter = isComment ? ((Part)this.Variation.PartDefinition).SchData.GetComment() : partParameter.ParameterData;
                    var uniqueId = isComment ? schDataParameter.GetUniqueId() : partParameter.UniqueId;
                    parameterInfo = new ParameterInfo(variationParamKey, string.Empty, variationParamValue, uniqueId, partParameter.Description,
                        partParameter.IsVisible, partParameter.IsVirtual, partParameter.AllowLibSync, partParameter.AllowDbSync);

                    parameterInfo.SetParameterData(schDataParameter);
                }
                else
                {
                    // A parameter the original part doesn't have is made visible only for Comment
                    // and virtual only for Designator.
                    parameterInfo = new ParameterInfo(variationParamKey, string.Empty, variationParamValue,
                        string.Empty, string.Empty, variationParamKey.Equals("comment", StringComparison.OrdinalIgnoreCase),
                        variationParamKey.Equals("designator", StringComparison.OrdinalIgnoreCase), true, true);
                }

                parametersProvider.AddOrUpdate(variationParamKey, parameterInfo);
            }

            // Handle the virtual parameters
            // Add all the model names
            var modelTypesProvider = IoCProvider.Resolve<IModelTypesProvider>();
            
            foreach (var (modelType,displayName) in modelTypesProvider.GetModelTypes())
            {
                var implementation = SchematicUtils.GetCurrentImplementation(this.Part.SchData, modelType);
                var value = implementation?.GetModelName() ?? string.Empty;

                // Let's add parameter to the Variant in any way, even if resulted in empty. Otherwise user won't see it.
                var modelParam = new ParameterInfo(displayName, string.Empty, value,
                    string.Empty, string.Empty, isVisible: false, isVirtual: true, allowLibSync: false,allowDbSync: true);

                // Overwrites any variation value of the same name, so the model names always
                // reflect the current implementation of the alternate part.
                parametersProvider.AddOrUpdate(displayName, modelParam);
            }

            // Add all the unmodified virtual values that weren't in the alternate.
            foreach (var orgParam in originalPartParameters.Values.Where(orgParam => orgParam.IsVirtual && !parametersProvider.Map.ContainsKey(orgParam.Name)))
            {
                parametersProvider.AddOrUpdate(orgParam.Name, orgParam);
            }

            // We need to evaluate the values if there is any Formula String in values.
            if (parametersProvider.Map.Values.Any(p => ParameterUtils.IsFormulaString(p.Value)))
            {
                // The fast path is tried first. The full evaluation, with project, hierarchy and
                // the CurrentFootprint and VariantName variables, runs only if the fast path
                // fails.
                if (!FormulaEvaluatorUtils.EvaluateFast(parametersProvider))
                {
                    // Values were not calculated, call EvaluateFormula first to calculate component specific values.
                    FormulaEvaluatorUtils.Evaluate(parametersProvider, project, this.Part.GetSchematic(project), this.HierarchyPath, projectOptions, annotations,
                        compiledData.OrigProjectProvider, this.ProjectVariant, extraVariables);
                }
            }

            return parametersProvider.Map;
        }

        public override Point GetDesignatorLocation()
        {
            // AlternatePartInfo can have designator override in the variant, there we cannot use source PartInfo method.
            var designatorLoc = this.Part.SchData.GetDesignator().GetLocation();
            // The designator offset is relative to the part, so the part location is added to it,
            // e.g. (5,2) plus (100,40) gives (105,42).
            return new Point(designatorLoc.X + this.Part.Location.X, designatorLoc.Y + this.Part.Location.Y);
        }

        public override string GetSourceLibraryName()
        {
            // The source library stays the original part's, while the other identity getters read
            // the alternate link.
            return this.OriginalPartInfo.Part.SchData.GetSourceLibraryName();
        }

        public override string GetLibraryReference()
        {
            return this.alternateLibraryLink.DesignItemId;
        }

        public override TLibIdentifierKind GetLibIdentifierKind()
        {
            return this.alternateLibraryLink.LibIdentifierKind;
        }

        public override string GetLibraryIdentifier()
        {
            return this.alternateLibraryLink.LibraryIdentifier;
        }

        public override string GetDesignItemId()
        {
            return this.alternateLibraryLink.DesignItemId;
        }

        public override string GetSymbolReference()
        {
            return this.alternateLibraryLink.DesignItemId;
        }

        public override bool GetUseLibraryName()
        {
            return this.alternateLibraryLink.UseLibraryName;
        }

        public override bool GetUseDbTableName()
        {
            return this.alternateLibraryLink.UseDbTableName;
        }

        public override string GetVaultGuid()
        {
            return this.alternateLibraryLink.VaultGuid;
        }

        public override string GetItemGuid()
        {
            return this.alternateLibraryLink.ItemGuid;
        }

        public override string GetRevisionGuid()
        {
            return this.alternateLibraryLink.RevisionGuid;
        }

        /// <summary>
        /// Only parts whose footprint differs from the original, ignoring case, count as valid for
        /// comparison.
        /// </summary>
        public override bool IsValidForComparison()
        {
            // Footprint is optional so, we need to check for valid changed value specifically.
            return !this.GetOwnerPart().Footprint.Equals(this.OriginalPartInfo.GetOwnerPart().Footprint, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
