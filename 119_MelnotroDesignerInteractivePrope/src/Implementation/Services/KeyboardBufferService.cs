using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Services;

[ExcludeFromCodeCoverage]
internal class KeyboardBufferService : IKeyboardBufferService
{
    /// <summary>
    /// Keys recorded since the last SetKeyboardHook, oldest first.
    /// </summary>
    public Queue<KeyPressInfo> KeysBuffer { get; } = new();

    private GlobalKeyboardHook? hook;

    public void StopHook()
    {
        hook?.Dispose();
    }

    public void SetKeyboardHook()
    {
        // The old hook is released and the buffer emptied before the new hook goes in, so the
        // queue holds only this session's keys. Only key-up events are subscribed, so entries
        // added here have KeyDown false.
        StopHook();
        KeysBuffer.Clear();
        hook = new GlobalKeyboardHook();
        hook.KeyUp += KeyboardHookOnKeyUp;
    }

    private void KeyboardHookOnKeyUp(int key, bool shift, bool ctrl, bool alt)
    {
        AddKey(key, shift, ctrl, alt, true);
    }

    private void AddKey(int key, bool shift, bool ctrl, bool alt, bool isKeyUp)
    {
        // Modifier keys alone are never buffered; their state travels in Modifiers instead.
        if (key is 0xA0 or 0xA1 or 0x40000 or 0xA2 or 0xA3)
        {
            // 0xA0 - Shift LShift
            // 0xA1 -  RShift
            // 0x40000 - Alt Alt
            // 0xA2 - Ctrl LControl
            // 0xA3 - RControl
            // !!! This is strange thing (BUG?). Comment it and press alt then shift. You will get different keyState array resutls.
            return;
        }

        // Key up of the key whose key down is the last one in the buffer.
        if (isKeyUp && KeysBuffer.Any() && KeysBuffer.Last().VirtualKey == key && KeysBuffer.Last().KeyDown)
        {
            return;
        }

        // If keyboard hook is started in middle of pressed key. Maybe Melnotro problem with different keyboard keys handling.
        // It is the key up.
        // Alt + Right mouse button + F1.
        // Or just button F1.
        if (!KeysBuffer.Any())
        {
            if (key == 0x9) // Tab (Alt + Tab)
            {
                return;
            }

            if (key == 0x7A) // F11
            {
                // FullScreenButton = Key.F11, (Alt + Tab minimize second app) hm... it is key up.
                return;
            }
        }

        var charFromKey = KeyboardUtil.GetCharFromKey(key);

        var modifiers = default(List<int>?);
        // A key that translates to a character keeps Modifiers null, because the translation
        // already used the keyboard state. Only non-character keys check the Win key.
        if (!charFromKey.HasValue)
        {
            modifiers = new List<int>();
            if (shift)
            {
                modifiers.Add(0x10);
            } // Shift

            if (alt)
            {
                modifiers.Add(0x40000);
            } // Alt

            if (ctrl)
            {
                modifiers.Add(0x20000);
            } // Ctrl

            // Temp fix for using winkey combinations in Melnotro Designer for Win 5 OS. Key recognition common issue.
            if (GlobalKeyboardHook.GetWinPressed())
            {
                return;
            }
        }

        KeysBuffer.Enqueue(new KeyPressInfo
        {
            VirtualKey = key,
            Modifiers = modifiers?.ToArray(),
            ResultChar = charFromKey,
            KeyDown = !isKeyUp
        });
    }
}
