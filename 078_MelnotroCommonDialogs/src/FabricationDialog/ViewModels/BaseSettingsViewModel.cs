/*
 * Builds a settings section view model from a model section. The constructor stores the model,
 * repository and factory, then runs Initialize. Initialize asks the factory to turn each model
 * block into a block view model and keeps only the non-null, available ones. Subclasses attach
 * messaging in SubscribeMessenger, which runs at the end of Initialize, and detach it in
 * UnsubscribeMessenger, which Dispose calls. The section also serves as a block view model itself,
 * whose validity is the combined validity of its blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Dialogs.FabricationDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.FabricationDialog.ViewModels
{
  public abstract class BaseSettingsViewModel<T, T1> : NotifyPropertyChangedBase, IDisposable, IConfigurableSectionViewModel<T>, IConfigurableSectionBlockViewModel
    where T : IConfigurableSection
    where T1 : IGerberSettingsRepositoryBase
  {
    private readonly T model;
    private readonly T1 repository;
    private readonly IGerberSettingsViewModelFactory factory;

    protected BaseSettingsViewModel(T model, T1 repository, IGerberSettingsViewModelFactory factory)
    {
      this.model = model;
      this.repository = repository;
      this.factory = factory;

      Initialize();
    }

    public void Initialize()
    {
      // Each call replaces the collection rather than clearing it, so views bound to the old
      // instance stop seeing updates.
      SettingsBlocks = new ObservableCollectionEx<IConfigurableSectionBlockViewModel>();

      // Change events are held back while the collection fills.
      using (SettingsBlocks.DeclareSuppressChangeEventsBlock())
      {
        foreach (IConfigurableSectionBlock block in Model.SettingsBlocks)
        {
          IConfigurableSectionBlockViewModel constructedBlock = factory.Construct(block, repository);
          if (constructedBlock != null && constructedBlock.IsAvailable)
          {
            SettingsBlocks.Add(constructedBlock);
          }
        }
      }

      SubscribeMessenger();
    }

    /// <summary>
    /// Runs from the base constructor through Initialize, so an override executes before the
    /// subclass constructor body has set its own fields.
    /// </summary>
    protected virtual void SubscribeMessenger()
    {
    }

    protected virtual void UnsubscribeMessenger()
    {
    }

    public string Name => model.Name;

    public bool IsAvailable => model.IsAvailable;

    public T Model => model;

    IConfigurableSection IConfigurableSectionViewModel.Model => (IConfigurableSection)Model;

    IList<IConfigurableSectionBlock> IConfigurableSection.SettingsBlocks => model?.SettingsBlocks;

    public bool IsValid
    {
      get
      {
        // An empty block list gives true through All, and a null collection also falls back to
        // true.
        return SettingsBlocks?.All(block => block.IsValid) ?? true;
      }
    }

    public void Dispose()
    {
      UnsubscribeMessenger();
    }

    public void Invalidate()
    {
    }

    public ObservableCollectionEx<IConfigurableSectionBlockViewModel> SettingsBlocks { get; private set; }

    protected T1 Repository => repository;

    protected IGerberSettingsViewModelFactory Factory => factory;

    IConfigurableSectionBlock IConfigurableSectionBlockViewModel.Model => null;
  }
}
