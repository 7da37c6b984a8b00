/*
 * Checks a web service for a newer add-in version, downloads its installer in the background while
 * a progress dialog shows, then asks the user to run it. AddinHasUpdates must report an update
 * first, because it is the only place the download link is stored. DownloadNewVersion then records
 * the target folder, app name and window handle, shows the progress UI and starts a
 * BackgroundWorker, which starts an asynchronous download. The progress and completion handlers
 * share a static lock. On completion the user is asked whether to update; if they agree, the
 * installer starts and the exit callback runs. Check results go out through one shared State
 * object and the ProgressChanged event.
 */
using SelsaRix.InternalLogger;
using SelsaRix.UI;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using SelsaRix.Importer.Model;
using SelsaRix.GarmeTia.Models;
using SelsaRix.GarmeTia;
using SelsaRix.UI.Properties;

namespace SelsaRix.Importer
{
    public class AddinUpdater
    {
        /// <summary>
        /// Raised by SetState with the same State instance every time, so a subscriber that keeps
        /// it will see it change on later calls.
        /// </summary>
        public event Action<State<AddinUpdateStateType>> ProgressChanged;
        public State<AddinUpdateStateType> State { get; private set; } = new State<AddinUpdateStateType>();

        private Action _onExitCadTool;
        private int _mainWindowHandle;
        private string _apiUrl;
        private string _updateUrl;
        private string _sourceProduct;
        private string _appName;
        private string _filePath;
        private int _progressPercentage;
        /// <summary>
        /// Static, so every AddinUpdater instance shares it; it serializes progress-dialog updates
        /// with the completion handling.
        /// </summary>
        private static object _locker = new object();
        private BackgroundWorker _worker;

        public AddinUpdater(string apiUrl, string sourceProduct, Action onExitCadTool)
        {
            _apiUrl = apiUrl;
            _sourceProduct = sourceProduct;
            _onExitCadTool = onExitCadTool;
        }

        /// <summary>
        /// Compares the caller's version with the version the service reports for _sourceProduct:
        /// current 1.2.0 against reported 1.3 gives CompareTo &lt; 0, so the link is stored and
        /// true returned; an equal or older reported version gives NoUpdates and false; any failure
        /// sets Failed with the message and rethrows.
        /// </summary>
        public bool AddinHasUpdates(Version currentVersion)
        {
            try
            {
                var pluginInfo =
                    new SelsaRixWebService("autoupdate", "autoupdate", _apiUrl)
                        .GetPluginInfo(_sourceProduct);

                // Version(string) throws on a missing or malformed version text, which ends in the
                // catch below.
                var newPluginVersion = new Version(pluginInfo.Version);

                if (currentVersion.CompareTo(newPluginVersion) < 0)
                {
                    // DownloadNewVersion downloads nothing unless this has run first.
                    _updateUrl = pluginInfo.DownloadLink;

                    SetState(AddinUpdateStateType.HasUpdates, 0, string.Empty);

                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Debug("AddinHasUpdates. AddinHasUpdates. Error while version retrieve: '{0}'", ex.Message);

                SetState(AddinUpdateStateType.Failed, 0, ex.Message);

                throw ex;
            }

            SetState(AddinUpdateStateType.NoUpdates, 0, string.Empty);

            return false;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread and only starts the download; the rest of the work
        /// happens in the two WebClient handlers.
        /// </summary>
        private void downloadNewVersionAsync(object sender, DoWorkEventArgs args)
        {
            try
            {
                Log.Debug("AddinUpdated. DownloadNewVersion. _updateUrl: '{0}'", _updateUrl);
                Log.Debug("AddinUpdated. DownloadNewVersion. filePath: '{0}'", _filePath);

                // With no link (no update found) or no target folder, it returns without
                // downloading.
                if (string.IsNullOrEmpty(_updateUrl) || string.IsNullOrEmpty(_filePath))
                {
                    Log.Debug("AddinUpdated. DownloadNewVersion. FilePath empty");
                    return;
                }

                try
                {
                    var fileName = $@"{_sourceProduct}_SelsaRixExtractor_AddIn.msi";
                    // _filePath changes from a folder to the installer's full path, e.g. folder
                    // C:\Temp and product X give C:\Temp\X_SelsaRixExtractor_AddIn.msi; the
                    // completion handler starts that path.
                    _filePath = Path.Combine(_filePath, fileName);

                    Log.Debug("AddinUpdated. DownloadNewVersion. start update");

                    using (WebClient client = new WebClient())
                    {
                        _progressPercentage = 0;

                        client.DownloadProgressChanged += OnDownloadProgressChanged;
                        client.DownloadFileCompleted += OnDownloadFileCompleted;
                        // DownloadFileAsync returns at once; progress and the final result arrive
                        // later through the two handlers.
                        client.DownloadFileAsync(new Uri(_updateUrl), _filePath);
                    }

                    Log.Debug("AddinUpdated. DownloadNewVersion. Run installer");
                }
                catch (Exception exception)
                {
                    Log.Debug("AddinUpdated. DownloadNewVersion. Error while update: '{0}'", exception.Message);

                    UIHelper.CloseProgressDialog();
                    UIHelper.SetMouseDefaultCursor();

                    // Rethrown to the outer catch, which shows the update error message with the
                    // app name.
                    throw exception;
                }
            }
            catch (Exception ex)
            {
                Log.Debug("AddinUpdated. DownloadNewVersion. Error while update: '{0}'", ex.Message);

                UIHelper.ShowMessage(String.Format(Resources.addinUpdateErrorMessage, _appName), EMessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Every outcome closes the progress dialog first; an error or a cancelled download shows
        /// the error message and stops, otherwise the user is asked and, on confirmation, the
        /// installer is started before the exit callback runs.
        /// </summary>
        private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            lock (_locker)
            {
                UIHelper.CloseProgressDialog();

                if (e.Error != null || e.Cancelled)
                {
                    Log.Debug("AddinUpdated. DownloadNewVersion. Download not completed: '{0}'", e.Error?.Message);
                    UIHelper.SetMouseDefaultCursor();
                    UIHelper.ShowMessage(String.Format(Resources.addinUpdateErrorMessage, _appName), EMessageBoxIcon.Error);
                    return;
                }

                if (string.IsNullOrEmpty(_filePath))
                    throw new System.ApplicationException("Update file is missed.");

                Log.Debug("_addinUpdater. Installer downloaded");
                var result = UIHelper.ShowMessage(_mainWindowHandle, string.Format(Resources.msg_AddInUpdate, _appName), "[SelsaRix]:", EMessageBoxIcon.Information);
                UIHelper.SetMouseDefaultCursor();

                if (result)
                {
                    RunAddinUpdate(_filePath);
                    _onExitCadTool?.Invoke();
                }
            }
        }

        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Only increases are forwarded: reports of 10, 10 and 25 update the dialog at 10 and
            // 25; the comparison is done outside the lock.
            if (_progressPercentage < e.ProgressPercentage)
            {
                _progressPercentage = e.ProgressPercentage;

                lock (_locker)
                {
                    Log.Debug("AddinUpdated. DownloadNewVersion. update in progress: '{0}'", e.ProgressPercentage);

                    UIHelper.UpdateProgressDialog(Resources.addinUpdateMessage, e.ProgressPercentage);
                }
            }
        }

        /// <summary>
        /// Call after AddinHasUpdates returned true; filePath is the folder the installer is saved
        /// to, and mainWindowHandle (default 0) becomes the owner of the confirmation message.
        /// </summary>
        public void DownloadNewVersion(string filePath, string appName, int mainWindowHandle = 0)
        {
            _filePath = filePath;
            _appName = appName;
            _mainWindowHandle = mainWindowHandle;

            UIHelper.SetMouseWaitCursor();
            UIHelper.ShowProgressDialog();

            // A new worker is created per call; errors are handled inside its handler, so the
            // worker's own completion reporting is not used.
            _worker = new BackgroundWorker();
            _worker.DoWork += downloadNewVersionAsync;
            _worker.RunWorkerAsync();
        }

        public void RunAddinUpdate(string path)
        {
            Log.Debug("AddinUpdated. RunAddinUpdate. path: '{0}'", path);

            if (string.IsNullOrEmpty(path))
            {
                Log.Debug("AddinUpdated. RunAddinUpdate. Path is empty");
                return;
            }

            // Starting the .msi path opens it through its shell file association.
            Process.Start(path);
        }

        private void SetState(AddinUpdateStateType type, int progres, string message)
        {
            State.Type = type;
            State.Message = message;
            State.Progress = progres;

            ProgressChanged?.Invoke(State);
        }
    }
}
