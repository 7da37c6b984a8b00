namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	/// <summary>
	/// Provides spesialized telemetry data.
	/// Generic events are reported automatically when property of object is changed.
	/// </summary>
	public interface IAnalyticsProvider
	{
		/// <summary>
		/// Generic usage event.
		/// It doesn't necessary to call if APL can recognize and tranform value to string format.
		/// </summary>
		void ReportPropertyValueChanged(IDataObject dataObject, string objectTypeName, string propertyName);
	}
}
