/*
 * Mutable struct for one key event: virtual key, modifier list, optional result character and a
 * key-down flag.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts.Services;

public struct KeyPressInfo
{
	public int VirtualKey;
	public int[] Modifiers;
	public char? ResultChar;
	public bool KeyDown;
}
