namespace SchLibGenerationTool.Model
{
    /// <summary>
    /// The side of the symbol body a pin leaves from.
    /// </summary>
    public enum PinSide
    {
        Left,
        Right,
        Top,
        Bottom
    }
}
