namespace Melnotro.VariantManager.Contracts.Services
{
    /// <summary>
    /// Некоторый сервис-поставщик, который регистрирует сервисы в WindsorContainer
    /// </summary>
    public interface IContainerServiceProvider
    {
        /// <summary>
        /// Выполняет регистрацию сервисов для данного поставщика
        /// </summary>
        /// <param name="containerBuilder">Любой сервис-поставщик, желательно типа WindsorContainer</param>
        void Register(object containerBuilder);
    }
}
