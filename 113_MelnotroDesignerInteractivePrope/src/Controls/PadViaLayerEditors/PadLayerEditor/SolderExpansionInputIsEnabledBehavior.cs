/*
 * Sets IsEnabled on the attached element from five dependency properties combined with logical
 * AND. A change to any of them, and attaching the behavior, recomputes the result. Any false
 * input, or a Shape other than 202, disables the element.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls.PadViaLayerEditors.PadLayerEditor
{
    public class SolderExpansionInputIsEnabledBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// An input to the AND, not the element's own IsEnabled; default true leaves the decision
        /// to the other inputs.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(
                nameof(IsEnabled),
                typeof(bool),
                typeof(SolderExpansionInputIsEnabledBehavior),
                new PropertyMetadata(true, PropertyChangedCallback));

        /// <summary>
        /// Default 0 keeps the element disabled until Shape is set to 202.
        /// </summary>
        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register(
                nameof(Shape),
                typeof(int),
                typeof(SolderExpansionInputIsEnabledBehavior),
                new PropertyMetadata(0, PropertyChangedCallback));

        public static readonly DependencyProperty IsTentedProperty =
            DependencyProperty.Register(
                nameof(IsTented),
                typeof(bool),
                typeof(SolderExpansionInputIsEnabledBehavior),
                new PropertyMetadata(false, PropertyChangedCallback));

        /// <summary>
        /// Default true, so with the default IsTented of false this input does not disable the
        /// element.
        /// </summary>
        public static readonly DependencyProperty IsDefinedIsTentedProperty =
            DependencyProperty.Register(
                nameof(IsDefinedIsTented),
                typeof(bool),
                typeof(SolderExpansionInputIsEnabledBehavior),
                new PropertyMetadata(true, PropertyChangedCallback));

        public static readonly DependencyProperty IsDefinedIsExpansionManualShapeSelectedProperty =
            DependencyProperty.Register(
                nameof(IsDefinedIsExpansionManualShapeSelected),
                typeof(bool),
                typeof(SolderExpansionInputIsEnabledBehavior),
                new PropertyMetadata(true, PropertyChangedCallback));

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public int Shape
        {
            get => (int)GetValue(ShapeProperty);
            set => SetValue(ShapeProperty, value);
        }

        public bool IsTented
        {
            get => (bool)GetValue(IsTentedProperty);
            set => SetValue(IsTentedProperty, value);
        }

        public bool IsDefinedIsTented
        {
            get => (bool)GetValue(IsDefinedIsTentedProperty);
            set => SetValue(IsDefinedIsTentedProperty, value);
        }

        public bool IsDefinedIsExpansionManualShapeSelected
        {
            get => (bool)GetValue(IsDefinedIsExpansionManualShapeSelectedProperty);
            set => SetValue(IsDefinedIsExpansionManualShapeSelectedProperty, value);
        }

        /// <summary>
        /// Shared by all five properties; the direct cast holds because the callback is only
        /// registered on this type.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (SolderExpansionInputIsEnabledBehavior)d;
            behavior.UpdateIsEnabled();
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Callbacks do not fire for default values, and changes made before attaching find no
            // AssociatedObject, so the state is computed here.
            UpdateIsEnabled();
        }

        private void UpdateIsEnabled()
        {
            if (AssociatedObject != null)
            {
                // Example: true, 202, true, IsTented false, IsDefinedIsTented true enables the
                // element; setting IsTented true, or Shape to 0, disables it.
                AssociatedObject.IsEnabled =
                    IsEnabled
                    && Shape == 202
                    && IsDefinedIsExpansionManualShapeSelected is true
                    && IsTented is not true
                    && IsDefinedIsTented is not false;
            }
        }
    }
}
