using System.Windows.Input;
using Melnotro.Common.Dialogs.Common.Enums;
using Melnotro.Common.Dialogs.Common.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Messages;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;
using Melnotro.Common.Dialogs.Properties;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// Represents area to print settings.
    /// </summary>
    public class AreaToPrintSettingsViewModel : BaseSettingsBlockViewModel<AreaToPrintSettings>
    {
        private ICommand selectAreaCommand;

        /// <inheritdoc />
        public AreaToPrintSettingsViewModel(
            AreaToPrintSettings model, 
            IPrintSettingsRepository repository, 
            IPrintPreviewViewModelFactory factory)
            : base(model, repository, factory)
        {
        }

        /// <summary>
        /// Sizes measurement units.
        /// </summary>
        public string Units => UnitSystem == global::Melnotro.Common.Dialogs.Common.Enums.Units.Metric ?
            Resources.Units_Metric :
            Resources.Units_Imperial;

        /// <summary>
        /// Read from the repository on every access, so the notifications raised on
        /// UnitsChangedMessage expose the new units.
        /// </summary>
        public Units UnitSystem => Repository.Units;

        /// <summary>
        /// Gets the value converter.
        /// </summary>
        public IValueConverter ValueConverter => Repository as IValueConverter;

        #region Model - related properties.

        /// <summary>
        /// Indicates that entire sheet will be printed.
        /// </summary>
        public bool EntireSheet
        {
            get => Model.EntireSheet;
            set
            {
                // SetAndRun returns false for an unchanged value, so the repository is not written
                // and the preview is not asked to refresh.
                if (SetAndRun(model => model.EntireSheet, value, Repository.SetEntireSheet))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        /// <summary>
        /// The horizontal offset (in the current measurement units) of the selected
        /// rectangular area's top-right corner.
        /// </summary>
        public int TopRightPointX
        {
            get => Model.TopRightPointX;
            set
            {
                if (SetAndRun(model => model.TopRightPointX, value, Repository.SetTopRightPointX))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        /// <summary>
        /// The vertical offset (in the current measurement units) of the selected
        /// rectangular area's top-right corner.
        /// </summary>
        public int TopRightPointY
        {
            get => Model.TopRightPointY;
            set
            {
                if (SetAndRun(model => model.TopRightPointY, value, Repository.SetTopRightPointY))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        /// <summary>
        /// The horizontal offset (in the current measurement units) of the selected
        /// rectangular area's bottom-left corner.
        /// </summary>
        public int BottomLeftPointX
        {
            get => Model.BottomLeftPointX;
            set
            {
                if (SetAndRun(model => model.BottomLeftPointX, value, Repository.SetBottomLeftPointX))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        /// <summary>
        /// The vertical offset (in the current measurement units) of the selected
        /// rectangular area's bottom-left corner.
        /// </summary>
        public int BottomLeftPointY
        {
            get => Model.BottomLeftPointY;
            set
            {
                if (SetAndRun(model => model.BottomLeftPointY, value, Repository.SetBottomLeftPointY))
                    Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        /// <summary>
        /// Gets the command to invoke the area selection dialog.
        /// </summary>
        public ICommand SelectAreaCommand =>
            selectAreaCommand ?? (selectAreaCommand = new RelayCommand<Window>(SelectAreaExecuted, CanSelectArea));

        #endregion

        /// <inheritdoc />
        public override void Invalidate()
        {
            // An empty property name tells WPF bindings that every property of this object
            // changed.
            OnPropertyChanged(string.Empty);
        }

        #region Messengers.

        /// <inheritdoc />
        protected override void SubscribeMessenger()
        {
            base.SubscribeMessenger();

            // Registered after the base subscriptions and unregistered before them, in mirror
            // order.
            Factory.Messenger.Register<UnitsChangedMessage>(this, OnUnitsChangedMessage);
        }

        /// <inheritdoc />
        protected override void UnsubscribeMessenger()
        {
            Factory.Messenger.Unregister<UnitsChangedMessage>(this, OnUnitsChangedMessage);

            base.UnsubscribeMessenger();
        }

        private void OnUnitsChangedMessage(UnitsChangedMessage obj)
        {
            OnPropertyChanged(nameof(Units));
            OnPropertyChanged(nameof(UnitSystem));
        }

        #endregion

        /// <summary>
        /// Always valid; the corner values are not checked here.
        /// </summary>
        public override bool IsValid => true;

        #region Commands logic.

        private bool CanSelectArea(Window owner)
        {
            // Picking an area is only allowed while the entire sheet is not selected.
            return !EntireSheet;
        }

        private void SelectAreaExecuted(Window owner)
        {
            // The repository writes into Model directly and bypasses the setters, so each change
            // is announced by hand and a single preview refresh is sent, only when the selection
            // succeeds.
            if (Repository.SelectSpecificArea(owner, Model))
            {
                OnPropertyChanged(nameof(EntireSheet));
                OnPropertyChanged(nameof(TopRightPointX));
                OnPropertyChanged(nameof(TopRightPointY));
                OnPropertyChanged(nameof(BottomLeftPointX));
                OnPropertyChanged(nameof(BottomLeftPointY));

                Factory.Messenger.Send(new PreviewSettingsChangedNotificationMessage(this));
            }
        }

        #endregion
    }
}
