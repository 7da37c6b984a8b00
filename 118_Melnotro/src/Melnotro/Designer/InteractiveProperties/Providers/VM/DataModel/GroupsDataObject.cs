/*
 * Data object for a groups entity, with the ObjectId under which the factory files it. Option and
 * availability members forward to the parent entity and return null or false when there is none.
 * The component parameters are wrapped once and cached.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.VariantManager.Contracts.Integration;
using ComponentParameterWrapper = InteractiveProperties.Providers.VM.DataModel.Wrappers.ComponentParameterWrapper;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.DataModel
{
    public class GroupsDataObject : BaseVariantsDataObject
    {
        private IReadOnlyCollection<ComponentParameterWrapper> componentParameters;

        public GroupsDataObject()
        {
        }

        public GroupsDataObject(IGroupsEntity parentObject, IDataObjectHelper dataObjectHelper) : base(
            parentObject, dataObjectHelper)
        {
        }

        /// <summary>
        /// This value must equal the groups entity-type number so that
        /// CreateDataObjectFromExternalObject maps to this class.
        /// </summary>
        public override int ObjectId => 1;

        public string OptionName
        {
            get => ParentObject?.GetOptionName();
            set => ParentObject?.SetOptionName(value);
        }

        public bool IsVariantComponentAvailable => ParentObject?.GetIsVariantComponentAvailable() ?? false;

        public bool IsOptionAvailable => ParentObject?.GetIsOptionAvailable() ?? false;

        public bool IsComponentAvailable => ParentObject?.GetIsComponentAvailable() ?? false;

        /// <summary>
        /// This hides the base property. It gives null when the parent is not an IGroupsEntity,
        /// which turns every forwarding member into its fallback value.
        /// </summary>
        protected new IGroupsEntity ParentObject => base.ParentObject as IGroupsEntity;

        /// <summary>
        /// Built on first read and then reused. Later changes to the parent's parameter count are
        /// not reflected here.
        /// </summary>
        public IReadOnlyCollection<ComponentParameterWrapper> ComponentParameters =>
            componentParameters ?? (componentParameters = GetComponentParameters());

        private IReadOnlyCollection<ComponentParameterWrapper> GetComponentParameters()
        {
            var componentParametersResult = new List<ComponentParameterWrapper>();

            // With no parent, an empty list is returned, and it is cached like any other result.
            if (ParentObject == null)
                return componentParametersResult;

            // Each index up to the reported count gets its own wrapper, in the parent's order.
            var count = ParentObject.GetComponentParametersCount();
            for (var i = 0; i < count; i++)
            {
                var parameter = ParentObject.GetComponentParameter(i);
                componentParametersResult.Add(new ComponentParameterWrapper(parameter));
            }

            return componentParametersResult;
        }

        public bool IsNameInUse(string value) => ParentObject?.IsNameInUse(value) ?? false;
    }
}
