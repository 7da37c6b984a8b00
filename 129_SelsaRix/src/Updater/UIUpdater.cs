/*
 * Drives a property update from a dashboard: the user picks a BOM or catalog, confirms, and the
 * base update runs on a background worker behind a progress dialog. BeforeUpdate stores the chosen
 * document, which GetRootBOMDocument hands to the base class and DoUpdate checks before starting.
 * State changes feed the progress dialog; error and success messages, and each property write, are
 * marshalled onto the dialog's UI thread with Invoke. The constructor subscribes the handlers and
 * sets the shared parent window used by UIHelper.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Dashboard;
using SelsaRix.Importer.Model;
using SelsaRix.Importer.Properties;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.UI;

namespace SelsaRix.Updater
{
    public class UIUpdater : Updater
    {
        private readonly IntPtr _parentWindow;

        /// <summary>
        /// Created once per updater and used only in BeforeUpdate to choose the BOM or catalog.
        /// </summary>
        private readonly UIDashboard _dashboard;
        private ProgressDialog _progressWindow;
        /// <summary>
        /// Null until a selection is made; a null value makes DoUpdate skip the update.
        /// </summary>
        private SelsaRixDocument _boMDocument;
        ConfigurationModel _configuration;
        public UIUpdater(IntPtr hwnd, string sourceProduct, ConfigurationModel configuration) :
            base(sourceProduct, configuration)
        {
            _parentWindow = hwnd;
            // Sets UIHelper's parent window for the dialogs it shows later.
            UIHelper.SetParentWindow(hwnd);

            _configuration = configuration;
            _dashboard = new UIDashboard(_parentWindow, SourceProductName, configuration, true, null);
            OnBeforeUpdate += BeforeUpdate;
            OnStateChanged += StateChanged;
        }
        /// <summary>
        /// Converts a 64-bit handle value and chains to the IntPtr constructor.
        /// </summary>
        public UIUpdater(Int64 hwnd, string sourceProduct, ConfigurationModel configuration) :
            this(new IntPtr(hwnd), sourceProduct, configuration)
        {
        }
        private void InitProgressDialog()
        {
            //init
            _progressWindow = new ProgressDialog();
            _progressWindow.SetCaptionText("Initialization");
            _progressWindow.ShowCancelButton();
            // Cancelling records a Canceled state and then asks the updater to stop.
            _progressWindow.Canceled += (s, e) =>
            {
                ChangeState("Canceling", StateType.Canceled);
                Cancel();
            };
            // The dialog closes when the worker completes, including after an exception or
            // cancellation.
            _progressWindow.BackgroundWorker.RunWorkerCompleted += (s, e) =>
            {
                _progressWindow.Close();
            };
            _progressWindow.Show(new WindowWrapper(_parentWindow));
            _progressWindow.Refresh();
            _progressWindow.BringToFront();
        }
        private void UpdateProgressDialog(string captionLabel, int value)
        {
            // Null-conditional: before InitProgressDialog runs there is no dialog, so progress is
            // silently dropped.
            _progressWindow?.BackgroundWorker?.ReportProgress(value, captionLabel);
        }
        private void ShowErrorDialog(State<StateType> state)
        {
            // The error box is shown on the dialog's UI thread because failures can be reported
            // from the worker.
            _progressWindow.Invoke((Action)(() =>
            {
                _progressWindow.Close();
                UIHelper.ShowErrorMessage(state.Message, "Application Error",
                    Log.GetLogFilePath(null, false));
            }));
        }
        private void ShowSuccessDialog(State<StateType> state)
        {
            _progressWindow.Invoke((Action)(() =>
            {
                // Logged errors or fatal messages produce a warning linking the log file instead
                // of the success message.
                if (Log.ErrorMessageCount + Log.FatalMessageCount > 0)
                {
                    var error = Log.GetLogFilePath(null, true);

                    UIHelper.ShowMessage(Resources.UpdaterMsg_Warning,
                        Resources.UpdaterMsg_DialogTitle,
                        EMessageBoxIcon.Warning,
                        error);
                }
                else
                {
                    UIHelper.ShowMessage(_parentWindow, Resources.UpdaterMsg_Success,
                        Resources.UpdaterMsg_DialogTitle,
                        EMessageBoxIcon.Information);
                }
            }));
        }
        protected void StateChanged(State<StateType> state)
        {
            switch (state.Type)
            {
                case StateType.Failed:
                    ShowErrorDialog(state);
                    break;
                case StateType.Success:
                    UpdateProgressDialog(state.Message, state.Progress);
                    // Waits 600 ms so the final progress stays on screen before the success box.
                    Thread.Sleep(600);
                    ShowSuccessDialog(state);
                    break;
                case StateType.Pending:
                default:
                    UpdateProgressDialog(state.Message, state.Progress);
                    break;
            }
        }

        protected void BeforeUpdate(Updater updater, string sourceId)
        {
            _boMDocument = _dashboard.SelectBomOrCatalog(sourceId,
                Resources.UpdaterMsg_SelectMultipleBOMsToUpdateProperties,
                "Select BOM or Catalog to be opened:");
            // Returns without cancelling when nothing is selected; DoUpdate then sees the null and
            // stops.
            if (_boMDocument == null) return;

            // Fills the confirmation text with the configured template name and the selected BOM
            // part number; it is shown only when property creation is not allowed.
            var msg = SelsaRix.UI.Properties.Resources.btnUpdateProperties_Confirmation.Replace("<template_name>",
               _configuration.PropertyTemplate).Replace("<BOM_PartNumber>",
               _boMDocument.BomPartNumber);

            // With property creation allowed, the user is shown the list of updatable properties;
            // otherwise a shorter Continue/Cancel confirmation is used.
            if (_configuration.AllowPropertyCreationIfNotExist)
            {
                var props = GetPropertiesWhichCanBeUpdated(sourceId);
                var str = String.Join("\n", props);
                var sb = new StringBuilder();

                sb.AppendLine(SelsaRix.UI.Properties.Resources.btnUpdateProperties_ConfirmationEx);
                sb.AppendLine();
                sb.Append(str);

                var res = UIHelper.ShowYesNoDialog(_parentWindow, sb.ToString(), "[SelsaRix]", "&Ok", "&Cancel");
                if (!res)
                {
                    updater.Cancel();
                }
            }
            else
            {            
                var res = UIHelper.ShowYesNoDialog(_parentWindow, msg, "[SelsaRix]", "Continue", "Cancel");
                if (!res)
                {
                    updater.Cancel();
                }
            }
        }
        /// <summary>
        /// Gives the base class the document chosen in BeforeUpdate as the root to update; null if
        /// nothing was chosen.
        /// </summary>
        protected override SelsaRixDocument GetRootBOMDocument(string modelSourceId)
        {
            return _boMDocument;
        }
        protected override void DoUpdate(string modelSourceId)
        {
            if (_boMDocument == null) return;

            InitProgressDialog();//show progress

            // Attached before RunWorkerAsync, so the base update runs on the worker thread and
            // this method returns immediately.
            _progressWindow.BackgroundWorker.DoWork += (s, e) =>
            {
                base.DoUpdate(modelSourceId);
            };
            _progressWindow.BackgroundWorker.RunWorkerAsync();//start background thread
        }
        protected override void UpdateProperty(string elementSourceId, BOMProperty property)
        {
            // Invoke blocks the worker until each property write finishes on the UI thread, so
            // every property costs one round trip to that thread.
            _progressWindow.Invoke((Action)(() =>
            {
                base.UpdateProperty(elementSourceId, property);
            }));
        }
    }
}
