/*
 * Announces changed global preferences by passing the settings object itself; Trigger wraps it and
 * delivers it synchronously to every subscriber of this message's bus.
 */
using System;
using Melnotro.Sch.Base.Settings;

namespace Melnotro.Sch.Base.MessageBus.Messages;

public class PreferencesChanged : EventArgs
{
    public IGlobalSettings Settings { get; }

    public PreferencesChanged(IGlobalSettings settings)
    {
        Settings = settings;
    }

    public static void Trigger(object sender, IGlobalSettings value)
    {
        MessageBus<PreferencesChanged>.Instance.SendMessage(sender, new PreferencesChanged(value));
    }
}
