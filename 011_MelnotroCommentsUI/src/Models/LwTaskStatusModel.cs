namespace Melnotro.Comments.UI.Models
{
    /// <summary>
    /// A task status as shown: its display name and the key it is stored under. A value type, so a
    /// thread with no status yet compares against an empty key.
    /// </summary>
    public struct LwTaskStatusModel
    {
        public LwTaskStatusModel(string name, string statusKey)
        {
            Name = name;
            StatusKey = statusKey;
        }

        public string Name { get; }

        public string StatusKey { get; }
    }
}
