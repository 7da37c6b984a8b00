/*
 * Data object for a single variant entity, used by the properties view. Nearly every member
 * forwards to the parent IVariantsEntity. When there is no parent, getters fall back to null or
 * false, except the two overwrite flags, which default to true, and setters or actions do nothing.
 * Component and variant parameter lists are wrapped lazily and cached. Delete and export calls
 * unwrap wrappers back to the entity's own parameter objects before passing them on.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.VM.DataModel.Wrappers;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers;
using Melnotro.VariantManager.Contracts.Integration;
using ComponentParameterWrapper = InteractiveProperties.Providers.VM.DataModel.Wrappers.ComponentParameterWrapper;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel
{
    public class VariantsDataObject : BaseVariantsDataObject
    {
        private IReadOnlyCollection<ComponentParameterWrapper> componentParameters;
        private IReadOnlyCollection<VariantParameterWrapper> variantParameters;

        public VariantsDataObject()
        {
        }

        public VariantsDataObject(
            IVariantsEntity parentObject,
            IDataObjectHelper dataObjectHelper) : base(parentObject, dataObjectHelper)
        {
        }

        /// <summary>
        /// This must equal the variants entity-type number so that the factory's lookup in
        /// CreateDataObjectFromExternalObject resolves to this class.
        /// </summary>
        public override int ObjectId => 0;

        /// <summary>
        /// This hides the base property. A parent of any other type reads as null, so all members
        /// fall back to their defaults.
        /// </summary>
        protected new IVariantsEntity ParentObject => base.ParentObject as IVariantsEntity;

        public bool IsVariantComponentAvailable => ParentObject?.GetIsVariantComponentAvailable() ?? false;

        public bool IsVariantAvailable => ParentObject?.GetIsVariantAvailable() ?? false;

        public bool IsComponentAvailable => ParentObject?.GetIsComponentAvailable() ?? false;

        public bool IsInNotFittedState => ParentObject?.GetIsInNotFittedState() ?? false;

        /// <summary>
        /// Cached after the first read. Later changes in the parent's parameter count are not
        /// reflected by this class.
        /// </summary>
        public IReadOnlyCollection<ComponentParameterWrapper> ComponentParameters =>
            componentParameters ?? (componentParameters = GetComponentParameters());

        private IReadOnlyCollection<ComponentParameterWrapper> GetComponentParameters()
        {
            var componentParametersResult = new List<ComponentParameterWrapper>();

            if (ParentObject == null)
                return componentParametersResult;

            var count = ParentObject.GetComponentParametersCount();
            for (var i = 0; i < count; i++)
            {
                var parameter = ParentObject.GetComponentParameter(i);
                var parameterWrapper = new ComponentParameterWrapper(parameter);
                componentParametersResult.Add(parameterWrapper);
            }

            return componentParametersResult;
        }

        /// <summary>
        /// Built once and cached as well. AddVariantParameter and DeleteVariantParameters change
        /// the parent entity but not this cached list.
        /// </summary>
        public IReadOnlyCollection<VariantParameterWrapper> VariantParameters =>
            variantParameters ?? (variantParameters = GetVariantParameters());

        private IReadOnlyCollection<VariantParameterWrapper> GetVariantParameters()
        {
            var variantParametersResult = new List<VariantParameterWrapper>();

            if (ParentObject == null)
                return variantParametersResult;

            // Wrappers are created in index order, from 0 to count minus 1. A count of zero or
            // less gives an empty list.
            var count = ParentObject.GetVariantParametersCount();
            for (var i = 0; i < count; i++)
            {
                var parameter = ParentObject.GetVariantParameter(i);
                variantParametersResult.Add(new VariantParameterWrapper(parameter));
            }

            return variantParametersResult;
        }

        public string VariantName
        {
            get => ParentObject?.GetVariantName();
            set => ParentObject?.SetVariantName(value);
        }

        public bool OverwriteSchematicSymbol
        {
            // With no parent this reads true, unlike the other flags, which read false.
            get => ParentObject?.GetOverwriteSchematicSymbol() ?? true;
            set => ParentObject?.SetOverwriteSchematicSymbol(value);
        }

        public bool OverwritePcbFootprint
        {
            get => ParentObject?.GetOverwritePcbFootprint() ?? true;
            set => ParentObject?.SetOverwritePcbFootprint(value);
        }

        public bool AllowForFabricationOutputs
        {
            get => ParentObject?.GetAllowForFabricationOutputs() ?? false;
            set => ParentObject?.SetAllowForFabricationOutputs(value);
        }

        public bool IsPasteMaskForVariantsAvailable => ParentObject?.IsPasteMaskForVariantsAvailable() ?? false;

        public bool AllowForPasteMask
        {
            get => ParentObject?.GetAllowForPasteMask() ?? false;
            set => ParentObject?.SetAllowForPasteMask(value);
        }

        public string ComponentName => ParentObject?.GetComponentName();

        public void AddVariantParameter()
        {
            ParentObject?.AddVariantParameter();
        }

        /// <summary>
        /// The wrappers are unwrapped to their IVariantParameter. A wrapper around some other
        /// object becomes a null entry in the array. ToArray runs the projection immediately, so
        /// the sequence is enumerated once.
        /// </summary>
        public void DeleteVariantParameters(IEnumerable<IVariantParameterWrapper> currentVariantParameters)
        {
            ParentObject?.DeleteVariantParameters(currentVariantParameters
                                                  .Select(parameterWrapper =>
                                                      parameterWrapper.WrappedObject as IVariantParameter)
                                                  .ToArray());
        }

        public bool IsNameInUse(string newName) => ParentObject?.IsNameInUse(newName) ?? false;

        public void ShowQuickReport(object dataSource)
        {
            ParentObject?.ShowQuickReport(dataSource);
        }

        /// <summary>
        /// The selected wrappers are mapped back to the underlying IComponentParameter objects in
        /// the same order. A null array throws here, before the null check on the parent has any
        /// effect.
        /// </summary>
        public void ExportSelectedParameters(IComponentParameterWrapper[] parameters)
        {
            ParentObject?.ExportSelectedParameters(parameters
                                                   .Select(x => x.WrappedObject as IComponentParameter)
                                                   .ToArray());
        }
        
        public void UpdateValuesFromLibrary()
        {
            ParentObject?.UpdateValuesFromLibrary();
        }
    }
}
