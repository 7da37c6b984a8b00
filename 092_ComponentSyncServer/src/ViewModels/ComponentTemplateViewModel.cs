using System.Collections.Generic;
using System.Linq;
using LibraryMigrator.Engine.Interfaces;

namespace ComponentSync.Server.ViewModels
{
    /// <summary>
    /// A component template a table's components may be made from, or the entry for none.
    /// </summary>
    public class ComponentTemplateViewModel
    {
        private ComponentTemplateViewModel(ComponentTemplateInfo componentTemplateInfo)
        {
            ComponentTemplateInfo = componentTemplateInfo;
        }

        public ComponentTemplateInfo ComponentTemplateInfo { get; }

        /// <summary>
        /// The entry for none first, then the server's templates.
        /// </summary>
        public static List<ComponentTemplateViewModel> GetAvailable(IServerDataProvider serverDataProvider) =>
            new[] { new ComponentTemplateViewModel(null) }
                .Concat(serverDataProvider.GetComponentTemplateList().Select(t => new ComponentTemplateViewModel(new ComponentTemplateInfo(t.RevisionGuid))))
                .ToList();
    }
}
