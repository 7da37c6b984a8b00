/*
 * Checks compiled data by requiring every pin that is not hidden, in every part, to have both a
 * global and a local signal. The scan stops at the first pin that fails. In test mode a failure
 * throws; otherwise it is logged as an error and the result is returned.
 */
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.SignalCreator.Model;
using NLog;
using System.Linq;

namespace Melnotro.Sch.Compilation.Debug
{
	public class Layer3IntegrityChecker
	{
		private readonly string projectFilePath;
		private readonly CompiledData compiledData;

		private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		public Layer3IntegrityChecker(string projectFilePath, CompiledData compiledData)
		{
			this.projectFilePath = projectFilePath;
			this.compiledData = compiledData;
		}

		public IntegrityCheckerResult Check()
		{
			var result = CheckPinsSignals();
			if (!result.Result)
			{
				// The message is prefixed with the project file name without its extension.
				var failedMessage =
					$"Validation of {PathHelper.GetFileNameWithoutExtension(projectFilePath)}'s CompiledData: {result.Message}";
				if (DebugAdapter.Instance.TestMode)
				{
					throw new IntegrityCheckerException(failedMessage);
				}

				Logger.Error(failedMessage);
			}

			return result;
		}

		private IntegrityCheckerResult CheckPinsSignals()
		{
			foreach (var parts in compiledData.GetParts().Values)
			{
				foreach (var pin in parts.SelectMany(partInfo => partInfo.GetPins()))
				{
					// The first failing pin ends the whole scan, so a failure reports one pin
					// only.
					if (!IsPinHiddenOrAssociatedWithSignals(pin, out var result))
					{
						return result;
					}
				}
			}

			return new IntegrityCheckerResult(true);
		}


		private bool IsPinHiddenOrAssociatedWithSignals(PinInfo pinInfo, out IntegrityCheckerResult result)
		{
			if (!pinInfo.Value.IsHidden())
			{
				var resultMessage = string.Empty;
				// The global signal is checked first, so a pin missing both is reported as lacking
				// the global one.
				if (pinInfo.GlobalSignal == null)
				{
					resultMessage = $"PinInfo {pinInfo.GetDesignator(".")} from " +
									$"{pinInfo.Value.GetSchematicName()} isn't associated with any GlobalSignalInfo.";
				}
				else if (pinInfo.LocalSignal == null)
				{
					resultMessage = $"PinInfo {pinInfo.GetDesignator(".")} from " +
									$"{pinInfo.Value.GetSchematicName()} isn't associated with any LocalSignalInfo.";
				}

				if (resultMessage.Length > 0)
				{
					result = new IntegrityCheckerResult(false, resultMessage);
					return false;
				}
			}

			// Hidden pins, and pins with both signals, pass with a null result.
			result = null;
			return true;
		}
	}
}
