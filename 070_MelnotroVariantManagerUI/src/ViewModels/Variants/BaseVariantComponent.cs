/*
 * Defines what every grid row shares. The base keeps the document, repository and UI service for
 * subclasses, and its Items hold the variant columns the row has a cell for. The grid reads and
 * writes cells through GetValue and SetValue. Subclasses supply the row's text, its kind, how it
 * handles columns, how it matches a search and the choices offered in a cell.
 */
using System.Collections;
using System.Windows.Input;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.Repositories;
using Melnotro.VariantManager.Contracts.Services;
using Melnotro.VariantManager.UI.Controls.Grids;
using Melnotro.VariantManager.UI.Infrastructure.ViewModels;
using Melnotro.VariantManager.UI.Models.Enums;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.ViewModels.Variants
{
    /// <summary>
    /// A row of the variant grid, a component or a group, with a cell for each variant.
    /// </summary>
    public abstract class BaseVariantComponent : BaseItemsViewModel<VariantViewModel>, IMappedValueDataProvider
    {
        protected BaseVariantComponent(IVariantManagerDocument document, IVariantManagerRepository repository, IUIService uiService, IMessenger messenger)
            : base(messenger)
        {
            Document = document;
            Repository = repository;
            UiService = uiService;
        }

        protected IVariantManagerDocument Document { get; }

        protected IVariantManagerRepository Repository { get; }

        protected IUIService UiService { get; }

        public abstract string Designator { get; }

        public abstract string Name { get; }

        public abstract VariantComponentKind Kind { get; }

        /// <summary>
        /// Rows are not groups unless a subclass overrides this.
        /// </summary>
        public virtual bool IsGroup => false;

        public ICommand ExpandCollapseComponentsCommand { get; protected set; }

        /// <summary>
        /// A cell's value is returned as stored, and a null cell gives null.
        /// </summary>
        public object GetValue(MappedValue cellData) => cellData?.Value;

        public abstract void SetValue(MappedValue cellData, object value, bool notifyValueChanged = true);

        public abstract void AddVariant(VariantViewModel variant);

        public abstract void DeleteVariant(VariantViewModel variant);

        public abstract bool ContainsSearchValue(string text);

        internal abstract IList GetAvailableValues(MappedValue cellData);
    }
}
