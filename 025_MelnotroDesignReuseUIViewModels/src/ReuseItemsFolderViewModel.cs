using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.DesignReuse.Contracts.Enums;
using Melnotro.DesignReuse.Contracts.Interfaces.DataProviders;
using Melnotro.DesignReuse.Contracts.Interfaces.Services;

namespace Melnotro.DesignReuse.UI.ViewModels
{
    /// <summary>
    /// The panel's folder of one data provider: it holds a view model for each of the provider's
    /// items and is rebuilt from the provider after each load.
    /// </summary>
    public class ReuseItemsFolderViewModel : NotifyPropertyChangedBase
    {
        private readonly IDesignReuseUIService designReuseUiService;
        private readonly List<BaseReuseItemViewModel> allReuseItems = new List<BaseReuseItemViewModel>();

        public ReuseItemsFolderViewModel(IReuseItemsProvider dataProvider, IDesignReuseUIService designReuseUiService)
        {
            DataProvider = dataProvider;
            this.designReuseUiService = designReuseUiService;
        }

        public IReuseItemsProvider DataProvider { get; }
        public string Name => DataProvider.Name;
        public ConnectionType ConnectionType => DataProvider.ConnectionType;
        public IEnumerable<BaseReuseItemViewModel> AllReuseItems => allReuseItems;
        public int AllReuseItemsCount => allReuseItems.Count;

        public void Init()
        {
            SyncWithProvider();
        }

        /// <summary>
        /// Replaces the item view models with new ones for the items the provider holds now.
        /// </summary>
        public void SyncWithProvider()
        {
            allReuseItems.Clear();
            allReuseItems.AddRange(DataProvider.ReuseItems.Select(CreateItemViewModel));
            RaisePropertyChanged(nameof(AllReuseItemsCount));
        }

        private BaseReuseItemViewModel CreateItemViewModel(Contracts.Interfaces.Models.IReuseItem reuseItem)
        {
            if (DataProvider.ConnectionType == ConnectionType.File)
            {
                return new LocalReuseItemViewModel(reuseItem, DataProvider, designReuseUiService);
            }

            return new ServerReuseItemViewModel(reuseItem, DataProvider);
        }

        public bool HasItem(BaseReuseItemViewModel item) => allReuseItems.Contains(item);

        public bool IsProvider(IReuseItemsProvider dataProvider) => DataProvider == dataProvider;
    }
}
