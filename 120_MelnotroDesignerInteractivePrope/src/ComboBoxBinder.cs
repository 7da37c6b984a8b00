/*
 * Keeps a WPF ComboBox in step with a ContentBinder's value and its possible values, and writes
 * the user's choice back. Reload builds one DecorationData item per visible possible value,
 * ordered by the Decorations list. It caches that item list, so a later reload with the same
 * PossibleValues instance only reselects an item. The SelectionChanged handler is detached during
 * every programmatic selection change, so reloads and clears never write back into the binder, and
 * it is reattached only for editable properties. IsReadOnly is bound to the binder once the
 * control has loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.Editors;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using DevExpress.Data.Extensions;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class ComboBoxBinder : BinderBase
    {
        private readonly ComboBox comboBoxControl;
        /// <summary>
        /// Cache of the PossibleValues instance and the item list built from it; ClearBinds resets
        /// both to null.
        /// </summary>
        private IEnumerable<object> lastPossibleValues;
        private List<DecorationData> lastDecorations;
        /// <summary>
        /// Kept so that a repeated Loaded event refreshes the existing IsReadOnly binding instead
        /// of creating another.
        /// </summary>
        BindingExpressionBase readOnlyBindingexpression;

        public ComboBoxBinder(ComboBox comboBoxControl)
        {
            this.comboBoxControl = comboBoxControl;
            this.comboBoxControl.SelectionChanged += SelectionChangedHandler;
            this.comboBoxControl.ItemTemplateSelector = new DecorationDataTemplateSelector();
            comboBoxControl.Loaded += LoadedComboBoxControl;
        }
		
		private void LoadedComboBoxControl(object sender, RoutedEventArgs e)
		{
			CreateReadOnlyBinding();
		}
		
        /// <summary>
        /// Pushes the picked item's Value into the binder; a cleared selection (SelectedItem null)
        /// or a read-only property writes nothing.
        /// </summary>
        private void SelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            if (ContentBinder?.PropertyViewModel is null)
            {
                return;
            }

            if (ContentBinder.PropertyViewModel.ReadOnly)
            {
                return;
            }

            if (comboBoxControl.SelectedItem is DecorationData decorationData)
            {
                ContentBinder.Value = decorationData.Value;
            }
        }

        public override void Reload(object propertyValue)
        {
            // Detached first so that setting SelectedItem and ItemsSource below does not write
            // back into ContentBinder.Value; the finally block reattaches it.
            comboBoxControl.SelectionChanged -= SelectionChangedHandler;

            try
            {
            
            ContentBinder.UpdatePossibleValues();

            var possibleValues = ContentBinder.PossibleValues;

            // Cached path: this is the same PossibleValues instance as the last build, so the
            // existing items are reused, with only their ViewModel refreshed and the matching item
            // reselected.
            if (lastDecorations != null && AreSamePossibleValues(possibleValues, lastPossibleValues))
            {
                comboBoxControl.SelectedItem = null;
                foreach (DecorationData decorationData in lastDecorations)
                {
                    decorationData.ViewModel = ContentBinder.ViewModel;

                    if (IsValueSelected(decorationData.Value, propertyValue))
                    {
                        comboBoxControl.SelectedItem = decorationData;
                    }
                }
                comboBoxControl.ItemsSource = lastDecorations;
                return;
            }

            comboBoxControl.ItemsSource = null;
            UpdateItemsSourceAndSelectedItem(propertyValue);
            }
            finally
            {
                // Reattached only when the property is editable, so after a reload a read-only
                // property's combo has no handler.
                if (ContentBinder.PropertyViewModel != null &&
                    !ContentBinder.PropertyViewModel.ReadOnly)
                {
                    comboBoxControl.SelectionChanged += SelectionChangedHandler;
                }
            }
        }

        /// <summary>
        /// Compares by reference, not by content: equal lists held in different instances force a
        /// rebuild, and so does null on either side.
        /// </summary>
        private static bool AreSamePossibleValues(IEnumerable<object> possibleValues, IEnumerable<object> lastPossibleValues)
        {
            if (possibleValues == null || lastPossibleValues == null)
            {
                return false;
            }
            return possibleValues == lastPossibleValues;
        }

        /// <summary>
        /// Builds the items in PossibleValues order, then sorts them by an index. A decorated value
        /// takes its position in Decorations; an undecorated one takes a running counter that
        /// starts at -1 and resumes after the last decorated position. Example: values A, B, C with
        /// Decorations [C, A] give A 1, B 1 (the counter then becomes 2) and C 0, so the list is C,
        /// A, B, and the stable OrderBy keeps A before B.
        /// </summary>
        private void UpdateItemsSourceAndSelectedItem(object propertyValue)
        {
            List<DecorationDataOrder> list = new List<DecorationDataOrder>();

            if (ContentBinder.PossibleValues != null)
            {
                int index = -1;

                // With no decorations every value gets a fresh item and consecutive indexes from
                // -1, so PossibleValues order is kept.
                bool sortByPossibleValues = Decorations == null || !Decorations.Any();
                
                foreach (var value in ContentBinder.PossibleValues)
                {
                    DecorationDataOrder decorationDataOrder;

                    var decorationData = sortByPossibleValues ? null : Decorations.FirstOrDefault(d => d.IsEnumEquals(value));
                    if (decorationData != null)
                    {
                        // Hidden decorated values are left out of the list entirely, so they can
                        // never be selected.
                        if (!decorationData.IsVisible)
                        {
                            continue;
                        }

                        index = Decorations.FindIndex(d => d.IsEnumEquals(value));
                        decorationDataOrder = new DecorationDataOrder(decorationData, index);
                    }
                    else
                    {
                        decorationData = new DecorationData();
                        decorationDataOrder = new DecorationDataOrder(decorationData, index);
                        index++;
                    }
                    
                    // A decorated value reuses the instance from Decorations, so Value and
                    // ViewModel are written into that shared object.
                    decorationData.Value = value;
                    decorationData.ViewModel = ContentBinder.ViewModel;

                    list.Add(decorationDataOrder);

                    // If several values match, the last one wins.
                    if (IsValueSelected(value, propertyValue))
                    {
                        comboBoxControl.SelectedItem = decorationData;
                    }
                }
            }
            
            var orderedList = list.OrderBy(d => d.Index).Select(d => d.DecorationData).ToList();
            comboBoxControl.ItemsSource = orderedList;

            // Lists for properties where IsWrapperDefinedValueProperty is true are not cached, so
            // every reload rebuilds them.
            if (!ContentBinder.IsWrapperDefinedValueProperty)
            {
                lastPossibleValues = ContentBinder.PossibleValues;
                lastDecorations = orderedList;
            }
        }

        /// <summary>
        /// Reference equality covers two nulls; Equals covers boxed values, so two separately boxed
        /// ints 3 match even though the references differ.
        /// </summary>
        private static bool IsValueSelected(object value, object propertyValue)
        {
            return (propertyValue == value) || (propertyValue != null && propertyValue.Equals(value));
        }

        /// <summary>
        /// Resets the selection with the handler detached so the reset writes nothing back, then
        /// drops the cache, the items and the read-only binding before calling the base ClearBinds.
        /// </summary>
        public override void ClearBinds()
        {
            try
            {
                comboBoxControl.SelectionChanged -= SelectionChangedHandler;
                comboBoxControl.SelectedIndex = -1;
            }
            finally
            {
                comboBoxControl.SelectionChanged += SelectionChangedHandler;
            }
            
            lastPossibleValues = null;
            lastDecorations = null;
            comboBoxControl.ItemsSource = null;
			BindingOperations.ClearBinding(comboBoxControl, ComboBox.IsReadOnlyProperty);
            base.ClearBinds();
        }
		
		private void CreateReadOnlyBinding()
		{
			// An active expression from an earlier Loaded is only refreshed; once ClearBinds has
			// removed the binding the old expression is no longer active, so a new binding is
			// created.
			if (readOnlyBindingexpression != null &&
                readOnlyBindingexpression.Status == BindingStatus.Active)
            {
                readOnlyBindingexpression.UpdateTarget();
                return;
            }
			
			Binding readOnlyBinding = new Binding()
            {
                Source = ContentBinder,
                Path = new PropertyPath(nameof(ContentBinder.ReadOnly)),
                Mode = BindingMode.OneWay
            };

            readOnlyBindingexpression = BindingOperations.SetBinding(comboBoxControl,
                ComboBox.IsReadOnlyProperty, readOnlyBinding);
		}
    
        private class DecorationDataOrder
        {
            private readonly DecorationData decorationData;
            private readonly int index;

            public DecorationDataOrder(DecorationData decorationData, int index)
            {
                this.decorationData = decorationData;
                this.index = index;
            }

            public DecorationData DecorationData
            {
                get { return decorationData; }
            }

            public int Index
            {
                get { return index; }
            }
        }
    }
}
