/*
 * Contract with calls to start and stop a keyboard hook, and a queue of KeyPressInfo records.
 */
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts.Services
{
	public interface IKeyboardBufferService
	{
		void SetKeyboardHook();
		Queue<KeyPressInfo> KeysBuffer { get; }

		void StopHook();
	}
}
