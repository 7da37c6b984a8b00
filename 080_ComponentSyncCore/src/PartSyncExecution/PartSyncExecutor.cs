/*
 * Synchronizes parts from the configured data sources to a server. It logs in once, then handles
 * the tables one after another. For each table it reads the parts, removes server parts for the
 * table's PLM instance, uploads the read parts and records whether any upload failed. Progress
 * messages go out through the Progress event, and a subscriber can set Cancel, which is honoured
 * only at steps marked as stoppable. The token source made in the constructor is checked at the
 * start of each upload, and its token is passed to the client's remove and upload calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melnotro.Sdk.DxpAppServer;
using Melnotro.Sdk.DxpAppServer.Contracts.PlmPartSyncService;
using ComponentSync.Core.Configuration;
using ComponentSync.Core.Execution;
using ComponentSync.Core.Resources;
using NLog;
using RT_AnalyticsMonitorInterface;

namespace ComponentSync.Core.PartSyncExecution
{
    internal class PartSyncExecutor : ISynchronizationExecutor
    {
        private const string LoggerName = "PartSyncExecutor";

        private static readonly Logger Log = LogManager.GetLogger(LoggerName);
        
        private PartSyncConfiguration Configuration { get; }
        /// <summary>
        /// This may be null, so it is only used through the null-conditional call in Execute.
        /// </summary>
        private readonly IAnalyticsMonitor analyticsMonitor = Utility.GetAnalyticMonitor();

        public PartSyncExecutor(PartSyncConfiguration configuration)
        {
            NLogLoggerName = LoggerName;
            // Cancelling this source from outside makes the next table's upload stop with
            // SynchronizationStoppedByUserException.
            CancellationTokenSourceIfSupported = new CancellationTokenSource();
            Configuration = configuration;
        }

        public SynchronizationResult Execute()
        {
            var totalPartsCount = 0;
            var hasErrors = false;

            // Login runs before any table is read. If it fails, the exception leaves Execute and
            // no table is processed.
            var client = Login();

            foreach (var dataSource in Configuration.DataSources)
            {
                foreach (var table in dataSource.Tables.Cast<PartDataSourceTable>())
                {
                    // The parts are put into a list so they can be counted and scanned many times
                    // during the removal comparison.
                    var parts = ReadParts(table).ToList();

                    UploadParts(client, table.PlmInstanceId, parts,
                        CancellationTokenSourceIfSupported.Token,
                        out var actionHasErrors);
                    // The flag stays set once any table reports upload failures. Failures do not
                    // stop later tables, but any exception ends the whole run.
                    hasErrors |= actionHasErrors;

                    // This counts parts read from the sources, not parts uploaded successfully.
                    totalPartsCount += parts.Count;
                }
            }

            analyticsMonitor?.TrackFeatureValue("CustomParts", "Quantity", totalPartsCount);

            return hasErrors
                ? SynchronizationResult.WithErrors
                : SynchronizationResult.Success;
        }

        public CancellationTokenSource CancellationTokenSourceIfSupported { get; }
        public string NLogLoggerName { get; }

        public event EventHandler<SynchronizationProgressEventArgs> Progress;

        private PlmPartSyncClient Login()
        {
            // canStopNow is false, so a cancel request made at this step is ignored.
            RaiseProgress(string.Format(LocalizedStrings.Synchronization_Message_LogOn, Configuration.Destination.Name),
                false);

            try
            {
                return PlmPartSyncClientFactory.LoginToServer(Configuration.Destination);
            }
            catch (SynchronizationException)
            {
                // A SynchronizationException is rethrown unchanged so that its own message is not
                // wrapped again.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged in full and wrapped with a localized message that
                // carries the original text.
                Log.Error(string.Format("Cannot login to destination:\n{0}", ex));
                throw new SynchronizationException(
                    string.Format(LocalizedStrings.Synchronization_Error_CannotLogin, ex.Message), ex);
            }
        }

        private IEnumerable<DTOPlmPart> ReadParts(PartDataSourceTable table)
        {
            RaiseProgress(
                string.Format(LocalizedStrings.Synchronization_Message_ExtractingDataForTable0,
                    table.Name), false);

            Log.Info("Extracting data from table '" + table.Name + "'");

            return PlmPartReader.ReadParts(table);
        }

        private void UploadParts(PlmPartSyncClient client,
            string plmInstanceId, ICollection<DTOPlmPart> parts,
            CancellationToken cancellationToken, out bool errorsLogged)
        {
            // Only failed uploads set this to true. Failed removals are logged but do not set it.
            errorsLogged = false;

            try
            {
                // Cancellation is checked before any server call is made for this table.
                cancellationToken.ThrowIfCancellationRequested();

                // An empty or whitespace instance id stops this table before the server is
                // contacted.
                if (string.IsNullOrWhiteSpace(plmInstanceId))
                {
                    throw new SynchronizationException(LocalizedStrings.Synchronization_Message_PlmInstanceIdCannotBeEmpty);
                }

                // A probe decides between removing only stale parts and clearing the whole
                // instance.
                if (ServerSupportsRemovePartMethod(client, plmInstanceId))
                {
                    // canStopNow is true, so a cancel request from a subscriber throws here.
                    RaiseProgress(string.Format(LocalizedStrings.Synchronization_Message_DeletingMissingPartsForTable0FromServer, plmInstanceId),
                        true);

                    var currentServerRecords = client.GetTimestampsAsync(plmInstanceId, cancellationToken).GetAwaiter().GetResult();

                    Log.Info($"Receive '{currentServerRecords.Count}' existing manufacturer parts for PlmInstanceId '{plmInstanceId}'");

                    // A server part is stale when no read part has the same manufacturer name and
                    // MPN, ignoring case. For example, a server part "Abc"/"X1" is kept if the
                    // source has "ABC"/"x1". Each server record is compared with the whole list of
                    // read parts.
                    var partsToRemove = currentServerRecords
                        .Where(serverPart =>
                            !parts.Any(a =>
                                string.Equals(a.ManufacturerName, serverPart.ManufacturerName, StringComparison.OrdinalIgnoreCase)
                                && string.Equals(a.MPN, serverPart.MPN, StringComparison.OrdinalIgnoreCase)))
                        .ToList();

                    if (partsToRemove.Any())
                    {

                        Log.Info(
                            $"Ready to remove '{partsToRemove.Count}' missing manufacturer parts for PlmInstanceId '{plmInstanceId}'");

                        var results = client.RemovePartsAsync(plmInstanceId, partsToRemove, cancellationToken)
                            .GetAwaiter().GetResult();

                        Log.Info(
                            $"Removed '{results.Count(item => item.Success)}' manufacturer parts for PlmInstanceId '{plmInstanceId}'");

                        // Failed removals are only logged, and the run goes on to the upload.
                        var errorItems = results.Where(item => !item.Success).ToList();
                        foreach (var item in errorItems)
                        {
                            Log.Error("Error with remove " + item.ManufacturerName + " - " + item.MPN + "  :  " + item.Message);
                        }
                    }
                }
                else
                {
                    // If the server does not support selective removal, every part of the instance
                    // is deleted before the upload sends the full set again.
                    RaiseProgress(string.Format(LocalizedStrings.Synchronization_Message_DeletingAllPartsForTable0FromServer, plmInstanceId),
                        true);

                    Log.Info("Removing All Parts for PlmInstanceId '" + plmInstanceId + "'");
                    client.RemoveAllPartsAsync(plmInstanceId, cancellationToken).GetAwaiter().GetResult();
                    Log.Info("Removed All Parts for PlmInstanceId '" + plmInstanceId + "'");
                }

                RaiseProgress(string.Format(LocalizedStrings.Synchronization_Message_SendingDataForTable0ToServer, plmInstanceId),
                    true);

                Log.Info($"Sending {parts.Count} manufacturer parts for PlmInstanceId '{plmInstanceId}')");


                // Only the failed results are kept from the upload response.
                var items = client.UploadPartAsync(plmInstanceId, parts, cancellationToken).GetAwaiter()
                    .GetResult().Where(item => !item.Success)
                    .ToList();

                if (items.Any())
                {
                    // Each failure is logged with its manufacturer, MPN and server message, and
                    // marks the table as having errors.
                    foreach (var item in items)
                    {
                        Log.Error(item.ManufacturerName + " - " + item.MPN + "  :  " + item.Message);
                        errorsLogged = true;
                    }
                }
                else
                {
                    Log.Info("Synchronization accomplished successfully");
                }
            }
            catch (OperationCanceledException oce)
            {
                // A cancelled token, from the token checks or the awaited client calls, is
                // reported as a stop requested by the user.
                throw new SynchronizationStoppedByUserException(oce);
            }
            catch (SynchronizationStoppedByUserException)
            {
                // A user stop, such as one thrown from RaiseProgress, passes through unchanged.
                // This catch must come before the general one.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure, including the check on an empty instance id, is logged and
                // rethrown as a SynchronizationException naming the instance.
                Log.Warn(string.Format("Error retrieving data from '{0}': {1}", plmInstanceId, ex));
                throw new SynchronizationException(string.Format(LocalizedStrings.Synchronization_Error_CannotLoadDataForTable01,
                    plmInstanceId, ex.Message), ex);
            }
        }


        /// <summary>
        /// Sends a real remove request for a single part with random GUID names, which no real part
        /// should match. A non-empty result list is taken to mean that selective removal is
        /// supported. CancellationToken.None makes this call ignore cancellation, and its
        /// exceptions reach the handlers in UploadParts.
        /// </summary>
        private bool ServerSupportsRemovePartMethod(PlmPartSyncClient client, string plmInstanceId)
        {
            var parts = new List<DTOPlmPartTimestamp>
            {
                new DTOPlmPartTimestamp
                {
                    ManufacturerName = Guid.NewGuid().ToString(),
                    MPN = Guid.NewGuid().ToString(),
                    SyncTimestamp = DateTime.Now
                }
            };

            var results = client.RemovePartsAsync(plmInstanceId,parts, CancellationToken.None).GetAwaiter().GetResult();

            return results.Count > 0;
        }

        /// <summary>
        /// Raises Progress so a subscriber can set Cancel. A cancel throws
        /// SynchronizationStoppedByUserException, with no inner exception, only when canStopNow is
        /// true. Otherwise the request is dropped.
        /// </summary>
        private void RaiseProgress(string status, bool canStopNow)
        {
            var args = new SynchronizationProgressEventArgs(status);
            Progress?.Invoke(this, args);
            if (args.Cancel)
            {
                if (canStopNow)
                {
                    throw new SynchronizationStoppedByUserException(null);
                }
            }
        }
    }
}
