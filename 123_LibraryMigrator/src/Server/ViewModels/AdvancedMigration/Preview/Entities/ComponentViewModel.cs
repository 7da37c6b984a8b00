/*
 * Pairs one ServerComponent with the server data provider. Both are given to the constructor and
 * kept in read-only fields.
 */
namespace LibraryMigrator.Server.ViewModels.AdvancedMigration.Preview.Entities
{
    public class ComponentViewModel
    {
        private readonly Engine.ServerComponent component;
        private readonly Engine.Interfaces.IServerDataProvider serverDataProvider;

        public ComponentViewModel(Engine.ServerComponent component, Engine.Interfaces.IServerDataProvider serverDataProvider)
        {
            this.component = component;
            this.serverDataProvider = serverDataProvider;
        }
    }
}
