/*
 * Mirrors an IList onto the ContentPresenter children of the attached Panel, reusing presenters
 * across refreshes instead of recreating them. Any list change triggers a full resync: every child
 * is collapsed, then the first Count children are made visible and given the matching item, and
 * extra presenters are created through CreateContentPresenter when the panel has too few. Children
 * are never removed, so surplus presenters stay collapsed. Template and margin changes are pushed
 * onto the existing children. Every child of the panel must be a ContentPresenter, or the Cast
 * calls throw InvalidCastException.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View
{
    public class CachedItemsPanelBehavior : Behavior<Panel>
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource),
            typeof(IList), typeof(CachedItemsPanelBehavior), new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate),
            typeof(DataTemplate), typeof(CachedItemsPanelBehavior), new FrameworkPropertyMetadata(null, OnItemTemplateChanged));

        public static readonly DependencyProperty ItemContentPresenterMarginProperty = DependencyProperty.Register(nameof(ItemContentPresenterMargin),
            typeof(Thickness), typeof(CachedItemsPanelBehavior), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender, OnItemContentPresenterMarginChanged));

        /// <summary>
        /// Moves the CollectionChanged subscription from the old list to the new one. It refreshes
        /// only for a non-null value, so setting ItemsSource to null leaves the current children
        /// and their content as they are.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (CachedItemsPanelBehavior)d;

            if (e.OldValue is INotifyCollectionChanged oldValue)
                oldValue.CollectionChanged -= behavior.ItemsSourceCollectionChanged;

            if (e.NewValue != null)
                behavior.UpdatePropertiesCollection();
            if (e.NewValue is INotifyCollectionChanged newValue)
            {
                // Removing before adding keeps at most one subscription of this handler, even when
                // the same collection instance is assigned again.
                newValue.CollectionChanged -= behavior.ItemsSourceCollectionChanged;
                newValue.CollectionChanged += behavior.ItemsSourceCollectionChanged;
            }
        }

        private static void OnItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (CachedItemsPanelBehavior)d;
            behavior.UpdateItemsTemplate();
        }

        private static void OnItemContentPresenterMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (CachedItemsPanelBehavior)d;
            behavior.UpdateItemsMargin();
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public Thickness ItemContentPresenterMargin
        {
            get { return (Thickness)GetValue(ItemContentPresenterMarginProperty); }
            set { SetValue(ItemContentPresenterMarginProperty, value); }
        }

        /// <summary>
        /// ItemsSource may be bound before the behavior is attached, and UpdatePropertiesCollection
        /// returns early while AssociatedObject is null, so the first real fill happens here.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            UpdatePropertiesCollection();
        }

        /// <summary>
        /// Override point for subclasses that need a different presenter type. The caller applies
        /// the margin after this returns, so implementations only need to set the template.
        /// </summary>
        protected virtual ContentPresenter CreateContentPresenter()
        {
            var contentPresenter = new ContentPresenter();
            if (ItemTemplate != null)
                contentPresenter.ContentTemplate = ItemTemplate;

            return contentPresenter;
        }

        /// <summary>
        /// Every kind of change, including Reset, Move and Replace, leads to a full resync rather
        /// than an incremental update.
        /// </summary>
        private void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdatePropertiesCollection();
        }

        private void UpdateItemsTemplate()
        {
            if (AssociatedObject == null)
                return;

            foreach (var contentPresenter in AssociatedObject.Children.Cast<ContentPresenter>())
                contentPresenter.ContentTemplate = ItemTemplate;
        }

        private void UpdateItemsMargin()
        {
            if (AssociatedObject == null)
                return;

            foreach (var contentPresenter in AssociatedObject.Children.Cast<ContentPresenter>())
                contentPresenter.Margin = ItemContentPresenterMargin;
        }

        /// <summary>
        /// Example: the panel holds 5 presenters and the list has 3 items. All 5 are collapsed,
        /// presenters 0 to 2 become visible with items 0 to 2, and 3 and 4 stay collapsed with
        /// their old Content. If the list then grows to 7, the 5 presenters are reused and 2 new
        /// ones are appended.
        /// </summary>
        private void UpdatePropertiesCollection()
        {
            if (AssociatedObject == null)
                return;

            if (ItemsSource == null)
                return;

            foreach (var child in AssociatedObject.Children.Cast<ContentPresenter>())
                child.Visibility = Visibility.Collapsed;

            for (var i = 0; i < ItemsSource.Count; i++)
            {
                ContentPresenter contentPresenter;
                if (AssociatedObject.Children.Count > i)
                {
                    contentPresenter = (ContentPresenter) AssociatedObject.Children[i];
                    contentPresenter.Visibility = Visibility.Visible;
                }
                else
                {
                    contentPresenter = CreateContentPresenter();
                    // New presenters need the current margin here, because UpdateItemsMargin only
                    // reaches children that already exist when the margin changes.
                    contentPresenter.Margin = ItemContentPresenterMargin;
                    AssociatedObject.Children.Add(contentPresenter);
                }
                contentPresenter.Content = ItemsSource[i];
            }

            // Runs only after a completed refresh, not when the method returns early for a missing
            // panel or list.
            OnUpdatedPropertiesCollection();
        }

        protected virtual void OnUpdatedPropertiesCollection()
        {
        }
    }
}
