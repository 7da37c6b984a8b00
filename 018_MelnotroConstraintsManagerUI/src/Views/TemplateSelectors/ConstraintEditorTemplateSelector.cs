/*
 * Chooses the editor template for an EditConstraintViewModel: the group template when its Type is
 * Group and the set template for any other type. Other items, or a container that is not a
 * FrameworkElement, get null.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Constraint;
using Melnotro.ConstraintsManager.UI.ViewModels.Constraints;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class ConstraintEditorTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            var constraintSetModel = item as EditConstraintViewModel;
            if (constraintSetModel != null)
            {
                return constraintSetModel.Type == ConstraintSetType.Group
                    ? element?.TryFindResource("ConstraintSetGroupDataTemplate") as DataTemplate
                    : element?.TryFindResource("ConstraintSetDataTemplate") as DataTemplate;
            }

            return null;

        }
    }
}
