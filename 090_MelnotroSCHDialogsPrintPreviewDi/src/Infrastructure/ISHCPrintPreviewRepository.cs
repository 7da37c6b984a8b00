namespace Melnotro.SCH.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// Describes an object that stores a set of properties for printing.
    /// </summary>
    /// <remarks>
    /// This is a role interface.
    /// </remarks>
    public interface ISHCPrintPreviewRepository
    {
        /// <summary>
        /// Sets the value indcating if the "no ERC" markers should be printed.
        /// </summary>
        void SetShowNoERCMarkers(bool value);

        /// <summary>
        /// Sets the value indcating if the "thin cross" drawing element should be printed.
        /// </summary>
        void SetThinCross(bool value);

        /// <summary>
        /// Sets the value indcating if the "thick cross" drawing element should be printed.
        /// </summary>
        void SetThickCross(bool value);

        /// <summary>
        /// Sets the value indcating if the "small cross" drawing element should be printed.
        /// </summary>
        void SetSmallCross(bool value);

        /// <summary>
        /// Sets the value indcating if the "checkbox" drawing element should be printed.
        /// </summary>
        void SetCheckbox(bool value);

        /// <summary>
        /// Sets the value indcating if the "triangle" drawing element should be printed.
        /// </summary>
        void SetTriangle(bool value);

        /// <summary>
        /// Sets the value indicating if the parameter sets drawing elements should be printed.
        /// </summary>
        void SetShowParameterSets(bool value);

        /// <summary>
        /// Sets the value indicating if the probes drawing elements should be printed.
        /// </summary>
        void SetShowProbes(bool value);

        /// <summary>
        /// Sets the value indicating if the blankets drawing elements should be printed.
        /// </summary>
        void SetShowBlankets(bool value);

        /// <summary>
        /// Sets the value indicating if the notes drawing elements should be printed.
        /// </summary>
        void SetShowNotes(bool value);

        /// <summary>
        /// Sets the value indicating if the collpased notes drawing elements should be printed.
        /// </summary>
        void SetIncludeCollapsedNotes(bool value);

        /// <summary>
        /// Sets the value indicating if the designators should be expanded.
        /// </summary>
        void SetExpandDesignator(bool value);

        /// <summary>
        /// Sets the value indicating if the net labels should be expanded.
        /// </summary>
        void SetExpandNetLabel(bool value);

        /// <summary>
        /// Sets the value indicating if the ports should be expanded.
        /// </summary>
        void SetExpandPort(bool value);

        /// <summary>
        /// Sets the value indicating if the sheet number parameters should be expanded.
        /// </summary>
        void SetExpandSheetNum(bool value);

        /// <summary>
        /// Sets the value indicating if the document number parameters should be expanded.
        /// </summary>
        void SetExpandDocNum(bool value);
    }
}
