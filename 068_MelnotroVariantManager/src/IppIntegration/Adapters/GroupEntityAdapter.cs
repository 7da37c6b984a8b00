using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Integration;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.IppIntegration.Adapters
{
    /// <summary>
    /// Group entity adapter; all behaviour comes from BaseEntityAdapter, this type only adds the
    /// IGroupsEntity role.
    /// </summary>
    internal class GroupEntityAdapter : BaseEntityAdapter, IGroupsEntity
    {
        public GroupEntityAdapter(ObjectType objectType, IVariantManagerDocument document, IVariantManagerRepository repository, IMessenger messenger) : base(objectType, document, repository, messenger)
        {
        }

        // The group cell holds no chosen option or component: nothing of them is available.
        public string GetOptionName() => null;

        public void SetOptionName(string value)
        {
        }

        public bool GetIsVariantComponentAvailable() => false;

        public bool GetIsOptionAvailable() => false;

        public bool GetIsComponentAvailable() => false;

        public int GetComponentParametersCount() => 0;

        public IComponentParameter GetComponentParameter(int index) => null;

        /// <summary>
        /// An option name is in use when any group of the document has an option of that name.
        /// </summary>
        public bool IsNameInUse(string name) => Document.Groups.Any(group => group.Options.Any(option => option.Name == name));
    }
}
