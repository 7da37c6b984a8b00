namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melnotro.Sch.Base.Utils;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.Core.Model;
    using Melnotro.Sch.Layer2Base.Design.Geometry;
    using Melnotro.Sch.SignalCreator.ModelUtils;
    using Melnotro.Sch.SignalCreator.Project;
    using Melnotro.Sch.SignalCreator.Utils;
    using RT_Library;
    using RT_ProductFeatureInterfaces;
    using Rt_Schematic;

    /// <summary>
    /// A compiled part: a part of a sheet on one sheet instance, with its designators, footprint,
    /// pins, the variations made to it and its parameters (collected once, when first asked for).
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{FullDesignatorInfo.PartPhysicalDesignator}")]
    public class PartInfo : BaseObjectInfo, IPartInfo
    {
        private readonly ICompiledData compiledData;
        private readonly List<PinInfo> pins = new List<PinInfo>();
        private readonly List<Variation> variations = new List<Variation>();
        private IReadOnlyDictionary<string, ParameterInfo> parameters;

        public PartInfo(Layer3Id id, PartFullDesignatorInfo fullDesignatorInfo, string footprint, Part part, HierarchyPath hierarchyPath,
            bool hasCustomAnnotation, ICompiledData compiledData, object originalSymbolBuilder)
            : base(id, TObjectId.cTObjectId_Component, part, hierarchyPath)
        {
            this.FullDesignatorInfo = fullDesignatorInfo;
            this.Footprint = footprint;
            this.HasCustomAnnotation = hasCustomAnnotation;
            this.compiledData = compiledData;
        }

        public PartFullDesignatorInfo FullDesignatorInfo { get; }

        public string Footprint { get; }

        public Part Part => (Part)this.Value;

        /// <summary>
        /// Gets whether the physical designator was set by hand for this sheet instance.
        /// </summary>
        public bool HasCustomAnnotation { get; }

        public virtual string UniqueId => this.Part.GetUniqueId();

        public virtual bool IsAlternatePart => false;

        /// <summary>
        /// Gets the project variant the part belongs to; null outside variants.
        /// </summary>
        public ProjectVariant ProjectVariant { get; protected set; }

        /// <summary>
        /// Gets the index of the project variant the part belongs to, or -1 outside variants.
        /// </summary>
        public virtual int ProjectVariantIndex => -1;

        public IReadOnlyList<PinInfo> GetPins() => this.pins;

        public void AddPins(IEnumerable<PinInfo> newPins)
        {
            foreach (var pin in newPins)
            {
                this.pins.Add(pin);
                pin.SetPart(this);
            }
        }

        public IReadOnlyList<PartInfo> GetSubParts() => new[] { this };

        public PartInfo GetOwnerPart() => this;

        public IReadOnlyList<Variation> GetVariations() => this.variations;

        public virtual void AddVariation(Variation variation) => this.variations.Add(variation);

        public IReadOnlyDictionary<string, ParameterInfo> GetParameters() => this.parameters ?? (this.parameters = this.CollectParameters(this.compiledData));

        public ParameterInfo GetParameter(string name) => this.GetParameters().TryGetValue(name, out var parameter) ? parameter : null;

        /// <summary>
        /// The part's own, virtual and parameter set parameters; formulas among the values are evaluated.
        /// </summary>
        protected virtual IReadOnlyDictionary<string, ParameterInfo> CollectParameters(ICompiledData compiledData)
        {
            var project = compiledData.Project;
            var parametersProvider = PartInfoUtils.GetParametersFromPart(this.Part, this.HierarchyPath, project);
            if (parametersProvider.Map.Values.Any(p => ParameterUtils.IsFormulaString(p.Value)) && !FormulaEvaluatorUtils.EvaluateFast(parametersProvider))
            {
                FormulaEvaluatorUtils.Evaluate(parametersProvider, project, this.Part.GetSchematic(project), this.HierarchyPath, compiledData.ProjectOptions,
                    compiledData.Annotations, compiledData.OrigProjectProvider, this.ProjectVariant,
                    new Dictionary<string, string> { { "CurrentFootprint", this.Footprint } });
            }

            return parametersProvider.Map;
        }

        /// <summary>
        /// Gets the location of the designator field on the sheet.
        /// </summary>
        public virtual Point GetDesignatorLocation() => ((CoreCanvasObject)this.Part.GetFieldObjects().ElementAt(1)).Location;

        public virtual string GetSourceLibraryName() => this.Part.SchData.GetSourceLibraryName();

        public virtual string GetLibraryReference() => this.Part.SchData.GetLibReference();

        /// <summary>
        /// A placed part names its library by the library's file name.
        /// </summary>
        public virtual TLibIdentifierKind GetLibIdentifierKind() => TLibIdentifierKind.eLibIdentifierKind_NameWithType;

        public virtual string GetLibraryIdentifier() => this.Part.SchData.GetSourceLibraryName();

        public virtual string GetDesignItemId() => this.Part.SchData.GetDesignItemId();

        public virtual string GetSymbolReference() => this.Part.SchData.GetSymbolReference();

        public virtual bool GetUseLibraryName() => this.Part.SchData.GetUseLibraryName();

        public virtual bool GetUseDbTableName() => this.Part.SchData.GetUseDBTableName();

        public virtual string GetVaultGuid() => this.Part.SchData.GetVaultGUID();

        public virtual string GetItemGuid() => this.Part.SchData.GetItemGUID();

        public virtual string GetRevisionGuid() => this.Part.SchData.GetRevisionGUID();

        /// <summary>
        /// Gets the component classes (CompClassName parameters) of the parameter sets placed on the
        /// part's blankets or on its parent sheet symbols, where the feature allows those sets.
        /// </summary>
        public IEnumerable<string> GetComponentClasses()
        {
            if (!IoCProvider.Resolve<ISchematicFeatures>().ComponentClassesAndEnhancementParameterSet())
            {
                return Enumerable.Empty<string>();
            }

            return PartInfoUtils.GetParametersFromParameterSetsConnectedToPartBlankets(this.Part, this.HierarchyPath, this.compiledData.Project)
                .Where(parameter => "CompClassName".Equals(parameter.Name, StringComparison.OrdinalIgnoreCase) && parameter.Value.Length != 0)
                .Select(parameter => parameter.Value)
                .Distinct(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets whether the part is compared with the other parts of a variant; a placed part always is.
        /// </summary>
        public virtual bool IsValidForComparison() => true;
    }
}
