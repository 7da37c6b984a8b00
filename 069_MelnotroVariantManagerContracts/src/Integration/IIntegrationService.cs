using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;

namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Bridge between the variant data and the Variants window: builds entity adapters and pushes
    /// change notifications.
    /// </summary>
    public interface IIntegrationService
    {
        /// <summary>
        /// The notification type tells the window whether the selection, an entity, display units
        /// or validation changed.
        /// </summary>
        void Notify(object sender, NotificationType notificationType, IVariantManagerEntity adapter);

        /// <summary>
        /// Создает адаптер для данной документа для определенного объекта сущности
        /// </summary>
        /// <param name="objectType">Требуемый объект сущности(вариант/группа)</param>
        /// <param name="document"><see cref="IVariantManagerDocument"/></param>
        /// <param name="repository">Доменный слой</param>
        /// <returns>Адаптер для варианта/группы</returns>
        IVariantManagerEntity ConstructEntityAdapter(ObjectType objectType, IVariantManagerDocument document, IVariantManagerRepository repository);

        /// <summary>
        /// Создает адаптер для данной документа для определенного объекта сущности
        /// </summary>
        /// <param name="objectType">Требуемый объект сущности(вариант/группа)</param>
        /// <param name="document"><see cref="IVariantManagerDocument"/></param>
        /// <param name="repository">Доменный слой</param>
        /// <param name="component">Компонент, который связан с текущим вариантом</param>
        /// <param name="variant">Текущий вариант</param>
        /// <param name="currentValue">Сущность модели <see cref="IVariantPart"/> компонента</param>
        /// <returns>Адаптер для варианта</returns>
        IVariantManagerEntity ConstructEntityAdapter(ObjectType objectType, IVariantManagerDocument document, IVariantManagerRepository repository,
            IVariantComponent component, IVariant variant, IVariantPart currentValue);

        /// <summary>
        /// Предоставляет коллекцию текущих выделенных сущностей
        /// </summary>
        /// <returns>Коллекция текущих выделенных сущностей</returns>
        IVariantManagerEntity[] GetSelectedEntities();
    }
}
