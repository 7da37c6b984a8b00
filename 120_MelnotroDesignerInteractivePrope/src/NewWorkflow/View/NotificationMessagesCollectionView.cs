/*
 * Shows a bound collection of notification view models as stacked ContentPresenters, keeping one
 * presenter per notification Id and reusing it across collection changes instead of rebuilding the
 * panel. Setting the property moves the CollectionChanged subscription from the old collection to
 * the new one and refreshes, and every later change reruns Update. Update hides presenters whose
 * content is not a lingering notification, then shows or creates presenters for the current items,
 * so a lingering notification stays visible after leaving the collection until its Disappear event
 * collapses it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;

internal class NotificationMessagesCollectionView : StackPanel
{
    public static readonly DependencyProperty NotificationMessagesProperty =
        DependencyProperty.Register("NotificationMessages",
            typeof(ObservableCollection<INotificationMessageViewModel>),
            typeof(NotificationMessagesCollectionView),
            new UIPropertyMetadata(null, OnNotificationMessagesChanged));

    private static void OnNotificationMessagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var view = (NotificationMessagesCollectionView)d;
        if (e.OldValue is ObservableCollection<INotificationMessageViewModel> oldValue)
            oldValue.CollectionChanged -= view.NotificationMessagesCollectionChanged;

        var newValue = e.NewValue as ObservableCollection<INotificationMessageViewModel>;
        view.Update();
        if (newValue != null)
        {
            // Removing before adding keeps the handler attached at most once, so one collection
            // change causes one Update.
            newValue.CollectionChanged -= view.NotificationMessagesCollectionChanged;
            newValue.CollectionChanged += view.NotificationMessagesCollectionChanged;
        }
    }

    private void NotificationMessagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Update();
    }

    public ObservableCollection<INotificationMessageViewModel> NotificationMessages
    {
        get { return (ObservableCollection<INotificationMessageViewModel>)GetValue(NotificationMessagesProperty); }
        set { SetValue(NotificationMessagesProperty, value); }
    }

    /// <summary>
    /// Presenters are never removed from Children or from this map; a collapsed presenter is shown
    /// again when a notification with the same Id returns.
    /// </summary>
    private readonly Dictionary<Guid, ContentPresenter> cachedViews = [];

    private void Update()
    {
        foreach (var cachedView in cachedViews.Values)
        {
            // Lingering notifications are skipped here so they stay visible until their own
            // Disappear event fires.
            if (cachedView.Content is not ILingeringNotificationMessageViewModel {IsLingering: true})
                cachedView.Visibility = Visibility.Collapsed;
        }

        if (NotificationMessages == null)
            return;

        foreach (var notification in NotificationMessages)
        {
            if (cachedViews.TryGetValue(notification.Id, out var cachedView))
            {
                if (cachedView.Content is ILingeringNotificationMessageViewModel previousLingering)
                    previousLingering.Disappear -= LingeringNotificationOnDisappear;

                cachedView.Content = notification;
                cachedView.Visibility = Visibility.Visible;
            }
            else
            {
                cachedView = new ContentPresenter
                {
                    Margin = new Thickness(0, 4, 0, 0),
                    Content = notification,
                    ContentTemplate = FindResource(@"NotificationMessageDataTemplate") as DataTemplate
                };
                Children.Add(cachedView);
                cachedViews.Add(notification.Id, cachedView);
            }

            if (notification is ILingeringNotificationMessageViewModel lingering)
                lingering.Disappear += LingeringNotificationOnDisappear;
        }
    }

    private void LingeringNotificationOnDisappear(object sender, EventArgs e)
    {
        var lingering = (ILingeringNotificationMessageViewModel)sender;
        // The indexer throws if the Id was never cached.
        var cachedView = cachedViews[lingering.Id];
        // A presenter is collapsed only while it still shows this instance, so a late Disappear
        // from a replaced view model cannot hide a newer one with the same Id.
        if (cachedView.Content == lingering)
            cachedView.Visibility = Visibility.Collapsed;
    }
}
