#pragma warning disable IDE0079
#pragma warning disable SA1101
#pragma warning disable SA1649
#pragma warning disable SA1652
namespace Melnotro.Performance.Communication
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// PerformanceMonitor Event struct. The event occurs in the client.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public readonly struct PerformanceEvent
    {
        /// <summary>
        /// The type event.
        /// </summary>
        public readonly PerformanceEventType EventType;

        /// <summary>
        /// Message of event. (In the future, the message can be pointer, integer or something known between both sides)
        /// </summary>
        public readonly uint Message;

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceEvent"/> struct.
        /// </summary>
        /// <param name="eventType">The type of event.</param>
        /// <param name="message">Message of event.</param>
        public PerformanceEvent(PerformanceEventType eventType, uint message)
        {
            // The fields are readonly, so a receiver given the event by ref can replace the whole
            // value but cannot change one field alone.
            this.EventType = eventType;
            this.Message = message;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceEvent"/> struct.
        /// </summary>
        /// <param name="eventType">The type of event.</param>
        public PerformanceEvent(PerformanceEventType eventType)
        {
            this.EventType = eventType;
            // A struct constructor must assign every field, so Message is set explicitly; zero
            // stands for an event that carries no message.
            this.Message = 0;
        }
    }
}
