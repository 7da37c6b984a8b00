/*
 * A classic-workflow view. Bind makes a GroupPanel the content and collects its elements through
 * Utils.FindChildren. It initialises each Presenter whose PropName matches a view model property
 * and attaches VmProperty bindings to named elements. Binding the same layout again only swaps the
 * view model. Reload and focus go through the Presenters list, and the model's EndUpdateCompleted
 * is raised again as CountChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// A view of the classic workflow: shows a GroupPanel of Presenters and binds each Presenter to
    /// the view model property its PropName names.
    /// </summary>
    public class View : UserControl, IView
    {
        /// <summary>
        /// Keys are the layout elements gathered by Utils.FindChildren; only the keys are read in
        /// this class.
        /// </summary>
        private readonly Dictionary<FrameworkElement, int> elements = new Dictionary<FrameworkElement, int>();
        private GroupPanel rawView;

        public View(DisplayMode displayMode)
        {
            DisplayMode = displayMode;
        }

        public DisplayMode DisplayMode { get; }

        public IViewModel ViewModel { get; private set; }

        /// <summary>
        /// The Presenters of the bound layout, in layout order.
        /// </summary>
        public List<Presenter> Presenters { get; } = new List<Presenter>();

        // A classic view has no post-selection filter and shows the selection of one document.
        public bool IsPostSelectionFilterActive => false;

        public bool MultiDocumentSelectionMode => false;

        public int MultiDocumentSelectionModeDocumentCount => 1;

        public event EventHandler CountChanged;

        public void Initialize()
        {
            Focusable = false;
            // Forgets the collected elements and Presenters; the bound layout reference is kept.
            elements.Clear();
            Presenters.Clear();
        }

        public void Bind(GroupPanel rawView, IViewModel viewModel, bool isWarmup = false)
        {
            // Binding the same layout again rebinds its Presenters to the given model.
            if (ReferenceEquals(this.rawView, rawView))
            {
                ReBind(viewModel);
                return;
            }

            this.rawView = rawView;
            // Runs after rawView is assigned, because SetViewModel passes rawView's group
            // definitions to the model.
            SetViewModel(viewModel);
            Content = rawView;

            Utils.FindChildren(elements, null, rawView, 0, isWarmup);

            var properties = viewModel.GetPropertyList();
            foreach (var element in elements.Keys)
            {
                if (element is Presenter presenter)
                {
                    // The first property with that name is used. A Presenter with no match is
                    // neither initialised nor added, so Reload and focus skip it.
                    var property = properties.FirstOrDefault(p => p.Name == presenter.PropName);
                    if (property != null)
                    {
                        presenter.Init(viewModel, property);
                        Presenters.Add(presenter);
                    }
                }

                // Every element, Presenters included, also gets its VmProperty bindings.
                AttachViewModelProperty(element, viewModel);
            }
        }

        public void ReBind(IViewModel viewModel)
        {
            SetViewModel(viewModel);
            var properties = viewModel.GetPropertyList();
            foreach (var presenter in Presenters)
            {
                var property = properties.FirstOrDefault(p => p.Name == presenter.PropName);
                if (property != null)
                {
                    // The old bindings are cleared before ReInit, so the Presenter does not keep
                    // bindings to the previous model.
                    presenter.ClearBindings();
                    presenter.ReInit(viewModel, property);
                }
            }

            foreach (var element in elements.Keys)
            {
                // Cleared before attaching, so each element ends up bound only to the new model.
                VmProperty.ClearAttachBindings(element);
                AttachViewModelProperty(element, viewModel);
            }
        }

        public void Reload(bool immediate)
        {
            // Only Presenters that matched a property are reloaded.
            foreach (var presenter in Presenters)
            {
                presenter.Reload();
            }
        }

        public void OnViewAssignedToPanel()
        {
            Reload(true);
        }

        public void OnUpdateViewAssignedToPanel()
        {
            Reload(true);
        }

        public void OnViewUnassignedFromPanel()
        {
            // Clears keyboard focus, so it does not stay inside a view that is no longer on the
            // panel.
            Keyboard.ClearFocus();
        }

        public void ImmediateCleanupExternalObjects()
        {
            ViewModel?.ImmediateCleanupExternalObjects();
        }

        public void ResetFocus(object nestedObject)
        {
            // Prefers the first element marked as a default section editor, then the first
            // focusable Presenter control; with neither, nothing gets focus.
            var target = elements.Keys.FirstOrDefault(FocusHelper.GetDefaultSectionEditor)
                ?? Presenters.FirstOrDefault(p => p.Control != null && p.Control.Focusable)?.Control;
            target?.Focus();
        }

        public void ResetFocus(string focusTarget)
        {
            // Prefers an element whose focus property source equals the target, then a Presenter
            // named by it.
            var target = elements.Keys.FirstOrDefault(e => FocusHelper.GetFocusPropertySource(e) == focusTarget)
                ?? Presenters.FirstOrDefault(p => p.PropName == focusTarget)?.Control;
            target?.Focus();
        }

        public void OpenCustomTab(string tabName)
        {
            // A classic view is one page and has no tabs.
        }

        public void RaiseKeyDownEvent(KeyEventArgs e)
        {
            RaiseEvent(e);
        }

        public void ClearBindings()
        {
            foreach (var presenter in Presenters)
            {
                presenter.ClearBindings();
            }

            foreach (var element in elements.Keys)
            {
                VmProperty.ClearAttachBindings(element);
            }
        }

        private void SetViewModel(IViewModel viewModel)
        {
            if (ViewModel != null)
            {
                // Unhooks the old model, so its end of update no longer raises CountChanged for
                // this view.
                ViewModel.EndUpdateCompleted -= ViewModel_EndUpdateCompleted;
            }

            ViewModel = viewModel;
            // The given model must not be null.
            ViewModel.EndUpdateCompleted += ViewModel_EndUpdateCompleted;
            // Before any layout is bound, rawView is null and null groups are passed.
            viewModel.SetGroups(rawView?.GroupDefinitions);
        }

        private void ViewModel_EndUpdateCompleted(object sender, EventArgs e)
        {
            CountChanged?.Invoke(this, EventArgs.Empty);
        }

        private static void AttachViewModelProperty(FrameworkElement element, IViewModel viewModel)
        {
            var name = VmProperty.GetName(element);
            if (!string.IsNullOrEmpty(name))
            {
                // The first property with that name gets the element's bindings; an element with
                // no match gets none.
                var property = viewModel.GetPropertyList().FirstOrDefault(p => p.Name == name);
                if (property != null)
                {
                    VmProperty.AttachBindings(property, element);
                }
            }
        }
    }
}
