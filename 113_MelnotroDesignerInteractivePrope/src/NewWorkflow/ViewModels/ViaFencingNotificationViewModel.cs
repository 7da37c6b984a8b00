/*
 * Shows a panel notification that offers a single Create command, for either via stitching or via
 * shielding, on the given data objects. The constructor fixes the mode once, from whether any
 * object is a stitching object, and that mode picks the starting text, the in-progress text and
 * the Id. Running the command swaps the text, clears HaveCommand, marks the notice as lingering,
 * applies via fencing to the first object's source on the WPF dispatcher, and then reports Done.
 * About 700 ms after the run ends, successful or not, it raises Disappear.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ViaFencingNotificationViewModel : NotifyPropertyChangedBase,
                                                     IPanelNotificationMessage,
                                                     ILingeringNotificationMessageViewModel
    {
        /// <summary>
        /// Kept as given; the command reads only the first element, while the mode is decided from
        /// all of them.
        /// </summary>
        private readonly IDataObject[] dataObjects;
        private readonly bool isStitching;
        private string message;
        private NotificationMessageType messageType;
        private bool haveCommand;

        public ViaFencingNotificationViewModel(IDataObject[] dataObjects)
        {
            this.dataObjects = dataObjects;
            // True if at least one object is a stitching object, even when the first one is not;
            // set once here and never updated.
            this.isStitching = dataObjects.OfType<IPcbViaStitchingDataObject>().Any();
            this.Message = this.isStitching ? Resources.ViaFencing_CreateStitching : Resources.ViaFencing_CreateShielding;
            this.MessageType = NotificationMessageType.None;
            this.HaveCommand = true;
            this.Commands = new Dictionary<string, ICommand>()
            {
                { Resources.Create, new SimpleCommand(this.ExecuteCreateStitchingShielding, this.CanExecuteCreateStitchingShielding) }
            };
        }

        /// <summary>
        /// Asks the first data object whether it can be applied; an empty array, or a first object
        /// of neither kind, yields false, so the command cannot run.
        /// </summary>
        private bool CanExecuteCreateStitchingShielding()
        {
            var dataObject = this.dataObjects.FirstOrDefault();
            if (dataObject is IPcbViaStitchingDataObject viaStitchingDataObject)
            {
                return viaStitchingDataObject.CanApply();
            }
            else if (dataObject is IPcbViaShieldingDataObject viaShieldingDataObject)
            {
                return viaShieldingDataObject.CanApply();
            }
            return false;
        }

        private async void ExecuteCreateStitchingShielding()
        {
            this.Message = this.isStitching ? Resources.ViaFencing_CreatingStitching : Resources.ViaFencing_CreatingShielding;
            // Cleared before the work starts, so hosts bound to it see no command while the apply
            // runs.
            this.HaveCommand = false;

            this.IsLingering = true;

            try
            {
                // Queued at Background priority on the application dispatcher and awaited, so the
                // in-progress text set above can render before the apply runs.
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    PcbHelper.ApplyViaFencing((this.dataObjects.FirstOrDefault() as BasePcbDataObject).GetTrueSourceObject() as IPCB_SmartUnionObject);
                }, System.Windows.Threading.DispatcherPriority.Background).Task;

                // Reached only if the apply completes without throwing; otherwise the text stays
                // at the in-progress message.
                this.MessageType = NotificationMessageType.Information;
                this.Message = Resources.Done;
            }
            finally
            {
                // Runs on success and failure alike, so the notice always leaves after a 700 ms
                // pause.
                await Task.Delay(700);
                this.Disappear?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Turns true when the command first runs and is never reset.
        /// </summary>
        public bool IsLingering { get; private set; }

        public Guid Id => this.isStitching ? NotificationIdConstants.ViaStitchingCreate : NotificationIdConstants.ViaShieldingCreate;

        public NotificationMessageType MessageType
        {
            get => this.messageType;
            private set => this.Set(ref this.messageType, value);
        }

        public string Message
        {
            get => this.message;
            private set => this.Set(ref this.message, value);
        }

        public string HotKey => default;

        public IReadOnlyDictionary<string, ICommand> Commands { get; }
        public bool HaveCommand
        {
            get => this.haveCommand;
            private set => this.Set(ref this.haveCommand, value);
        }

        public event EventHandler Disappear;

        // As a panel notice it has no single action: its button is the one of Commands.
        string IPanelNotificationMessage.ActionText => null;

        ICommand IPanelNotificationMessage.Command => null;
    }
}
