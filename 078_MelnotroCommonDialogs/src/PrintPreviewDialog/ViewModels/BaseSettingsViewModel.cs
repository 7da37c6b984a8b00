/*
 * Base view model for a configurable section. It keeps the section model, repository and factory,
 * and turns each of the model's blocks into a block view model through the factory. Construction
 * fills SettingsBlocks and then calls SubscribeMessenger, so derived subscriptions are made once
 * the blocks exist; Dispose undoes them through UnsubscribeMessenger. The section counts as valid
 * only while every listed block reports IsValid, and an empty or null block list counts as valid.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Validation;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// Represents ViewModel of <see cref="IConfigurableSection"/>.
    /// </summary>
    public abstract class BaseSettingsViewModel<T> : NotifyPropertyChangedBase, IConfigurableSectionViewModel<T>
        where T : IConfigurableSection
    {
        /// <summary>
        /// Set once by the constructor before Initialize runs; Initialize and the
        /// SubscribeMessenger override it calls rely on them being assigned.
        /// </summary>
        private readonly T model;
        private readonly IPrintSettingsRepository repository;
        private readonly IPrintPreviewViewModelFactory factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSettingsViewModel{T}"/> class.
        /// </summary>
        protected BaseSettingsViewModel(T model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
        {
            this.model = model;
            this.repository = repository;
            this.factory = factory;

            Initialize();
        }

        private void Initialize()
        {
            SettingsBlocks = new ObservableCollectionEx<IConfigurableSectionBlockViewModel>();

            using (SettingsBlocks.DeclareSuppressChangeEventsBlock())
            {
                foreach (var section in model.SettingsBlocks)
                {
                    var block = factory.Construct(section, repository);

                    Debug.Assert(block != null, "Cannot construct sections block of type '" +
                        section.GetType().Name + "'");

                    // A null block, which the assertion flags in debug builds, and a block whose
                    // IsAvailable is false are both skipped, so SettingsBlocks can hold fewer
                    // items than model.SettingsBlocks.
                    if (block != null && block.IsAvailable)
                        SettingsBlocks.Add(block);
                }
            }

            // Called from the constructor, so an override runs before the derived class's
            // constructor body, with Factory, Repository and SettingsBlocks already set.
            SubscribeMessenger();
        }

        /// <summary>
        /// Performs subscribe for view model notifications.
        /// </summary>
        protected virtual void SubscribeMessenger()
        {
        }

        /// <summary>
        /// Performs unsubscribe for view model notifications.
        /// </summary>
        protected virtual void UnsubscribeMessenger()
        {
        }

        #region IConfigurableSectionViewModel

        public string Name => model.Name;

        public bool IsAvailable => model.IsAvailable;

        public T Model => model;
        IConfigurableSection IConfigurableSectionViewModel.Model => Model;

        /// <summary>
        /// Returns the model's own block list, not the filtered SettingsBlocks, so blocks that were
        /// unavailable or could not be constructed still appear here.
        /// </summary>
        IList<IConfigurableSectionBlock> IConfigurableSection.SettingsBlocks => model?.SettingsBlocks;

        #endregion
        #region IValidationViewModel

        /// <inheritdoc />
        public bool IsValid => SettingsBlocks?.All(block => block.IsValid) ?? true;

        /// <inheritdoc />
        public void Dispose()
        {
            UnsubscribeMessenger();
        }

        #endregion
        #region Protected helpers.

        /// <summary>
        /// List of configurable section blocks.
        /// </summary>
        public ObservableCollectionEx<IConfigurableSectionBlockViewModel> SettingsBlocks { get; private set; }

        /// <summary>
        /// Gets the print settings repository.
        /// </summary>
        protected IPrintSettingsRepository Repository => repository;

        /// <summary>
        /// Gets the view model factory.
        /// </summary>
        protected IPrintPreviewViewModelFactory Factory => factory;

        #endregion
    }
}
