/*
 * Builds and keeps the variants grid. LoadData turns the document's variants into columns and its
 * groups and components into rows, and fills one cell per row and column in VariantsValues from
 * each component's variant-to-part mapping. Adding or deleting a variant goes through the
 * repository first and changes the grid only when that succeeds. Messages keep the grid current: a
 * renamed variant refreshes its column header, and a changed component variation rewrites one
 * cell. Notify passes the current cell to the properties panel, and UnloadData clears everything
 * before a later load.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.Integration;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.UI.Controls.Grids;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Melnotro.VariantManager.UI.Messages;
using Melnotro.VariantManager.UI.Models.Enums;
using Melnotro.VariantManager.UI.Properties;
using Melnotro.VariantManager.UI.ViewModels.Common;
using Melnotro.VariantManager.UI.ViewModels.Groups;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Variants
{
    /// <summary>
    /// The variants view: a column for each variant, a row for each group and component, and in
    /// each cell the part the component takes in the variant. The current cell goes to the
    /// properties panel.
    /// </summary>
    public sealed class VariantsViewModel : BaseItemsViewModel<BaseVariantComponent>, IContentViewModel, IIntegrationSource
    {
        private readonly IVariantManagerDocument document;
        private readonly IVariantManagerRepository repository;
        private readonly IUIService uiService;
        private readonly IIntegrationService integrationService;
        private ICommand addVariantCommand;
        private ICommand deleteVariantCommand;

        public VariantsViewModel(IVariantManagerDocument document, IVariantManagerRepository repository, IUIService uiService,
            IIntegrationService integrationService, IMessenger messenger)
            : base(messenger)
        {
            this.document = document;
            this.repository = repository;
            this.uiService = uiService;
            this.integrationService = integrationService;
            // Only the column whose source is the renamed variant refreshes; a variant without a
            // column is ignored.
            messenger.Register<VariantChangedMessage>(this, message => Variants.FirstOrDefault(variant => variant.GetSourceObject() == message.Variant)?.UpdateName());
            messenger.Register<ComponentVariationChanged>(this, OnComponentVariationChanged);
        }

        public ViewMode Id => ViewMode.Variants;

        /// <summary>
        /// The title is the enum member's name.
        /// </summary>
        public override string Title => Id.ToString();

        public IMainViewModel MainViewModel { get; set; }

        public ObservableCollectionEx<VariantViewModel> Variants { get; } = new ObservableCollectionEx<VariantViewModel>();

        public MappedValueCollection VariantsValues { get; } = new MappedValueCollection();

        /// <summary>
        /// The command is created on first use and then reused, so bindings always see the same
        /// instance.
        /// </summary>
        public ICommand AddVariantCommand => addVariantCommand ?? (addVariantCommand = new SimpleCommand(AddVariant));

        /// <summary>
        /// The view hands the variant's column as the parameter.
        /// </summary>
        public ICommand DeleteVariantCommand => deleteVariantCommand ?? (deleteVariantCommand = new RelayCommand<VariantViewModel>(DeleteVariant, variant => variant != null));

        public async Task LoadData()
        {
            // The repository is awaited before any column or row is made, so the grid is filled
            // only once the components are known.
            var components = await repository.GetComponents(document);
            foreach (var variant in document.Variants)
            {
                Variants.Add(new VariantViewModel(variant, Messenger));
            }

            var rows = components.Select(component => new VariantComponentViewModel(document, repository, component, uiService, Messenger)).ToList();
            // Group rows go into Items first, so they come before all component rows; each group
            // row takes the components its group lists.
            foreach (var group in document.Groups)
            {
                var groupRow = new VariantComponentGroupViewModel(document, repository, group, VariantsValues, uiService, Messenger);
                Items.Add(groupRow);
                var members = group.Components.Select(member => member.Identity).ToList();
                // Membership is matched by Identity, not by object reference, and rows that
                // already have a Group are skipped.
                foreach (var row in rows.Where(row => row.Group == null && members.Contains(row.GetSourceObject().Identity)))
                {
                    groupRow.AddChildComponent(row);
                }
            }

            // Every component row, grouped or not, is also added to Items and gets a cell for each
            // column.
            foreach (var row in rows)
            {
                Items.Add(row);
                foreach (var variant in Variants)
                {
                    row.AddVariant(variant);
                    // Cells are keyed by column and row, so an existing cell is reused rather than
                    // duplicated.
                    var cell = VariantsValues.ReturnIfExistAddIfNot(variant, row);
                    // A variant missing from the mapping leaves part null, which shows as an empty
                    // cell.
                    row.GetSourceObject().VariantToPartMapping.TryGetValue(variant.GetSourceObject(), out var part);
                    cell.Value = part == null ? null : new VariantPartViewModel(part, Messenger);
                }
            }
        }

        /// <summary>
        /// Hands the properties panel an adapter of the component, variant and part of the current
        /// cell; all null clears the selection.
        /// </summary>
        public void Notify(object component = null, object variant = null, object part = null)
        {
            // With neither a component nor a variant, the adapter is null, which clears the panel
            // even if a part is given; arguments of other types reach the adapter as null.
            var adapter = component == null && variant == null
                ? null
                : integrationService.ConstructEntityAdapter(ObjectType.Variant, document, repository,
                    (component as VariantComponentViewModel)?.GetSourceObject(), (variant as VariantViewModel)?.GetSourceObject(),
                    (part as VariantPartViewModel)?.GetSourceObject());
            integrationService.Notify(this, NotificationType.SelectionChanged, adapter);
        }

        /// <summary>
        /// Adds a variant, named as the groups view names a new option ("Variant", else "Variant1",
        /// "Variant2"..., ignoring case), as a column of every component row.
        /// </summary>
        private void AddVariant()
        {
            var name = GroupViewModel.GetDefaultName(Variants.Select(variant => variant.Name), Resources.VariantView_Variant_Add_DefaultName);
            var model = repository.AddVariant(document, name);
            // A null model means the repository added nothing, and the grid stays unchanged.
            if (model != null)
            {
                var variant = new VariantViewModel(model, Messenger);
                Variants.Add(variant);
                // Only component rows receive the new column here; group rows are not touched.
                foreach (var row in Items.OfType<VariantComponentViewModel>())
                {
                    row.AddVariant(variant);
                }
            }
        }

        /// <summary>
        /// The column and its cells go only when the repository deletes the variant.
        /// </summary>
        private void DeleteVariant(VariantViewModel variant)
        {
            if (repository.DeleteVariant(document, variant.GetSourceObject()))
            {
                Variants.Remove(variant);
                foreach (var row in Items)
                {
                    row.DeleteVariant(variant);
                }

                // Matching cells are copied to a list first, so VariantsValues is not changed
                // while it is being enumerated.
                foreach (var cell in VariantsValues.Where(cell => cell.ColumnBinding == variant).ToList())
                {
                    VariantsValues.Remove(cell);
                }
            }
        }

        private void OnComponentVariationChanged(ComponentVariationChanged message)
        {
            // Row and column are matched by reference to their source objects. If either is
            // missing the message is ignored; otherwise the cell is created if needed and given
            // the new part.
            var row = Items.OfType<VariantComponentViewModel>().FirstOrDefault(item => item.GetSourceObject() == message.Component);
            var column = Variants.FirstOrDefault(variant => variant.GetSourceObject() == message.Variant);
            if (row != null && column != null)
            {
                VariantsValues.ReturnIfExistAddIfNot(column, row).Value = new VariantPartViewModel(message.VariantPart, Messenger);
            }
        }

        public void UnloadData()
        {
            // Clearing all three collections lets a later LoadData start from an empty grid.
            Items.Clear();
            Variants.Clear();
            VariantsValues.Clear();
        }
    }
}
