/*
 * Shows a warning notification while changes are being accumulated on proxy data objects, and
 * offers Apply and Cancel commands. Apply swaps the message, hides the commands, runs the
 * accumulated changes and a properties refresh through the WPF dispatcher, and then shows a done
 * message. After that it releases its references, waits briefly and raises Disappear. Cancel
 * discards the changes and refreshes the properties without raising Disappear. Message and
 * HaveCommand raise change notifications so the view can follow the apply sequence.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Notifications
{
    internal class AccumulatedChangesNotificationViewModel : NotifyPropertyChangedBase, ILingeringNotificationMessageViewModel
    {
        /// <summary>
        /// The finally block of OnApplyChanges sets both fields to null.
        /// </summary>
        private PcbPropertiesSharedData propertiesSharedData;
        private IReadOnlyList<IAccumulateChangesProxyDataObject> dataObjects;
        private string message;
        private bool haveCommand;

        public AccumulatedChangesNotificationViewModel(string message, PcbPropertiesSharedData propertiesSharedData, IReadOnlyList<IAccumulateChangesProxyDataObject> dataObjects)
        {
            Message = message;
            this.propertiesSharedData = propertiesSharedData;
            this.dataObjects = dataObjects;

            var applyCommand = new SimpleCommand(OnApplyChanges, CanApplyChanges);
            var cancelCommand = new SimpleCommand(OnCancelChanges);

            // The localized captions used as keys are the labels of the two commands.
            Commands = new Dictionary<string, ICommand> {
                { Resources.Changes_Apply, applyCommand },
                { Resources.Changes_Cancel, cancelCommand }
            };

            HaveCommand = true;
        }

        /// <summary>
        /// Uses the pending-changes resource text as the message.
        /// </summary>
        public AccumulatedChangesNotificationViewModel(PcbPropertiesSharedData propertiesSharedData, IReadOnlyList<IAccumulateChangesProxyDataObject> dataObjects) : this(Resources.ChangesPending, propertiesSharedData, dataObjects)
        {
        }


        #region ILingeringNotificationMessageViewModel implementation
        /// <summary>
        /// Every instance reports the same fixed id.
        /// </summary>
        public Guid Id => NotificationIdConstants.ViaTemplateBasedAccumulation;
        public NotificationMessageType MessageType => NotificationMessageType.Warning;
        #endregion

        #region INotificationMessageViewModel implementation
        public string Message
        {
            get => message;
            private set => this.Set(ref message, value);
        }

        public string HotKey => null;

        public IReadOnlyDictionary<string, ICommand> Commands { get; }
        public bool HaveCommand
        {
            get => haveCommand;
            private set => this.Set(ref haveCommand, value);
        }
        /// <summary>
        /// Set to true when apply starts and not reset in this class; it raises no change
        /// notification.
        /// </summary>
        public bool IsLingering { get; private set; }

        public event EventHandler Disappear;

        private async void OnApplyChanges()
        {
            Message = Resources.ApplyingChanges;
            // Hiding the commands stops Apply from being started again while it is running.
            HaveCommand = false;

            try
            {
                IsLingering = true;
                // Apply and the refresh run together on the UI thread at Background priority, so
                // the "applying" message can be drawn before they start.
                await Application.Current.Dispatcher.InvokeAsync(() => {
                        AccumulatedChangesHelper.ApplyAccumulatedChanges(dataObjects);
                        propertiesSharedData.InvokeUpdateProperties();
                    }, DispatcherPriority.Background);
                Message = Resources.Done;
            }
            finally
            {
                // This block runs even when applying throws, and releases the references before
                // the 700 ms pause and Disappear.
                propertiesSharedData = null;
                dataObjects = null;
                await Task.Delay(700); // show "Done" for a while
                Disappear?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool CanApplyChanges()
        {
            // After an apply has run, dataObjects is null and the command reports it can execute.
            if (dataObjects is null)
            {
                return true;
            }

            // Only the first object decides: a stitching object is checked first, then a shielding
            // object, and any other type or an empty list gives true.
            IAccumulateChangesProxyDataObject firstObject = dataObjects.FirstOrDefault();
            if (firstObject is IPcbViaStitchingDataObject stitchingDataObject)
            {
                return stitchingDataObject.CanApply();
            }

            if (firstObject is IPcbViaShieldingDataObject shieldingDataObject)
            {
                return shieldingDataObject.CanApply();
            }

            return true;
        }

        private void OnCancelChanges()
        {
            // Relies on the references set in the constructor, which OnApplyChanges sets to null
            // in its finally block.
            AccumulatedChangesHelper.CancelAccumulatedChanges(dataObjects);
            propertiesSharedData.InvokeUpdateProperties();
        }
        #endregion
    }
}
