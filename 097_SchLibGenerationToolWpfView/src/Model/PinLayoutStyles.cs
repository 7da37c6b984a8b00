namespace SchLibGenerationTool.Model
{
    /// <summary>
    /// How the wizard places the pins around the symbol body; Manual keeps the sides the user set.
    /// </summary>
    public enum PinLayoutStyles
    {
        Manual,
        Connector,
        ConnectorZigZag,
        SingleInLine,
        DualInLine,
        QuadSide
    }
}
