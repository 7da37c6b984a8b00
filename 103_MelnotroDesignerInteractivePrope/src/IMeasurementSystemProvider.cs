/*
 * Exposes the current measurement system and raises an event when it changes;
 * ActualizeMeasurementSystem's argument may be omitted.
 */
using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface IMeasurementSystemProvider
	{
		event EventHandler<MeasurementChangedEventArgs> MeasurementSystemChanged;

		MeasurementSystem MeasurementSystem { get; }

		void ActualizeMeasurementSystem(MeasurementSystem? measurementSystem = null);
	}
}
