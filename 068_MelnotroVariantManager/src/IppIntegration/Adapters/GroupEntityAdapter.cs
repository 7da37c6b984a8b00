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

    }
}
