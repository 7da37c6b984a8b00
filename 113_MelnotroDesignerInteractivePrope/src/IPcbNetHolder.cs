namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    #region

    #endregion

    /// <summary>
    /// Holds all routing (Net + Classes) parameters for a given view model.
    /// </summary>
    public interface IPcbNetHolder
    {
        /// <summary>
        /// Gets the name of the net attached to current pcb primitive.
        /// </summary>
        string NetName { get; }

        /// <summary>
        /// Gets the net class name of current pcb primitive.
        /// </summary>
        string NetClassName { get; }

        /// <summary>
        /// Gets a value indicating whether the net class name is available for this view model.
        /// </summary>
        bool IsNetClassNameAvailable { get; }

        /// <summary>
        /// Gets the diff class name of the current pcb primitive.
        /// </summary>
        string DiffPairName { get; }

        /// <summary>
        /// Gets the diff class class name of the current pcb primitive.
        /// </summary>
        string DiffPairClassName { get; }

        /// <summary>
        /// Gets a value indicating whether the diff pair class name is available for this view model.
        /// </summary>
        bool IsDiffPairNameAvailable { get; }

        /// <summary>
        /// Gets the signal name of the current pcb primitive.
        /// </summary>
        string SignalName { get; }

        /// <summary>
        /// Gets the signal class name of the current pcb primitive.
        /// </summary>
        string SignalClassName { get; }

        /// <summary>
        /// Gets a value indicating whether the signal class name is available for this view model.
        /// </summary>
        bool IsSignalNameAvailable { get; }

        /// <summary>
        /// Gets the routing source type (Design, Manual, Board).
        /// </summary>
        string SourceType { get; }

        /// <summary>
        /// Gets a value indicating whether extra actions at routing property level is available.
        /// </summary>
        bool IsExtraActionAvailable { get; }
    }
}
