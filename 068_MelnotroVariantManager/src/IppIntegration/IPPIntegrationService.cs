/*
 * Keeps the selection that the properties panel reads and refreshes the panel when it changes.
 * Notify is called directly, or through the messenger when an UpdatePropertiesViewMessage arrives,
 * which counts as an entity change. A selection change replaces the selection, any other notice
 * refreshes the adapter's values, and the panel is shown again in both cases. The service also
 * builds entity adapters: a group adapter for groups and a variant adapter for every other type.
 */
using System;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.IppIntegration.Adapters;
using Melnotro.VariantManager.IppIntegration.Messages;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.IppIntegration
{
    /// <summary>
    /// Keeps the entity selected in the views for the properties panel, which reads it through the
    /// server document, and shows the panel again when the entity changes.
    /// </summary>
    internal sealed class IPPIntegrationService : IIntegrationService
    {
        private readonly IMessenger messenger;
        private IVariantManagerEntity[] selectedEntities = Array.Empty<IVariantManagerEntity>();

        public IPPIntegrationService(IMessenger messenger)
        {
            this.messenger = messenger;
            // A sender that is not an entity gives a null adapter: nothing is refreshed, but the
            // panel is still shown.
            messenger.Register<UpdatePropertiesViewMessage>(this, message =>
                Notify(message.Sender, NotificationType.EntityChanged, message.Sender as IVariantManagerEntity));
        }

        public void Notify(object sender, NotificationType notificationType, IVariantManagerEntity adapter)
        {
            if (notificationType == NotificationType.SelectionChanged)
            {
                // The array is replaced, never changed in place, so an array handed out earlier
                // keeps the old selection; a null adapter clears the selection.
                selectedEntities = adapter == null ? Array.Empty<IVariantManagerEntity>() : new[] { adapter };
            }
            else
            {
                adapter?.UpdateValues();
            }

            DxpHelper.DisplayPropertiesPanel();
        }

        public IVariantManagerEntity ConstructEntityAdapter(ObjectType objectType, IVariantManagerDocument document, IVariantManagerRepository repository)
        {
            // Passes null for the component, the variant and the current value.
            return ConstructEntityAdapter(objectType, document, repository, null, null, null);
        }

        public IVariantManagerEntity ConstructEntityAdapter(ObjectType objectType, IVariantManagerDocument document, IVariantManagerRepository repository,
            IVariantComponent component, IVariant variant, IVariantPart currentValue)
        {
            if (objectType == ObjectType.Group)
            {
                var groupAdapter = new GroupEntityAdapter(objectType, document, repository, messenger);
                groupAdapter.Initialize();
                return groupAdapter;
            }

            // Every object type other than Group gets a variant adapter.
            var variantAdapter = new VariantEntityAdapter(objectType, document, repository, messenger);
            variantAdapter.Initialize(component, variant, currentValue);
            return variantAdapter;
        }

        public IVariantManagerEntity[] GetSelectedEntities() => selectedEntities;
    }
}
