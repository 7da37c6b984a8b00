namespace Melnotro.Comments.DataProvider.Serialization.JSONs.Drawing
{
    /// <summary>
    /// The JSON a thread's Drawing field holds: its drawing items.
    /// </summary>
    internal class JSONDrawing
    {
        public JSONDrawingItem[] Items { get; set; }
    }
}
