/*
 * Hosts the comparison server module and registers its single "Compare" command. Each call parses
 * the parameter text, builds a CompareCommand with the client and this module's logger, and runs
 * it synchronously. Any exception is logged as fatal with its message only, then rethrown to the
 * caller.
 */
using System;
using System.Text;
using Melnotro.Comparison.Comparer;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.LogicalChangesReport;
using Melnotro.Comparison.Matching;
using Melnotro.Comparison.Sch;
using Newtonsoft.Json;
using RT_ClientServerInterface;
using RT_LoggerInterfaces;
using RT_Workspace;
using DXP;
using Melnotro.Comparison.Serialization;
using Melnotro.Comparison.Server.Commands;

namespace Melnotro.Comparison.Server
{
    public class ComparisonServerModule : ServerModule
    {
        public const string ServerName = "Melnotro.Comparison.Server";
        public const string CommandNameCompare = "Compare";
        private readonly IClient client;
        private readonly ILogger logger;

        public ComparisonServerModule(IClient client) : base(ServerName)
        {
            this.client = client;
            // The logger is created through GlobalVars.Client, not the client passed in, and is
            // named after the server.
            logger = GlobalVars.Client.GetClientAPI().GetLogManager().CreateLogger(ServerName);
        }

        /// <summary>
        /// Returns null for every kind, so this module provides no document instances of its own.
        /// </summary>
        protected override IServerDocument NewDocumentInstance(string kind, string fileName)
        {
            return null;
        }

        protected override void InitializeCommands()
        {
            CommandLauncher.RegisterCommand(CommandNameCompare, new CommandProc(Compare), null);
        }

        private void Compare(IServerDocumentView view, StringBuilder parameters)
        {
            try
            {
                // A null builder becomes a null string here, which FromString rejects with
                // ArgumentNullException.
                var command = new CompareCommand(ComparisonParameters.FromString(parameters?.ToString()), new Contracts.Environment(client, logger));
                command.Execute();
            }
            catch (Exception ex)
            {
                logger.Fatal(ex.Message);
                // A bare throw rethrows the exception with its original stack trace after logging.
                throw;
            }
        }
    }
}
