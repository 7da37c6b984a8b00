/*
 * Receives the text messages pushed over the host's server connection and hands them to the in-use
 * processor. Each message is parsed as JSON into a project message. One that carries a project
 * GUID goes to that project's handler, and anything else triggers a full state reload. Once
 * Dispose has run, every later message is ignored.
 */
using System;
using Melnotro.Dxp.Edms.InUseManager.Interfaces;
using Melnotro.Sdk.DxpAppServer.Contracts.InUseService;
using Newtonsoft.Json;
using Rt_EDMS;

namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    /// <summary>
    /// Takes the text messages the host's server connection pushes. A message naming a project
    /// updates that project; one without a project reloads every state.
    /// </summary>
    public sealed class PushNotificationsManager : IPushNotificationsManager, IEDMS_TextMessageHandler
    {
        private readonly IInUseProcessor processor;
        private readonly Logger log = new Logger();
        private bool disposed;

        public PushNotificationsManager(IInUseProcessor processor)
        {
            this.processor = processor;
        }

        public void HandleTextMessage(string argMessage)
        {
            // Blank messages and messages that arrive after Dispose are dropped before parsing, so
            // the processor is never called for them.
            if (disposed || string.IsNullOrWhiteSpace(argMessage))
            {
                return;
            }

            try
            {
                var message = JsonConvert.DeserializeObject<ProjectWsMessage>(argMessage);
                // A JSON null or a body without a GUID yields a null or empty ProjectGuid, which
                // is treated as a change to all states.
                if (string.IsNullOrEmpty(message?.ProjectGuid))
                {
                    processor.LoadStates();
                }
                else
                {
                    processor.HandleProjectPushNotification(message);
                }
            }
            catch (Exception exc)
            {
                log.Error(exc, "Cannot handle push message: " + argMessage);
            }
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
