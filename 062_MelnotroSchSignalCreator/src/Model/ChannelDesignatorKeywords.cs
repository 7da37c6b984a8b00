/*
 * Read-only struct holding a RoomDetails value and three strings (component prefix, component
 * index and component); each is set once in the constructor because the properties have no
 * setters.
 */
namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// Represents the keywords, that must be replaced with other source components.
    /// </summary>
    public struct ChannelDesignatorKeywords
    {
        public RoomDetails RoomDetails { get; }
        public string ComponentPrefix { get; }
        public string ComponentIndex { get; }
        public string Component { get; }

        /// <summary>
        /// Arguments are positional; a default instance skips this constructor and leaves the three
        /// strings null.
        /// </summary>
        public ChannelDesignatorKeywords(RoomDetails roomDetails, string componentPrefix, string componentIndex, string component)
        {
            this.RoomDetails = roomDetails;
            this.ComponentPrefix = componentPrefix;
            this.ComponentIndex = componentIndex;
            this.Component = component;
        }
    }
}
