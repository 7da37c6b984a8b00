/*
 * Placeholder placed in a view layout for one view-model property, named by PropName. Init creates
 * a ContentBinder, asks ControlRegistry for a concrete editor and matching control binder, and
 * shows the editor inside an inner Border. Reload pushes the binder's value, enabled, visible and
 * read-only state to the editor. CreateBindings keeps that state current by reloading on binder
 * notifications and by binding visibility, the value-defined flag and, for buttons, a command.
 * ReInit swaps the view model but keeps the editor, and ClearBindings removes what CreateBindings
 * added.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Editors;
using Melnotro.Controls.Wpf;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;
using System.Windows.Data;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public sealed class Presenter : UserControl, IUserControl
    {
        /// <summary>
        /// String form of the current value, updated by Reload and by the binder's ValueChanged
        /// callback.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(string), typeof(Presenter), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Attached and inherited, so ReadOnly set on a container flows down to nested presenters;
        /// the callback acts only on presenters whose editor is a TextBox.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.RegisterAttached("ReadOnly",
            typeof(bool), typeof(Presenter),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, ReadOnlyPropertyChanged));

        public static readonly DependencyProperty CaptionUiElementProperty =
            DependencyProperty.Register("CaptionUiElement", typeof (FrameworkElement), typeof (Presenter),
                new PropertyMetadata(null, CaptionUiChanged));

        public static readonly DependencyProperty DecorationsProperty = DependencyProperty.Register("Decorations", typeof(ObservableCollection<DecorationData>), typeof(Presenter),
            new PropertyMetadata(null));


        private static void CaptionUiChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs arg)
        {
            Utils.LinkVisibilityBinding(arg.NewValue as DependencyObject, dependencyObject);
        }

        /// <summary>
        /// Set by Init and null until then, which is what Reload checks before doing anything.
        /// </summary>
        ContentBinder binder;
        Border contentHolder;
        FrameworkElement control;
        IControlBinder controlBinder;

        public FrameworkElement Control => control;
        public FrameworkElement CaptionUiElement
        {
            get => (FrameworkElement)GetValue(CaptionUiElementProperty);
            set => SetValue(CaptionUiElementProperty, value);
        }

        public static bool GetReadOnly(DependencyObject o)
        {
            return (bool)o.GetValue(ReadOnlyProperty);
        }

        public static void SetReadOnly(DependencyObject o, bool value)
        {
            o.SetValue(ReadOnlyProperty, value);
        }

        private static void ReadOnlyPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (!(o is Presenter presenter))
                return;

            if (presenter.control is TextBox textBox)
            {
                textBox.IsReadOnly = (bool)e.NewValue;
                // Read-only text boxes are also left out of Tab navigation.
                textBox.IsTabStop = !((bool)e.NewValue);
            }
        }

        public Presenter()
        {
            // SetCurrentValue gives each instance its own empty collection, which layout XAML can
            // fill or replace.
            SetCurrentValue(DecorationsProperty, new ObservableCollection<DecorationData>());
            contentHolder = new Border();
            AddChild(contentHolder);
        }

        /// <summary>
        /// Reload runs before CreateBindings, so the first values are pushed before change
        /// notifications are handled; the editor is placed in the Border last, after caption and
        /// style are applied.
        /// </summary>
        public void Init(IViewModel viewModel, IViewModelProperty viewModelProperty)
        {
            if (viewModel == null)
            {
                throw new System.ApplicationException(
                    $"Failed to initialize content presenter. Instance can't be null.");
            }

            if (string.IsNullOrEmpty(PropName))
            {
                throw new System.ApplicationException(
                    $"Failed to initialize content presenter. FieldName property should be defined.");
            }

            binder = new ContentBinder(viewModel, viewModelProperty);
            control = ControlRegistry.GetControl(binder, ControlSettings, Decorations, out controlBinder);

            // The property name doubles as the UI automation id.
            AutomationProperties.SetAutomationId(control, PropName);

            Reload();

            CreateBindings();

            if (DisplaysCaption())
            {
                controlBinder.SetCaption(Caption);
            }

            if (!string.IsNullOrEmpty(DisplayStyle))
            {
                // FindResource throws when the key is not found; a resource that is not a Style
                // sets Style to null.
                control.Style = FindResource(DisplayStyle) as Style;
            }

            contentHolder.Child = control;
        }

        private void Binder_ValueChanged(string obj)
        {
            Value = obj;
        }

        internal void ClearBindings()
        {
            // ValueChanged is a single delegate, so assigning null detaches it.
            binder.ValueChanged = null;
            binder.PropertyChanged -= Binder_PropertyChanged;

            binder.ClearBind();

            controlBinder?.ClearBinds();

            BindingOperations.ClearBinding(this, VisibilityProperty);
            BindingOperations.ClearBinding(control, UndefinedValueService.ValueDefinedProperty);
            BindingOperations.ClearBinding(control, Button.CommandProperty);
        }

        private void CreateBindings()
        {
            binder.ValueChanged = Binder_ValueChanged;
            // Each call adds another subscription on the same binder. ClearBindings or ReInit
            // removes it before CreateBindings is called again.
            binder.PropertyChanged += Binder_PropertyChanged;

            // Two-way link between the presenter's Visibility and the editor's: hiding the editor
            // in Reload or Binder_PropertyChanged also hides the presenter, and setting the
            // presenter's Visibility hides the editor.
            Binding visibilityBinding = new Binding()
            {
                Source = control,
                Path = new PropertyPath(nameof(Visibility)),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            BindingOperations.SetBinding(
                this,
                VisibilityProperty,
                visibilityBinding);

            Binding isValueDefinedBinding = new Binding()
            {
                Source = binder,
                Path = new PropertyPath($"{nameof(binder.PropertyViewModel)}.{nameof(binder.PropertyViewModel.ValueDefined)}"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            BindingOperations.SetBinding(
                control,
                UndefinedValueService.ValueDefinedProperty,
                isValueDefinedBinding);

            if (binder.PropertyViewModel.ContentType == ContentType.Button)
            {
                // Button properties get their command from the view-model member whose name equals
                // the property name.
                Binding commandBinding = new Binding()
                {
                    Source = binder.ViewModel,
                    Path = new PropertyPath($"{binder.PropertyViewModel.Name}"),
                };

                BindingOperations.SetBinding(
                    control,
                    Button.CommandProperty,
                    commandBinding);
            }
        }

        /// <summary>
        /// Does nothing before Init; the editor and control binder from Init are kept, and only the
        /// data source changes.
        /// </summary>
        public void ReInit(IViewModel viewModel, IViewModelProperty viewModelProperty)
        {
            if (binder != null)
            {
                binder.PropertyChanged -= Binder_PropertyChanged;
                binder.ReBind(viewModel, viewModelProperty);
                Reload();
                CreateBindings();
            }
        }

        public void Reload()
        {
            if (binder == null || control == null || controlBinder == null)
            {
                return;
            }

            var val = binder.Value;
            controlBinder.Reload(val);
            SetEnabledToControl(binder.Enabled);
            // Enabled, visibility and read-only state are reapplied on every reload, so a value
            // change refreshes them too.
            control.Visibility = binder.Visible ? Visibility.Visible : Visibility.Collapsed;

            ReadOnly = binder.ReadOnly;
            // A null value gives a null Value string, not an empty one.
            Value = val?.ToString();
        }

        private void Binder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case nameof(ContentBinder.Enabled):
                    SetEnabledToControl(binder.Enabled);
                    break;
                case nameof(ContentBinder.Visible):
                    control.Visibility = binder.Visible ? Visibility.Visible : Visibility.Collapsed;
                    break;
                // A new value and a new list of possible values both trigger a full Reload.
                case nameof(ContentBinder.PossibleValues):
                case nameof(ContentBinder.Value):
                    Reload();
                    break;
            }
        }

        /// <summary>
        /// A disabled text box stays enabled but becomes read-only and leaves the Tab order; other
        /// editors use IsEnabled.
        /// </summary>
        private void SetEnabledToControl(bool enabled)
        {
            if (control is TextBoxBase textBoxBase)
            {
                textBoxBase.IsReadOnly = !enabled;
                textBoxBase.IsTabStop = enabled;
                return;
            }
            control.IsEnabled = enabled;
        }

        public ObservableCollection<DecorationData> Decorations
        {
            get { return (ObservableCollection<DecorationData>) GetValue(DecorationsProperty); }
            set { SetValue(DecorationsProperty, value); }
        }

        public string PropName { get; set; }
        public object Caption { get; set; }
        public string DisplayStyle { get; set; }
        public string LabelStyle { get; set; }

        public bool IsAdvanced { get; set; }
        public bool Fill { get; set; }

        public string Value
        {
            get { return GetValue(ValueProperty) as string; }
            set { SetValue(ValueProperty, value); }
        }

        public bool ReadOnly
        {
            get { return GetReadOnly(this); }
            set { SetReadOnly(this, value); }
        }

        public bool ControlPadding { get; set; }

        /// <summary>
        /// Valid only after Init has set controlBinder.
        /// </summary>
        public bool DisplaysCaption()
        {
            return controlBinder.DisplaysCaption();
        }

        public ControlSettings ControlSettings { get; set; }
    }
}
