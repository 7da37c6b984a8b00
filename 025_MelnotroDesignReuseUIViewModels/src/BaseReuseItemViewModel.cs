using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Models;
using RT_ClientServerInterface;

namespace Melnotro.DesignReuse.UI.ViewModels
{
    /// <summary>
    /// One reuse item of a provider: its data for display, sorting and filtering, and the commands
    /// of its context menu, which each item kind carries out on its provider.
    /// </summary>
    public abstract class BaseReuseItemViewModel : NotifyPropertyChangedBase
    {
        protected BaseReuseItemViewModel(IReuseItem reuseItem, IReuseItemsProvider dataProvider)
        {
            ReuseItem = reuseItem;
            DataProvider = dataProvider;
            PlaceAsSnippetCommand = new SimpleCommand(PlaceAsSnippet, CanPlace);
            PlaceAsBlockCommand = new SimpleCommand(PlaceAsBlock, CanPlace);
            PropertiesCommand = new SimpleCommand(ShowProperties);
            DeleteCommand = new SimpleCommand(Delete);
        }

        public IReuseItem ReuseItem { get; }
        public IReuseItemsProvider DataProvider { get; }
        public string Name => ReuseItem.Name;
        public string Description => ReuseItem.Description;
        public double LastModifiedDate => ReuseItem.LastModifiedDate;
        public List<ISnippet> ModelList => ReuseItem.ModelList;
        public ISnippet CurrentModel => ModelList.FirstOrDefault();

        /// <summary>
        /// A snippet holds one model; a reuse block holds its schematic and PCB models.
        /// </summary>
        public bool IsSingleModel => ModelList.Count == 1;
        public TSnippetKind Kind => CurrentModel?.Kind ?? TSnippetKind.Unknown;

        public ObservableCollection<object> MenuItems { get; } = new ObservableCollection<object>();
        public ICommand PlaceAsSnippetCommand { get; }
        public ICommand PlaceAsBlockCommand { get; }
        public ICommand PropertiesCommand { get; }
        public ICommand DeleteCommand { get; }

        protected abstract void PlaceAsSnippet();
        protected abstract void PlaceAsBlock();
        protected abstract bool CanPlace();
        protected abstract void Delete();
        protected abstract void ShowProperties();
    }
}
