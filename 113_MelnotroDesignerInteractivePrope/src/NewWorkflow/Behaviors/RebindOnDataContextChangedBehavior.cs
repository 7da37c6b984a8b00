/*
 * Re-applies chosen bindings on an element after its data context changes, so those bindings are
 * rebuilt against the new context. Attaching subscribes to DataContextChanged and detaching
 * unsubscribes. Each change schedules a pass at Loaded priority that checks every RebindSetter
 * whose target type matches the element, and clears and re-sets that property's binding when its
 * data item differs from the current data context.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using DevExpress.Mvvm.UI.Interactivity;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Behaviors;

public class RebindOnDataContextChangedBehavior : Behavior<FrameworkElement>
{
   public static readonly DependencyProperty SettersProperty =
       DependencyProperty.Register(nameof(Setters),typeof(ObservableCollection<RebindSetter>),typeof(RebindOnDataContextChangedBehavior),new PropertyMetadata(new ObservableCollection<RebindSetter> ()));

   public RebindOnDataContextChangedBehavior()
   {
      // Each instance gets its own collection, because the metadata default would otherwise be one
      // collection shared by every behavior.
      SetValue(SettersProperty, new ObservableCollection<RebindSetter>());
   }

   public ObservableCollection<RebindSetter> Setters
   {
      get => (ObservableCollection<RebindSetter>) GetValue(SettersProperty);
      set => SetValue(SettersProperty, value);
   }

   protected override void OnAttached()
   {
      base.OnAttached();
      AssociatedObject.DataContextChanged += OnDataContextChanged;
   }

   protected override void OnDetaching()
   {
      AssociatedObject.DataContextChanged -= OnDataContextChanged;
      base.OnDetaching();
   }


   private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
   {
      // Use it with a delay to skip initial state when Property has binding expression and  context change to the same item 
      AssociatedObject.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(RebindIfNeeded));
   }

   private void RebindIfNeeded()
   {
      // The deferred call can run after detaching, when there is no element left.
      if (AssociatedObject is null)
      {
         return;
      }
      var elementType = AssociatedObject.GetType();
      foreach (var utilSetter in Setters)
      {
         if (utilSetter.TargetType != null 
             && utilSetter.Property != null 
             && utilSetter.TargetType.IsAssignableFrom(elementType))
         {
            TryRebind(AssociatedObject, utilSetter.Property);
         }
      }
   }

   private static void TryRebind(FrameworkElement element, DependencyProperty property)
   {
      var bindingExpression = BindingOperations.GetBindingExpression(element, property);
      if (bindingExpression == null)
      {
         return;
      }
      // A binding already tied to the current context is left alone; otherwise the same Binding
      // object is cleared and set again to create a fresh expression.
      if (bindingExpression.DataItem == element.DataContext)
      {
         return;
      }
      var binding = bindingExpression.ParentBinding;
      if (binding == null)
      {
         return;
      }
      BindingOperations.ClearBinding(element, property);
      BindingOperations.SetBinding(element, property, binding);
   }
}

public class RebindSetter
{
   public Type TargetType { get; set; }
   public DependencyProperty Property { get; set; }
}
