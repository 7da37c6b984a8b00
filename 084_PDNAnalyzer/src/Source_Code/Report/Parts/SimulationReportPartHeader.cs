/*
 * Fills the header fields of an HTML report template by replacing each placeholder signature with
 * a value about the board file, the tool version, the report time or the configuration file. The
 * values come from DataUnitReportHeader, except the configuration path, which is resolved here.
 */
using PDNA.Common;
using PDNAnalyzer.Source_Code.Report.ReportDataUnits;
using System.IO;

namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// Report header. Template file signatures containig the "signature96t0879g09870gj0m_" prefix.
    /// </summary>
    public class SimulationReportPartHeader : SimulationReportPartBase
    {
        /// <summary>
        /// The two ProjectPath tokens and the two AnalyzerConfigurationName tokens carry the same
        /// information in two forms: suffix 1 is the full file path, suffix 2 is the containing
        /// directory with its separators doubled.
        /// </summary>
        public const string InReportSignatureTitle = "signature96t0879g09870gj0m_ReportSignature_Header_Name";
        public const string InReportSignaturePDNAnalyzerVersion = "signature96t0879g09870gj0m_ReportSignature_Header_AnalyzerVersion";
        public const string InReportSignatureReportTimeDate = "signature96t0879g09870gj0m_ReportSignature_Header_ReportTime";
        public const string InReportSignatureProjectName = "signature96t0879g09870gj0m_ReportSignature_Header_ProjectName";
        public const string InReportSignatureProjectPath = "signature96t0879g09870gj0m_ReportSignature_Header_ProjectPath1";
        public const string InReportSignatureProjectDirectory = "signature96t0879g09870gj0m_ReportSignature_Header_ProjectPath2";
        public const string InReportSignaturePCBDesignName = "signature96t0879g09870gj0m_ReportSignature_Header_DesignName";
        public const string InReportSignaturePDNAnalyzerConfigurationPath = "signature96t0879g09870gj0m_ReportSignature_Header_AnalyzerConfigurationName1";
        public const string InReportSignaturePDNAnalyzerConfigurationDirectory = "signature96t0879g09870gj0m_ReportSignature_Header_AnalyzerConfigurationName2";

        public static bool Insert(SimulatorManager simulator, string configFilePath, ref string htmlReport)
        {
            // Title and project name both come out as the board file name without its extension.
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureTitle, DataUnitReportHeader.GetTitle(simulator));
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignaturePDNAnalyzerVersion, DataUnitReportHeader.GetPDNAnalyzerVersionEx(simulator));
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureReportTimeDate, DataUnitReportHeader.GetTimeDate(simulator));
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureProjectName, DataUnitReportHeader.GetProjectName(simulator));
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureProjectPath, DataUnitReportHeader.GetProjectPath(simulator));
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignatureProjectDirectory, DataUnitReportHeader.GetProjectDirectory(simulator));
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignaturePCBDesignName, DataUnitReportHeader.GetPCBDesignName(simulator));
            // A relative config path is resolved against the process's current directory, so the
            // report always shows an absolute path.
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignaturePDNAnalyzerConfigurationPath, Path.GetFullPath(configFilePath));
            // The directory form goes through UpToTwoSlashes, so C:\Proj\Cfg is written as
            // C:\\Proj\\Cfg.
            ReportUtils.ReplaceSignature(ref htmlReport, InReportSignaturePDNAnalyzerConfigurationDirectory, DataUnitReportHeader.UpToTwoSlashes(Path.GetDirectoryName(configFilePath)));
            // The result is always true; failures surface only as exceptions from the calls above.
            return true;
        }
    }
}
