namespace Melnotro.VariantManager.Contracts.Integration
{
    /// <summary>
    /// Предоставляет коллекцию текущих выделенных сущностей
    /// </summary>
    public interface IVariantManagerEntitySource
    {
        /// <summary>
        /// Предоставляет коллекцию текущих выделенных сущностей
        /// </summary>
        /// <returns>Коллекция текущих выделенных сущностей</returns>
        IVariantManagerEntity[] GetSelectedEntities();
    }
}
