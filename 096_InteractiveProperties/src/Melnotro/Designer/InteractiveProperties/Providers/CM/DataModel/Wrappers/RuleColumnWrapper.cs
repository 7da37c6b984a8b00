/*
 * Presents a rule column as a row of a two-level column list. A column made without a group is a
 * group row itself, and a column under a group is hidden while that group is folded. Folding is
 * held in the wrapper, while visibility is read from and written to the entity by column name on
 * every access; each kind of change raises its own event.
 */
using System;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers
{
    /// <summary>
    /// A rule column; its visibility is kept by the document, its folding by the panel.
    /// </summary>
    public class RuleColumnWrapper : BaseWrapper<string>, IRuleColumnWrapper
    {
        private readonly RuleColumnWrapper group;
        private readonly IConstraintsManagerEntity entity;
        private bool isExpanded;

        public RuleColumnWrapper(string name, RuleColumnWrapper group, IConstraintsManagerEntity entity)
            : base(name, name)
        {
            this.group = group;
            this.entity = entity;
        }

        public string Name => WrappedObject;

        public bool IsGroup => group == null;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                    return;

                isExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanded));
                ExpandedChanged?.Invoke(this, value);
            }
        }

        public bool IsVisible
        {
            get => entity.GetIsColumnVisible(Name);
            set
            {
                // Compares with the entity's current value, so writing the same visibility makes
                // no entity call, notification or event.
                if (IsVisible == value)
                    return;

                entity.SetIsColumnVisible(Name, value);
                NotifyPropertyChanged(nameof(IsVisible));
                VisibilityChanged?.Invoke(this, value);
            }
        }

        public bool Hidden => group != null && !group.IsExpanded;

        public event EventHandler<bool> ExpandedChanged;

        public event EventHandler<bool> VisibilityChanged;
    }
}
