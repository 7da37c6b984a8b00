/*
 * Walks the control's visual tree once on load, recording every FrameworkElement, then binds
 * Presenter children and elements carrying a VmProperty name to the matching properties of an
 * IViewModel DataContext. Later updates reuse the recorded elements without walking the tree
 * again: the first Update runs Init, and each later one runs ReInit and then reloads the
 * presenters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public partial class PopupEditorContent : UserControl
    {
        /// <summary>
        /// Each element found under this control, with its depth in the visual tree; it is filled
        /// once by Init and reused by ReInit.
        /// </summary>
        private readonly Dictionary<FrameworkElement, int> userControls = new Dictionary<FrameworkElement, int>();
        /// <summary>
        /// Only presenters whose PropName matched a view model property during Init, so these are
        /// the ones Update reloads.
        /// </summary>
        private readonly List<Presenter> presenters = new List<Presenter>();
        private bool isLoaded;

        public PopupEditorContent()
        {
            InitializeComponent();

            this.Loaded += (s, e) =>
            {
                this.Update();
            };

        }

        private void Update()
        {
            // Loaded can fire again, for example when the control is re-added to a tree, and that
            // takes the rebind branch.
            if (!this.isLoaded)
            {
                Init();
                this.isLoaded = true;
            }
            else
            {
                ReInit();
                foreach (var presenter in this.presenters)
                {
                    presenter.Reload();
                }
            }
        }

        private void Init()
        {
            // Null is passed for the named-element map, so only the element-to-depth dictionary is
            // filled.
            Utils.FindChildren(this.userControls, null, this);
            if (this.DataContext is IViewModel vm)
            {
                foreach (var curChild in this.userControls.Keys)
                {
                    if (curChild is Presenter preview)
                    {
                        var prop = vm.GetPropertyList().FirstOrDefault(p => p.Name == preview.PropName);
                        if (prop != null)
                        {
                            preview.Init(vm, prop);
                            this.presenters.Add(preview);
                        }
                    }

                    AttachViewModelProperty(curChild, vm);
                }
            }

            this.isLoaded = true;
        }

        private void ReInit()
        {
            // With no IViewModel DataContext, ReInit returns and leaves the old bindings in place.
            if (!(this.DataContext is IViewModel vm)) return;
            var properties = vm.GetPropertyList();
            foreach (var curChild in this.userControls.Keys)
            {
                // This visits every Presenter found during Init, including any that had no
                // matching property at the time.
                if (curChild is Presenter presenter)
                {
                    var prop = properties.FirstOrDefault(p => p.Name == presenter.PropName);
                    if (prop != null)
                    {
                        presenter.ReInit(vm, prop);
                    }
                }

                // Existing attached bindings are cleared first, so each element is bound to the
                // current view model again.
                VmProperty.ClearAttachBindings(curChild);
                AttachViewModelProperty(curChild, vm);
            }
        }

        private void AttachViewModelProperty(FrameworkElement element, IViewModel viewModel)
        {
            var name = VmProperty.GetName(element);
            // Elements without a VmProperty name, or whose name matches no property, are left
            // unbound.
            if (!string.IsNullOrEmpty(name))
            {
                var prop = viewModel.GetPropertyList().FirstOrDefault(p => p.Name == name);
                if (prop != null)
                {
                    VmProperty.AttachBindings(prop, element);
                }
            }
        }


        private void PopupEditorContent_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext set before the first load is ignored here because the Loaded handler
            // picks it up.
            if (!this.isLoaded) return;
            if (!this.UpdateOnDataContextChanged) return;
            this.Update();
        }

        /// <summary>
        /// Write-only from outside and false by default, so DataContext changes trigger an update
        /// only if a caller opts in.
        /// </summary>
        public bool UpdateOnDataContextChanged { private get; set; }
    }
}
