/*
 * Builds property views for view models. A layout saved as XAML under the views folder, named
 * after the model's system name with a .vw extension, is used when present; otherwise a default
 * layout with one Presenter per property is generated. The layout, a GroupPanel, is handed to a
 * View resolved from the dependency container for the display mode, which is initialized and then
 * bound to the view model. Combined-selection view models borrow the layout of their first inner
 * view model. GenerateViewToFile writes the default layout in the same XAML form that GetSavedView
 * reads back.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    internal class GeneratorView : IViewGenerator
    {
        private readonly IDependencyContainer dependencyContainer;

        private string ViewsLocation
        {
            get { return Utils.GetViewsLocation(); }
        }

        public GeneratorView(IDependencyContainer dependencyContainer)
        {
            this.dependencyContainer = dependencyContainer;
        }

        private GroupPanel GetSavedView(IViewModel viewModel)
        {
            string modelName = viewModel.GetSystemName();

            string resource = Path.Combine(ViewsLocation, $"{modelName}.vw");

            if (!File.Exists(resource))
            {
                return null;
            }

            return LoadSavedView(resource);
        }

        private GroupPanel LoadSavedView(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read,
                32768))
            {
                // XamlReader throws on malformed XAML, and the cast throws when the root element
                // is not a GroupPanel.
                return (GroupPanel)XamlReader.Load(fs);
            }
        }

        /// <summary>
        /// In the default layout, properties appear in GetPropertyList order with their view-model
        /// captions, and none has a display style or is advanced or filling.
        /// </summary>
        private GroupPanel GenerateRawView(IViewModel viewModel)
        {
            GroupPanel newView = new GroupPanel();

            foreach (var pvm in viewModel.GetPropertyList())
            {
                Presenter presenter = new Presenter();
                presenter.PropName = pvm.Name;
                presenter.Caption = pvm.Caption;
                presenter.DisplayStyle = "";
                presenter.IsAdvanced = false;
                presenter.Fill = false;

                newView.Children.Add(presenter);
            }

            return newView;
        }

        private View RawViewToView(GroupPanel rawView, IViewModel viewModel, DisplayMode displayMode = DisplayMode.DisplayMode_Normal, bool isWarmup = false)
        {
            View view = dependencyContainer.Resolve<View, DisplayMode>(displayMode);
            view.Initialize();
            view.Bind(rawView, viewModel, isWarmup);
            return view;
        }

        /// <summary>
        /// A call with three arguments binds to this overload, because C# prefers it over one that
        /// would need the isWarmup default; it forwards with isWarmup false.
        /// </summary>
        public IView CreateView(Border parent, IViewModel viewModel, DisplayMode displayMode = DisplayMode.DisplayMode_Normal)
        {
            return CreateView(parent, viewModel, displayMode, false);
        }

        public IView CreateView(Border parent, IViewModel viewModel, DisplayMode displayMode = DisplayMode.DisplayMode_Normal, bool isWarmup = false)
        {
            GroupPanel rawView = GetSavedView(viewModel);
            View view = rawView != null ? RawViewToView(rawView, viewModel, displayMode, isWarmup) : null;

            if (view == null)
            {
                // Reached only when no saved layout file exists; combined-selection models take
                // the combined path, which always uses the normal display mode.
                view = viewModel is BaseCombinedSelectionViewModel ? GenerateCombinedView(viewModel) : RawViewToView(GenerateRawView(viewModel), viewModel, displayMode, isWarmup);
            }

            if (parent != null)
            {
                parent.Child = view;
            }

            return view;
        }

        private View GenerateCombinedView(IViewModel viewModel)
        {
            var combined = viewModel as BaseCombinedSelectionViewModel;
            if (combined == null)
            {
                return null;
            }

            var rawView = GetSavedView(combined.InnerViewModels.FirstOrDefault());
            if (rawView == null)
            {
                rawView = GenerateRawView(combined.InnerViewModels.FirstOrDefault());
            }

            View view = RawViewToView(rawView, viewModel);
            view.Bind(rawView, viewModel);
            return view;
        }

        public void GenerateViewToFile(string file, IViewModel viewModel)
        {
            GroupPanel rawView = GenerateRawView(viewModel);
            // FileMode.Create overwrites any existing file.
            using (var fs = new FileStream(file, FileMode.Create))
            {
                XamlWriter.Save(rawView, fs);
            }
        }
    }
}
