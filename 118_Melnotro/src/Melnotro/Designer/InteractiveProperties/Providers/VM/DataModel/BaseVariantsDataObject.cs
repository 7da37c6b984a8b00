/*
 * Serves variant-manager state for a data object in the Variants domain. The parent object is cast
 * to IVariantManagerEntity, and each count falls back to 0 when the parent is missing or of
 * another type. Project parameters are wrapped once, on first read, and then cached.
 */
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers;

using Melnotro.VariantManager.Contracts.Integration;



namespace Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel
{
    public abstract class BaseVariantsDataObject : BaseDataObject
    {
        /// <summary>
        /// Only ProjectParameters assigns this field, so after the first read the same array is
        /// returned for this object's lifetime.
        /// </summary>
        private IReadOnlyCollection<IProjectParameterWrapper> projectParameters;


        protected BaseVariantsDataObject()
        {
        }

        protected BaseVariantsDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        {
        }


        /// <summary>
        /// The `as` cast gives null for a parent that isn't an IVariantManagerEntity, so every
        /// count below then reads 0.
        /// </summary>
        protected new IVariantManagerEntity ParentObject => base.ParentObject as IVariantManagerEntity;


        public override DataObjectDomain GetDomain()
        {
            return DataObjectDomain.Variants;
        }

        public int VariantsCount => ParentObject?.GetState_VariantsCount() ?? 0;
        public int ComponentsCount => ParentObject?.GetState_ComponentsCount() ?? 0;
        public int VariedComponentsCount => ParentObject?.GetState_VariedComponentsCount() ?? 0;
        public int GroupsCount => ParentObject?.GetState_GroupsCount() ?? 0;
        public int OptionsCount => ParentObject?.GetState_OptionsCount() ?? 0;
        public int NotInGroupCount => ParentObject?.GetState_NotInGroupCount() ?? 0;

        /// <summary>
        /// An empty result is still non-null, so it is cached too and not rebuilt.
        /// </summary>
        public IReadOnlyCollection<IProjectParameterWrapper> ProjectParameters => projectParameters ?? (projectParameters = GetProjectParameters());

        private IReadOnlyCollection<IProjectParameterWrapper> GetProjectParameters()
        {
            List<IProjectParameterWrapper> wrappers = new List<IProjectParameterWrapper>();

            int projectParametersCount = ParentObject?.GetState_ProjectParametersCount() ?? 0;

            for (int i = 0; i < projectParametersCount; i++)
            {
                IProjectParameter projectPptionsParameter = ParentObject?.GetState_ProjectParameter(i);

                // Null entries are skipped and order is kept: with a count of 3 and index 1 null,
                // the result holds the wrappers for indexes 0 and 2.
                if(projectPptionsParameter != null)
                {
                    ProjectParameterWrapper projectParameterWrapper = new ProjectParameterWrapper(projectPptionsParameter);
                    wrappers.Add(projectParameterWrapper); 
                }
            }
            // The list is returned as an array, so callers get a fixed-size copy rather than the
            // list being built.
            return wrappers.ToArray();
        }
    }
}
