/*
 * Carries the full path of a document that became active; Trigger wraps the path and delivers it
 * synchronously to every subscriber of this message's bus.
 */
using System;

namespace Melnotro.Sch.Base.MessageBus.Messages;

public class DocumentActivated : EventArgs
{
    public string DocumentFullPath { get; set; }

    public DocumentActivated(string documentFullPath)
    {
        DocumentFullPath = documentFullPath;
    }

    public static void Trigger(object sender, string documentFilePath)
    {
        MessageBus<DocumentActivated>.Instance.SendMessage(sender, new DocumentActivated(documentFilePath));
    }
}
