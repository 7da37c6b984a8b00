namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// The values of the channel designator keywords for one hierarchy path: room name, channel
    /// prefix and index, sheet designator, sheet and document numbers.
    /// </summary>
    public class RoomDetails
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoomDetails"/> class.
        /// </summary>
        public RoomDetails(string roomName, string channelPrefix, string channelIndex, string channelAlpha,
            string sheetDesignator, string sheetNumber, string documentNumber)
        {
            this.RoomName = roomName;
            this.ChannelPrefix = channelPrefix;
            this.ChannelIndex = channelIndex;
            this.ChannelAlpha = channelAlpha;
            this.SheetDesignator = sheetDesignator;
            this.SheetNumber = sheetNumber;
            this.DocumentNumber = documentNumber;
        }

        public string RoomName { get; }

        public string ChannelPrefix { get; }

        public string ChannelIndex { get; }

        public string ChannelAlpha { get; }

        public string SheetDesignator { get; }

        public string SheetNumber { get; }

        public string DocumentNumber { get; }
    }
}
