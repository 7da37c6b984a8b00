using System;
using System.Collections;
using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.UI.Controls.Grids;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Melnotro.VariantManager.UI.ViewModels.Common;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Groups
{
    /// <summary>
    /// One member of a group: a row of the group grid, with a part for each option.
    /// </summary>
    public class GroupComponentViewModel : ViewModelBase
    {
        private readonly IVariantManagerRepository repository;
        private readonly IGroupComponent component;

        public GroupComponentViewModel(IVariantManagerRepository repository, IGroupComponent component, IMessenger messenger) : base(messenger)
        {
            this.repository = repository;
            this.component = component;
        }

        public string Name => component?.Name;

        public string Designator => component?.Designator;

        public bool IsMissing => component?.IsMissing ?? false;

        public IGroupComponent GetSourceObject() => component;

        public bool ContainsSearchValue(string text)
        {
            return (Designator ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 ||
                   (Name ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The parts a cell of this row can take.
        /// </summary>
        public IList GetAvailableValues(MappedValue cellData)
        {
            return repository.GetPartsOptions().Select(part => new VariantPartViewModel(part, Messenger)).ToList();
        }

        /// <summary>
        /// A new option starts with the part the repository gives the component for it.
        /// </summary>
        public void AddOption(GroupOptionViewModel option)
        {
            var source = option.GetSourceObject();
            repository.SetOptionVariantForComponent(component, source, repository.GetOptionVariantForComponent(component, source));
        }

        /// <summary>
        /// The option's column is gone: the row's cells are read again.
        /// </summary>
        public void DeleteOption(GroupOptionViewModel option)
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
