using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Groups
{
    /// <summary>
    /// One option of a group: a column of the group grid and a value of the variant grid.
    /// </summary>
    public class GroupOptionViewModel : ViewModelBase
    {
        private readonly IOption option;
        private bool isSelected;

        public GroupOptionViewModel(IOption option, GroupViewModel group, IMessenger messenger) : base(messenger)
        {
            this.option = option;
            Group = group;
        }

        public GroupViewModel Group { get; }

        public string Name => option?.Name;

        public GroupVariationKind VariationKind => option?.VariationKind ?? default(GroupVariationKind);

        public bool IsSelected
        {
            get => isSelected;
            set => Set(ref isSelected, value);
        }

        /// <summary>
        /// For a cell's custom option: the option that the customised cell came from.
        /// </summary>
        public IOption OriginalCustomOption { get; set; }

        public IOption GetSourceObject() => option;

        public void UpdateName() => OnPropertyChanged(nameof(Name));

        public override string ToString() => Name;
    }
}
