namespace SimModel.Models
{
    /// <summary>
    /// The syntax the model text is written in; None is the simulator's own.
    /// </summary>
    public enum ModelFormatType
    {
        None,
        MixedSim,
        LTSpice,
        PSpice
    }
}
