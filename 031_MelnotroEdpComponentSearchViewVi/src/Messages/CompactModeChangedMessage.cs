namespace Melnotro.Edp.ComponentSearch.View.Messages
{
    /// <summary>
    /// Sent when the panel switches between compact and full mode.
    /// </summary>
    public class CompactModeChangedMessage
    {
        public CompactModeChangedMessage(bool inCompactMode)
        {
            InCompactMode = inCompactMode;
        }

        public bool InCompactMode { get; }
    }
}
