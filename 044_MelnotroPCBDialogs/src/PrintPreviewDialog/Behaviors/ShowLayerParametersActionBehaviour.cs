/*
 * Runs a bound command when the mouse is pressed anywhere on the attached element, unless the
 * press lands on a colour picker or a bullet check box inside it. Action and ActionParameter are
 * dependency properties, so both can be bound in XAML. The handler is attached to PreviewMouseDown
 * and runs two checks. First it climbs the clicked element's templated-parent chain looking for a
 * ColorPicker. Then it hit-tests at the press point for an element templated by a BulletCheckBox
 * or a ColorPicker. The command runs only if neither check matched and CanExecute returns true.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.Behaviors
{
    public class ShowLayerParametersActionBehaviour : Behavior<UIElement>
    {
        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action", typeof(ICommand), typeof(ShowLayerParametersActionBehaviour), new PropertyMetadata(null));

        public static readonly DependencyProperty ActionParameterProperty =
            DependencyProperty.Register("ActionParameter", typeof(object), typeof(ShowLayerParametersActionBehaviour), new PropertyMetadata(null));

        public object ActionParameter
        {
            get => GetValue(ActionParameterProperty);
            set => SetValue(ActionParameterProperty, value);
        }

        public ICommand Action
        {
            get => (ICommand)GetValue(ActionProperty);
            set => SetValue(ActionProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewMouseDown += OnPreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseDown -= OnPreviewMouseWheel;

            base.OnDetaching();
        }

        private void OnPreviewMouseWheel(object sender, MouseButtonEventArgs e)
        {
            var isSpecialElement = false;
            // The templated-parent walk also catches elements nested several template levels
            // inside a colour picker, which the hit test below checks only one level deep.
            if (e.OriginalSource is FrameworkElement clicked && GetTemplatedParent<ColorPicker>(clicked) != null)
            {
                return;
            }

            // The handler is attached to AssociatedObject, so sender is that element and the point
            // is in the same coordinates as the hit test below.
            var position = e.GetPosition((UIElement)sender);

            // A callback hit test is used so the search can stop at the first special element
            // instead of only seeing the topmost visual.
            VisualTreeHelper.HitTest(AssociatedObject,
                null,
                result =>
                {
                    if (result.VisualHit is FrameworkElement element)
                    {
                        if (element?.TemplatedParent is BulletCheckBox || element?.TemplatedParent is ColorPicker)
                        {
                            isSpecialElement = true;
                            return HitTestResultBehavior.Stop;
                        }
                    }
                    return HitTestResultBehavior.Continue;
                },
            new PointHitTestParameters(position));

            // Comparing with true treats an unset Action as "do nothing" without a separate null
            // check.
            if (!isSpecialElement && this.Action?.CanExecute(this.ActionParameter) == true)
            {
                this.Action.Execute(this.ActionParameter);
            }
        }

        /// <summary>
        /// Recursively follows TemplatedParent and returns the nearest ancestor of type T. It
        /// returns null at the end of the chain or when a parent is not a FrameworkElement.
        /// </summary>
        private T GetTemplatedParent<T>(FrameworkElement source) where T : FrameworkElement
        {
            var parent = source?.TemplatedParent;
            if (parent == null)
            {
                return null;
            }

            if (parent is T t)
            {
                return t;
            }

            return GetTemplatedParent<T>(parent as FrameworkElement);
        }
    }
}
