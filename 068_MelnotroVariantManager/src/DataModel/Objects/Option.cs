/*
 * Models a named option with a group variation kind, offers two shared predefined instances, and
 * raises ValuesChanged when a caller reports a new variant part for a group component.
 */
using System;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.EventArgs;
using Melnotro.VariantManager.UI.Properties;

namespace Melnotro.VariantManager.DataModel.Objects
{
    public class Option : IOption
    {
        /// <summary>
        /// Runs the name-only constructor first, then sets VariationKind, which otherwise keeps the
        /// enum's default value.
        /// </summary>
        public Option(string name, GroupVariationKind variationKind) : this(name) =>
            VariationKind = variationKind;

        public Option(string name)
        {
            Name = name;
        }

        public event EventHandler<OptionValueChangedEventArgs> ValuesChanged;
        /// <summary>
        /// Created once and shared, so any internal change to its Name or VariationKind is seen
        /// everywhere.
        /// </summary>
        public static Option Fitted { get; } = new Option(Resources.ComponentsView_Predefined_Fitted, GroupVariationKind.FullyFitted);
        public static Option Custom { get; } = new Option(Resources.ComponentsView_Predefined_CustomGroup, GroupVariationKind.Custom);
        public string Name { get; internal set; }
        public GroupVariationKind VariationKind { get; internal set; }

        /// <summary>
        /// Does nothing when there are no subscribers; handlers get this option as sender.
        /// </summary>
        public void OnValuesChanged(IGroupComponent groupComponent, IVariantPart newValue) =>
            ValuesChanged?.Invoke(this, new OptionValueChangedEventArgs(groupComponent, newValue));
    }
}
