using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melnotro.Controls.Wpf;
using Melnotro.VariantManager.Contracts.Arguments;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.Helpers;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Melnotro.VariantManager.UI.Messages;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels
{
    /// <summary>
    /// The document's shell: loads the project's variants into the content views and carries out
    /// the save commands the server document runs through the command proxy.
    /// </summary>
    public sealed class MainViewModel : ViewModelBase, IMainViewModel
    {
        private readonly IVariantManagerRepository repository;
        private readonly IVariantManagerDocument document;
        private IContentViewModel currentView;
        private string currentUiTheme;
        private bool isLoaded;

        public MainViewModel(IEnumerable<IContentViewModel> views, ICommandProxyManager commandProxy, IVariantManagerRepository repository,
            IVariantManagerDocument document, IMessenger messenger)
            : base(messenger)
        {
            this.repository = repository;
            this.document = document;
            CommandProxy = commandProxy;
            Views = new ObservableCollectionEx<IContentViewModel>();
            foreach (var view in views.OrderBy(view => view.Id))
            {
                view.MainViewModel = this;
                Views.Add(view);
            }

            CurrentView = Views.FirstOrDefault();
            commandProxy.RegisterCommand(Consts.CommandProxyManagerCommands.SaveCommand, new SimpleCommand(() => repository.SaveToProject(document)));
            commandProxy.RegisterCommand(Consts.CommandProxyManagerCommands.SaveToFileCommand, new SimpleCommand(SaveToTxt));
            messenger.Register<ViewStateIsOutdatedMessage>(this, message => Reload());
        }

        public string CurrentUiTheme
        {
            get => currentUiTheme;
            set => Set(ref currentUiTheme, value);
        }

        public bool IsLoaded
        {
            get => isLoaded;
            set => Set(ref isLoaded, value);
        }

        public IContentViewModel CurrentView
        {
            get => currentView;
            set => Set(ref currentView, value);
        }

        public ObservableCollectionEx<IContentViewModel> Views { get; }

        public ICommandProxyManager CommandProxy { get; }

        /// <summary>
        /// Reads the project's parameters, components and then their variants, and fills the views.
        /// </summary>
        public async void LoadData()
        {
            await repository.LoadData(document);
            await repository.GetComponents(document);
            repository.ImportFromProject(document);
            await LoadViews();
        }

        public void UnloadData()
        {
            foreach (var view in Views)
            {
                view.UnloadData();
            }

            IsLoaded = false;
        }

        /// <summary>
        /// The project changed: its groups and components are merged into the document, whose
        /// edited variants stay, and the views are filled again.
        /// </summary>
        private async void Reload()
        {
            UnloadData();
            await repository.UpdateState(document);
            await LoadViews();
        }

        /// <summary>
        /// Once the views are filled, the server document takes the project's state as synchronized.
        /// </summary>
        private async Task LoadViews()
        {
            foreach (var view in Views)
            {
                await view.LoadData();
            }

            IsLoaded = true;
            Messenger.Send(new ViewStateIsSynchronizedMessage(this));
        }

        /// <summary>
        /// One line a component, ordered by designator, with a column a variant that holds the
        /// variant's name where the component is fitted in it.
        /// </summary>
        private void SaveToTxt()
        {
            var variants = document.Variants.ToArray();
            var lines = document.Components
                .OrderBy(component => component.Designator, repository.GetGroupComparer())
                .Select(component => new SaveVariantArg
                {
                    ComponentName = component.Name,
                    Designator = component.Designator,
                    Variants = variants.Select(variant =>
                        component.VariantToPartMapping.TryGetValue(variant, out var part) && part?.Kind == VariationKind.NotFitted
                            ? string.Empty
                            : variant.Name).ToList()
                })
                .ToArray();
            repository.SaveToTxt(lines, variants.Select(variant => variant.Name).ToArray());
        }
    }
}
