/*
 * Represents one component as a grid row whose cells show the part it takes in each variant
 * column. An edit reaches SetValue, which hands the chosen part to ApplyValue. ApplyValue rebuilds
 * the cell, writes the part and option to the repository and announces the document change.
 * SetGroup records the group row from outside, and each cell's edit list offers every part the
 * repository has.
 */
using System;
using System.Collections;
using System.Linq;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Objects;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.UI.Controls.Grids;
using Melnotro.VariantManager.UI.Messages;
using Melnotro.VariantManager.UI.Models.Enums;
using Melnotro.VariantManager.UI.ViewModels.Common;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Variants
{
    /// <summary>
    /// A component row of the variant grid: the part it takes in each variant.
    /// </summary>
    public sealed class VariantComponentViewModel : BaseVariantComponent
    {
        private readonly IVariantComponent component;

        public VariantComponentViewModel(IVariantManagerDocument document, IVariantManagerRepository repository, IVariantComponent component,
            IUIService uiService, IMessenger messenger)
            : base(document, repository, uiService, messenger)
        {
            this.component = component;
        }

        public override string Designator => component?.Designator;

        public override string Name => component?.Name;

        public override VariantComponentKind Kind => VariantComponentKind.Component;

        public VariantComponentGroupViewModel Group { get; private set; }

        public IVariantComponent GetSourceObject() => component;

        public void SetGroup(VariantComponentGroupViewModel group) => Group = group;

        public override void SetValue(MappedValue cellData, object value, bool notifyValueChanged = true)
        {
            // Only a part view model is accepted; any other value, including null, leaves both the
            // cell and the data unchanged.
            if (value is VariantPartViewModel part)
            {
                // The variant comes from the cell's column. No option is passed, so the repository
                // gets null as this component's option in that variant.
                ApplyValue(cellData, (cellData.ColumnBinding as VariantViewModel)?.GetSourceObject(), part.GetSourceObject(), null, notifyValueChanged, true);
                cellData.IsGroupValue = false;
            }
        }

        /// <summary>
        /// Shows the part in the cell and, when updateData is set, stores the part and the option
        /// chosen for the variant; notifyValueChanged marks the document modified.
        /// </summary>
        public void ApplyValue(MappedValue cellData, IVariant variant, IVariantPart variantPart, IOption option, bool notifyValueChanged, bool updateData)
        {
            // A null part empties the cell; otherwise a fresh view model wraps the part's source
            // object.
            cellData.Value = variantPart == null ? null : new VariantPartViewModel(variantPart, Messenger);
            if (updateData && variant != null)
            {
                Repository.SetVariantForComponent(component, variant, variantPart);
                Repository.SetOptionForVariantComponent(component, variant, option);
            }

            if (notifyValueChanged)
            {
                Messenger?.Send(new DocumentModifiedMessage(this, true));
            }
        }

        public override void AddVariant(VariantViewModel variant) => Items.Add(variant);

        public override void DeleteVariant(VariantViewModel variant) => Items.Remove(variant);

        public override bool ContainsSearchValue(string text)
        {
            // Matches a case-insensitive substring of the designator or the name, reading a
            // missing one as empty. An empty search text matches every row, since IndexOf returns
            // 0 for it.
            return (Designator ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 ||
                   (Name ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        internal override IList GetAvailableValues(MappedValue cellData)
        {
            // The cell is not consulted: every cell offers all parts, each wrapped in a new view
            // model on every call.
            return Repository.GetPartsOptions().Select(part => new VariantPartViewModel(part, Messenger)).ToList();
        }
    }
}
