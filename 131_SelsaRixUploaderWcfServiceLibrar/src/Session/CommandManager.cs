/*
 * Keeps a lock-guarded registry of command invokers keyed by source file path, so a command built
 * for a package or BOM file can be looked up and disposed later. Each invoker wraps a
 * HandleCommand around a CommandReceiver that carries the import and send delegates.
 */
using SelsaRix.GarmeTia;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using System;
using System.Collections.Generic;

namespace SelsaRix.UploaderWcfServiceLibrary.Session
{
    public static class CommandManager
    {
        private static readonly object locker = new object();

        private static Dictionary<string, CommandInvoker> invokers =
            new Dictionary<string, CommandInvoker>();

        /// <summary>
        /// Builds the command but does not run it; the caller runs the returned invoker. A second
        /// registration for the same pathToPackage throws from Dictionary.Add.
        /// </summary>
        public static CommandInvoker AddInvoker(UploadConfiguration configuration, SelsaRixWebService api, string pathToPackage, string pathToUploaderBackup, UploadDataInfo catalog, UploadFile[] uploadFiles, Func<SelsaRixWebService, string, UploadDataInfo, List<SelsaRixDocument>> catalogAction, 
            Func<UploadFilesRequest, bool> sendFiles)
        {
            var commandReceiver = new CommandReceiver(configuration, api, pathToPackage, pathToUploaderBackup, catalog, uploadFiles)
            {
                ImportData = catalogAction,
                SendFiles = sendFiles
            };
            var commandInvoker = new CommandInvoker(new HandleCommand(commandReceiver));
            lock (locker)
            {
                invokers.Add(pathToPackage, commandInvoker);
            }

            return commandInvoker;
        }

        public static CommandInvoker AddInvoker(SelsaRixWebService api, string pathToBom, UploadDataInfo bom, Func<SelsaRixWebService, string, UploadDataInfo, List<SelsaRixDocument>> bomAction)
        {
            var commandReceiver = new CommandReceiver(api, pathToBom, bom) { ImportData = bomAction };
            var commandInvoker = new CommandInvoker(new HandleCommand(commandReceiver));
            lock (locker)
            {
                invokers.Add(pathToBom, commandInvoker);
            }

            return commandInvoker;
        }
        
        /// <summary>
        /// Runs at once on the calling thread without registering. With no package path and no
        /// ImportData, the receiver skips the import and goes straight to sending the upload files.
        /// </summary>
        public static void RunQuickInvoker(UploadConfiguration configuration, SelsaRixWebService api, string pathToUploaderBackup, UploadDataInfo catalog, UploadFile[] uploadFiles, Func<UploadFilesRequest, bool> sendFiles)
        {
            var commandReceiver = new CommandReceiver(configuration, api, null, pathToUploaderBackup, catalog, uploadFiles)
                                              {
                                                  SendFiles = sendFiles
                                              };
            var commandInvoker = new CommandInvoker(new HandleCommand(commandReceiver));
            commandInvoker.RunCommand();
        }

        public static void RemoveInvoker(string pathToSource)
        {
            lock (locker)
            {
                // The command is disposed before it is removed; an unknown path throws
                // KeyNotFoundException and leaves the registry unchanged.
                invokers[pathToSource].DisposeCommand();
                invokers.Remove(pathToSource);
            }
        }
    }
}
