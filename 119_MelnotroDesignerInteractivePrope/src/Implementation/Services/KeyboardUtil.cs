/*
 * Turns a virtual-key code into the character it would produce under the calling thread's current
 * keyboard state, so modifiers such as Shift affect the result. It captures the key-state array,
 * maps the key to a scan code and passes both to ToUnicode, returning null for Esc, dead keys and
 * keys with no character.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Services;

internal class KeyboardUtil
{
    [DllImport("user32.dll")]
    public static extern bool GetKeyboardState(byte[] lpKeyState);

    public enum MapType: uint
    {
        MAPVK_VK_TO_VSC = 0x0,
        MAPVK_VSC_TO_VK = 0x1,
        MAPVK_VK_TO_CHAR = 0x2,
        MAPVK_VSC_TO_VK_EX = 0x3,
    }

    [DllImport("user32.dll")]
    public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

    [DllImport("user32.dll")]
    public static extern int ToUnicode(
        uint wVirtKey,
        uint wScanCode,
        byte[] lpKeyState,
        [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder
            pwszBuff,
        int cchBuff,
        uint wFlags);

    /// <summary>
    /// The GetCharFromKey.
    /// </summary>
    /// <param name="virtualKey">The virtualKey<see cref="int"/>.</param>
    /// <returns>The <see cref="char"/>.</returns>
    public static char? GetCharFromKey(int virtualKey)
    {
        if (0x1B == virtualKey) // Esc
        {
            return null;
        }

        // GetKeyboardState fills 256 bytes, one for each virtual-key code.
        var buf = new byte[256];
        GetKeyboardState(buf);
        var scanCode = MapVirtualKey((uint) virtualKey, MapType.MAPVK_VK_TO_VSC);

        var sb = new StringBuilder(2);

        // ToUnicode may write at most sb.Capacity chars; its return value drives the switch below.
        var result = ToUnicode((uint)virtualKey, scanCode, buf, sb, sb.Capacity, 0);

        switch (result)
        {
            // dead key
            case -1:
            // no translation
            case 0:
                return null;
            case 1:
                return sb[0];
            // When ToUnicode reports two or more chars, only the first is kept.
            default:
                // multiple chars were returned, return the first one
                return sb[0];
        }
    }
}
