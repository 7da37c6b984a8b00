/*
 * Runs the lingering notification that a polygon or split plane is not poured. It repours when its
 * one command runs, or at once if autostart is requested. Messages are set through Set, so
 * bindings see each stage. The pour work runs on the WPF dispatcher inside an analytics scope. The
 * message then changes to an informational done text, and Disappear is raised after a short pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RepourLingeringNotificationMessageViewModel : NotifyPropertyChangedBase, ILingeringNotificationMessageViewModel
    {
        /// <summary>
        /// Not readonly because OnRepour sets it to null when it finishes.
        /// </summary>
        private PcbPropertiesSharedData propertiesSharedData;

        private readonly IPourableDataObject[] dataObjects;

        private string message;
        private NotificationMessageType messageType;
        private bool haveCommand;


        public RepourLingeringNotificationMessageViewModel(
            PcbPropertiesSharedData propertiesSharedData,
            bool isAutostartRepourOnNotification,
            IPourableDataObject[] dataObjects)
        {
            Message = Resources.PolygonPour_PolygonNotPoured;
            MessageType = NotificationMessageType.Warning;
            this.propertiesSharedData = propertiesSharedData;
            this.dataObjects = dataObjects;

            var repourCommand = new SimpleCommand(OnRepour);
            Commands = new Dictionary<string, ICommand>
            {
                {Resources.PolygonPour_Repour, repourCommand}
            };

            // With autostart, the command is hidden and the repour starts at once. OnRepour is
            // async void, so the constructor returns when OnRepour reaches its first await.
            HaveCommand = !isAutostartRepourOnNotification;
            if (isAutostartRepourOnNotification)
            {
                OnRepour();
            }
        }

        public Guid Id => NotificationIdConstants.PolygonNotPoured;

        public NotificationMessageType MessageType
        {
            get => messageType;
            private set => Set(ref messageType, value);
        }

        public string Message
        {
            get => message;
            private set => Set(ref message, value);
        }

        public string HotKey => null;

        public IReadOnlyDictionary<string, ICommand> Commands { get; }

        public bool HaveCommand
        {
            get => haveCommand;
            private set => Set(ref haveCommand, value);
        }

        public bool IsLingering { get; private set; }

        public event EventHandler Disappear;

        private async void OnRepour()
        {
            Message = Resources.PolygonPour_Repouring;
            // Hides the command so the repour cannot start again while it runs.
            HaveCommand = false;

            try
            {
                // A plain auto-property, so setting it raises no change notification.
                IsLingering = true;
                // Background priority lets higher-priority dispatcher work, such as drawing the
                // new message, run first. Awaiting the task resumes here after the pour work is
                // done.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    using (new MeasureAnalyticsScope(propertiesSharedData.AnalyticsService,
                               propertiesSharedData.UpdateStrategy.CurrentScope, "RepourPolygonCommand", true))
                    {
                        // Split planes are poured one at a time. Polygon pours are handled by a
                        // single helper call whenever at least one is present, and the list is not
                        // passed to it.
                        foreach (var dataObject in dataObjects.OfType<PcbSplitPlaneDataObject>())
                            dataObject.PourSplitPlane();
                        if (dataObjects.Any(dataObject => dataObject is PcbPolygonPourDataObject))
                            PcbHelper.RepourSelectedPolygons();
                    }

                }, System.Windows.Threading.DispatcherPriority.Background).Task;

                // Reached only if the pour work did not throw. Otherwise the warning type and the
                // repouring text remain.
                MessageType = NotificationMessageType.Info;
                Message = Resources.Done;
            }
            finally
            {
                propertiesSharedData = null;

                // Runs even if the pour fails, so the notification still disappears about 0.7
                // seconds later.
                await Task.Delay(700);

                Disappear?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
