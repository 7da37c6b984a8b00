/*
 * Declares the settings the converter reads: the output file, comma-separated designator prefixes
 * for each component kind, the length unit, net-tie merging and the part-name override. Each
 * setting has a setter, and the options can be copied from another instance and loaded or saved
 * through XML.
 */
namespace Melnotro.Ansys.Exporter
{
    /// <summary>
    /// The export settings read by the converter, set from command arguments and saved as XML.
    /// </summary>
    public interface IAnsysExportOptions
    {
        string GetOutputFileName();
        /// <summary>
        /// Each prefix list is comma-separated, such as R,RN; the converter trims the entries and
        /// compares them ignoring case.
        /// </summary>
        string GetResistorPrefixes();
        string GetCapacitorPrefixes();
        string GetInductorPrefixes();
        string GetInputOutputPrefixes();
        string GetIntegratedCircuitsPrefixes();
        LengthUnit GetLengthUnits();
        bool GetMergeNetTies();
        bool GetOverridePartNumber();
        string GetOverrideParameterName();

        void SetOutputFileName(string fileName);
        void SetResistorPrefixes(string commaSeparatedPrefixes);
        void SetCapacitorPrefixes(string commaSeparatedPrefixes);
        void SetInductorPrefixes(string commaSeparatedPrefixes);
        void SetInputOutputPrefixes(string commaSeparatedPrefixes);
        void SetIntegratedCircuitsPrefixes(string commaSeparatedPrefixes);
        void SetLengthUnits(LengthUnit unit);
        void SetMergeNetTies(bool merge);
        void SetOverridePartNumber(bool overridePartNum);
        void SetOverrideParameterName(string name);

        void CopyFrom(IAnsysExportOptions sourceOptions);
        bool LoadFromXML(string fileName);
        bool SaveToXML(string fileName);
    }
}
