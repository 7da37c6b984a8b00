/*
 * Keeps one source file's paths, options and log report. Every document starts with a log section
 * named after its file, and AddLogSection sends later messages to a new section while earlier
 * sections stay in the report.
 */
using System.IO;
using PCB;
using SDKImporter.LogReport;

namespace SDKImporter.Common
{
    /// <summary>
    /// One source file to import: where it is read from, the name it is written under, and its log.
    /// Messages go to the section last added, first to the document's own.
    /// </summary>
    public abstract class Document
    {
        private ILogSection currentSection;

        protected Document(KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
        {
            Project = project;
            SrcFileName = srcFileName;
            // The directory and extension are dropped, so lib/parts.lib gives parts; callers may
            // set it to something else.
            DstFileName = Path.GetFileNameWithoutExtension(srcFileName);
            // A null option set is replaced by defaults, so the logging methods can read it
            // without checks.
            ReportOptions = reportOptions ?? new LogReportOption();
            LogReport = new LogReport.LogReport(ReportOptions);
            LogSection = new LogSection(Path.GetFileName(srcFileName));
            LogReport.AddSection(LogSection);
            currentSection = LogSection;
        }

        public KiCad.Project Project { get; }
        public string SrcFileName { get; }
        public string DstFileName { get; set; }
        public ILogReportOption ReportOptions { get; }
        public LogReport.LogReport LogReport { get; }
        public ILogSection LogSection { get; }

        public virtual bool CanImport()
        {
            return true;
        }

        public ILogSection AddLogSection(string name)
        {
            currentSection = new LogSection(name);
            LogReport.AddSection(currentSection);
            return currentSection;
        }

        public void LogError(string message)
        {
            // The flag is read at each call, and a message whose kind is switched off is dropped,
            // not kept for later.
            if (ReportOptions.Get_LogAllErrors()) LogSectionHelper.AddError(currentSection, message);
        }

        public void LogWarning(string message)
        {
            if (ReportOptions.Get_LogAllWarnings()) LogSectionHelper.AddWarning(currentSection, message);
        }

        public void LogEvent(string message)
        {
            if (ReportOptions.Get_LogAllEvents()) LogSectionHelper.AddEvent(currentSection, message);
        }
    }
}
