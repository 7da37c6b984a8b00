/*
 * Shows the document's groups as group view models and rebuilds the whole list when it loads and
 * whenever a group is added or removed. The repository, the UI service and the messenger are
 * passed on to each group view model.
 */
using System.Threading.Tasks;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Melnotro.VariantManager.UI.Messages;
using Melnotro.VariantManager.UI.Models.Enums;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Groups
{
    /// <summary>
    /// The groups view: a group view model for each group of the document.
    /// </summary>
    public sealed class GroupsViewModel : BaseItemsViewModel<GroupViewModel>, IContentViewModel
    {
        private readonly IVariantManagerDocument document;
        private readonly IVariantManagerRepository repository;
        private readonly IUIService uiService;

        public GroupsViewModel(IVariantManagerDocument document, IVariantManagerRepository repository, IUIService uiService, IMessenger messenger)
            : base(messenger)
        {
            this.document = document;
            this.repository = repository;
            this.uiService = uiService;
            // Both messages trigger a full rebuild rather than an incremental change.
            messenger.Register<GroupAddedMessage>(this, message => Refresh());
            messenger.Register<GroupRemovedMessage>(this, message => Refresh());
        }

        public ViewMode Id => ViewMode.Groups;

        /// <summary>
        /// The enum name, so the title reads Groups.
        /// </summary>
        public override string Title => Id.ToString();

        public IMainViewModel MainViewModel { get; set; }

        /// <summary>
        /// Runs synchronously and returns a task that has already finished.
        /// </summary>
        public Task LoadData()
        {
            Refresh();
            return Task.CompletedTask;
        }

        public void UnloadData()
        {
            Items.Clear();
        }

        private void Refresh()
        {
            // Clearing first drops every earlier view model, so each group appears once, in the
            // document's order.
            Items.Clear();
            foreach (var group in document.Groups)
            {
                Items.Add(new GroupViewModel(document, repository, uiService, group, Messenger));
            }
        }
    }
}
