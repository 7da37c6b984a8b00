/*
 * Opens modal dialogs and popups for a DialogType or PopupType and returns either the window's
 * bool? result or a view-model result converted to the caller's type. Each path builds a new
 * window and resolves the view model by the contract for the type. It maps any supplied model into
 * that view model, binds it as DataContext and blocks in ShowDialog. Dialogs also take size,
 * position and resize mode from DialogOptions. After closing, they store their final geometry in
 * DialogOptionsSaver, and that entry replaces the caller's options the next time the same dialog
 * type opens. Popups take only an optional position from PopupOptions.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.SystemDesign.Infrastructure.Mapping;
using Melnotro.Designer.SystemDesign.Services.DialogDirector;
using Melnotro.Designer.SystemDesign.UI.Controls.DialogWindows;
using Melnotro.Designer.SystemDesign.UI.ViewModels;
using Melnotro.Infrastructure.Composition;
using AutoMapper;
using System.ComponentModel.Composition;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Helpers;

namespace Melnotro.Designer.SystemDesign.UI
{
    /// <summary>
    /// Exported through MEF as IDialogDirector; the importing constructor supplies the composition
    /// service that finds view models and the mapper factory that converts models into and out of
    /// them.
    /// </summary>
    [Export(typeof(IDialogDirector))]
    public class DialogDirector : IDialogDirector
    {
        private readonly IComponentCompositionService compositionService;
        private readonly IMapperFactory mapperFactory;

        [ImportingConstructor]
        public DialogDirector([Import] IComponentCompositionService compositionService, [Import] IMapperFactory mapperFactory)
        {
            this.compositionService = compositionService;
            this.mapperFactory = mapperFactory;
        }

        /// <summary>
        /// DefaultOptions sets no size and gives ResizeMode NoResize, the enum's default, unless
        /// settings were already saved for this dialog type.
        /// </summary>
        public bool? ShowDialog(DialogType dialogType)
        {
            return ShowDialogImpl(dialogType, DefaultOptions);
        }

        public bool? ShowDialog(DialogType dialogType, object model)
        {
            return ShowDialogImpl(dialogType, DefaultOptions, model);
        }

        /// <summary>
        /// This size applies only on the first opening of the type; once settings are saved,
        /// SetDialogDimensions uses those instead.
        /// </summary>
        public bool? ShowDialog(DialogType dialogType, double width, double height)
        {
            var options = new DialogOptions { Height = height, Width = width };
            return ShowDialogImpl(dialogType, options);
        }

        public bool? ShowDialog(DialogType dialogType, object model, double width, double height)
        {
            // Width and height must be zero or more before any window is created.
            Contract.Requires<ArgumentOutOfRangeException>(width >= 0);
            Contract.Requires<ArgumentOutOfRangeException>(height >= 0);
            var options = new DialogOptions {Height = height, Width = width};
            return ShowDialogImpl(dialogType, options, model);
        }

        /// <summary>
        /// Dimensions are applied before the window is shown, and settings are saved only after
        /// ShowDialog returns, so the stored values are the geometry the user left the window with.
        /// </summary>
        private bool? ShowDialogImpl(DialogType dialogType, DialogOptions dialogOptions, object model = null)
        {
            var dialog = new DialogWindow();
            SetDialogDimensions(dialogOptions, dialog, dialogType);
            // When TryResolve gives null, InitializeViewModel skips mapping and the window gets a
            // null DataContext.
            var viewModel = compositionService.TryResolve<IViewModel>(ViewModelAttribute.GetContractByType(dialogType));
            InitializeViewModel(model, viewModel);
            dialog.DataContext = viewModel;
            var result = dialog.ShowDialog();
            DialogOptionsSaver.Save(dialog, dialogType);
            return result;
        }

        /// <summary>
        /// Converts the model from its runtime type to the view model's ExpectedType with the
        /// ViewModel mapper, then passes the result to Initialize; a null model or null view model
        /// skips both steps.
        /// </summary>
        private void InitializeViewModel(object model, IViewModel viewModel)
        {
            if (viewModel != null && model != null)
            {
                var resultModel = mapperFactory.GetMapper(MapperDestination.ViewModel).Map(model, model.GetType(), viewModel.ExpectedType);
                viewModel.Initialize(resultModel);
            }
        }

        /// <summary>
        /// Saved settings replace the passed options as a whole, not field by field. FillSettings
        /// writes every field, so a saved entry always supplies Width and Height, and the MinWidth
        /// and MinHeight fallbacks below then never apply. Example: opening first at 400 by 300 and
        /// resizing to 500 by 350 makes every later opening of that type start at 500 by 350,
        /// whatever size is passed.
        /// </summary>
        private void SetDialogDimensions(DialogOptions dialogOptions, DialogWindow dialog, DialogType dialogType)
        {
            var options = dialogOptions;
            if(DialogOptionsSaver.IsContainsSettings(dialogType))
            {
                options = DialogOptionsSaver.GetOptions(dialogType);
            }
            // SizeToContent is copied from options only together with an explicit Width or Height.
            if(options.Width != null)
            {
                dialog.Width = options.Width.Value;
                dialog.SizeToContent = options.SizeToContent;
            }


            if (options.Height != null)
            {
                dialog.Height = options.Height.Value;
                dialog.SizeToContent = options.SizeToContent;
            }

            // MinWidth doubles as the starting width when no Width is given. SizeToContent is
            // forced to Manual so WPF keeps that width instead of measuring the content. Example:
            // MinWidth 300 with Width null opens the dialog 300 wide.
            if (options.MinWidth != null)
            {
                dialog.MinWidth = options.MinWidth.Value;
                if (options.Width == null)
                {
                    dialog.Width = options.MinWidth.Value;
                    dialog.SizeToContent = System.Windows.SizeToContent.Manual;
                }
            }

            if (options.MinHeight != null)
            {
                dialog.MinHeight = options.MinHeight.Value;
                if (options.Height == null)
                {
                    dialog.Height = options.MinHeight.Value;
                    dialog.SizeToContent = System.Windows.SizeToContent.Manual;
                }
            }

            // Position applies only when both Left and Top have values; otherwise the window keeps
            // its default startup location.
            if (options.Left != null && options.Top != null)
            {
                dialog.Left = options.Left.Value;
                dialog.Top = options.Top.Value;
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            }

            dialog.ResizeMode = options.ResizeMode;
        }

        public TResult ShowDialog<TResult>(DialogType dialogType)
        {
            return ShowDialogWithResult<TResult>(dialogType, DefaultOptions);
        }

        public TResult ShowDialog<TResult>(DialogType dialogType, object model)
        {
            return ShowDialogWithResult<TResult>(dialogType, DefaultOptions, model);
        }

        public TResult ShowDialog<TResult>(DialogType dialogType, double width, double height)
        {
            var options = new DialogOptions { Height = height, Width = width };
            return ShowDialogWithResult<TResult>(dialogType, options);
        }

        public TResult ShowDialog<TResult>(DialogType dialogType, object model, double width, double height)
        {
            Contract.Requires<ArgumentOutOfRangeException>(width >= 0);
            Contract.Requires<ArgumentOutOfRangeException>(height >= 0);
            var options = new DialogOptions { Height = height, Width = width };
            return ShowDialogWithResult<TResult>(dialogType, options, model);
        }

        /// <summary>
        /// Uses the same window setup as ShowDialogImpl, but it discards the bool? from ShowDialog
        /// and takes the answer from GetResult after the window closes. A non-null result is mapped
        /// from its runtime type to TResult with the same ViewModel mapper used for input. A null
        /// result gives default(TResult), such as null for a class or 0 for int.
        /// </summary>
        private TResult ShowDialogWithResult<TResult>(DialogType dialogType, DialogOptions dialogOptions, object model = null)
        {
            var dialog = new DialogWindow();
            SetDialogDimensions(dialogOptions, dialog, dialogType);
            var viewModel = compositionService.TryResolve<IViewModel>(ViewModelAttribute.GetContractByType(dialogType));
            InitializeViewModel(model, viewModel);
            dialog.DataContext = viewModel;
            dialog.ShowDialog();
            var mapper = mapperFactory.GetMapper(MapperDestination.ViewModel);
            var result = viewModel.GetResult();
            DialogOptionsSaver.Save(dialog, dialogType);
            return result != null ? (TResult) (mapper.Map(result, result.GetType(), typeof (TResult))) : default(TResult);
        }

        public bool? ShowDialog(DialogType dialogType, DialogOptions options)
        {
            return ShowDialogImpl(dialogType, options);
        }

        public bool? ShowDialog(DialogType dialogType, object model, DialogOptions options)
        {
            return ShowDialogImpl(dialogType, options, model);
        }

        public TResult ShowDialog<TResult>(DialogType dialogType, DialogOptions options)
        {
            return ShowDialogWithResult<TResult>(dialogType, options);
        }

        public TResult ShowDialog<TResult>(DialogType dialogType,  object model, DialogOptions options)
        {
            return ShowDialogWithResult<TResult>(dialogType, options, model);
        }

        public bool? ShowPopup(PopupType popupType)
        {
            return ShowPopupImpl(popupType, null);
        }

        public bool? ShowPopup(PopupType popupType, object model)
        {
            return ShowPopupImpl(popupType, null, model);
        }

        public bool? ShowPopup(PopupType popupType, object model, PopupOptions popupOptions)
        {
            return ShowPopupImpl(popupType, popupOptions, model);
        }

        /// <summary>
        /// A null options leaves the popup's default startup location; no size is applied and
        /// nothing is saved after the popup closes.
        /// </summary>
        private bool? ShowPopupImpl(PopupType popupType, PopupOptions options, object model = null)
        {
            var popup = new PopupWindow();
            if (options != null)
            {
                // A PopupOptions from the parameterless constructor still places the popup, at
                // (0,0), because LocationPoint then holds the default Point.
                popup.Left = options.LocationPoint.X;
                popup.Top = options.LocationPoint.Y;
                popup.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            }

            var viewModel = compositionService.TryResolve<IViewModel>(ViewModelAttribute.GetContractByType(popupType));
            InitializeViewModel(model, viewModel);
            popup.DataContext = viewModel;
            return popup.ShowDialog();
        }

        public TResult ShowPopup<TResult>(PopupType popupType)
        {
            return ShowPopupWithResult<TResult>(popupType, null);
        }

        public TResult ShowPopup<TResult>(PopupType popupType, object model)
        {
            return ShowPopupWithResult<TResult>(popupType, null, model);
        }

        public TResult ShowPopup<TResult>(PopupType popupType, object model, PopupOptions popupOptions)
        {
            return ShowPopupWithResult<TResult>(popupType, popupOptions, model);
        }

        private TResult ShowPopupWithResult<TResult>(PopupType popupType, PopupOptions options, object model = null)
        {
            var popup = new PopupWindow();
            if (options != null)
            {
                popup.Left = options.LocationPoint.X;
                popup.Top = options.LocationPoint.Y;
                popup.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            }

            var viewModel = compositionService.TryResolve<IViewModel>(ViewModelAttribute.GetContractByType(popupType));
            InitializeViewModel(model, viewModel);
            popup.DataContext = viewModel;
            popup.ShowDialog();
            var mapper = mapperFactory.GetMapper(MapperDestination.ViewModel);
            var result = viewModel.GetResult();
            return result != null ? (TResult)(mapper.Map(result, result.GetType(), typeof(TResult))) : default(TResult);
        }

        /// <summary>
        /// The overloads without a size share this instance. SetDialogDimensions only reads it, and
        /// the saver creates its own DialogOptions, so it is never modified here.
        /// </summary>
        private static readonly DialogOptions DefaultOptions = new DialogOptions();
    }

    /// <summary>
    /// A null size or position means "not specified", and SetDialogDimensions leaves those window
    /// properties alone; the enum properties default to NoResize and Manual.
    /// </summary>
    public class DialogOptions
    {
        public double? Width { get; set; }

        public double? Height { get; set; }
        
        public double? MinWidth { get; set; }

        public double? MinHeight { get; set; }
        
        public double? Left { get; set; }

        public double? Top { get; set; }

        public System.Windows.ResizeMode ResizeMode { get; set; }

        public System.Windows.SizeToContent SizeToContent { get; set; }
    }

    /// <summary>
    /// An in-memory static store of the last geometry for each DialogType; an entry is added on the
    /// first save, overwritten on each later save and never removed.
    /// </summary>
    public static class DialogOptionsSaver
    {
        private const double Epsilon = 0.001;

        /// <summary>
        /// Reuses the stored instance when present, so a DialogOptions obtained earlier from
        /// GetOptions also sees the new values.
        /// </summary>
        public static void Save(DialogWindow window, DialogType dialogType)
        {
            DialogOptions dialogOptions;
            if (!DialogSizeSettings.ContainsKey(dialogType))
            {
                dialogOptions = new DialogOptions();
                DialogSizeSettings.Add(dialogType, dialogOptions);
            }
            else
            {
                dialogOptions = DialogSizeSettings[dialogType];
            }
             
            FillSettings(window, dialogOptions);
        }

        private static void FillSettings(DialogWindow window, DialogOptions options)
        {
            options.Width = window.Width;
            options.Height = window.Height;
            options.MinHeight = window.MinHeight;
            options.MinWidth = window.MinWidth;
            options.ResizeMode = window.ResizeMode;
            options.SizeToContent = window.SizeToContent;
            options.Left = window.Left;
            options.Top = window.Top;
        }

        private static readonly System.Collections.Generic.Dictionary<DialogType, DialogOptions> DialogSizeSettings =
            new System.Collections.Generic.Dictionary<DialogType, DialogOptions>();
        
        public static bool IsContainsSettings(DialogType dialogType)
        {
            return DialogSizeSettings.ContainsKey(dialogType);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type with no entry, which is why SetDialogDimensions
        /// calls IsContainsSettings first.
        /// </summary>
        public static DialogOptions GetOptions(DialogType dialogType)
        {
            return DialogSizeSettings[dialogType];
        }
    }

    public class PopupOptions
    {
        public PopupOptions() {}
        
        public PopupOptions(System.Windows.Point location)
        {
            LocationPoint = location;
        }

        public System.Windows.Point LocationPoint { get; set; }
    }
}
