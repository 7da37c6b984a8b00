/*
 * Builds an HTML report as text in memory, writes it next to the project file and asks the host to
 * open it. Subclasses supply the content through AddHeader, AddBody and AddFooter. Generate stores
 * the project path and then calls those three in that order. Each one appends lines through
 * WriteString into one shared buffer. SaveAndShow must run after Generate, because it derives the
 * output path from ProjectPath.
 */
using System.IO;
using System.Text;
using RT_ClientServerInterface;

namespace Melnotro.Sch.Data.Project.HTMLReport
{
    public abstract class HtmlReportBase
    {
        private readonly StringBuilder data;
        protected string ProjectPath { get; private set; }

        protected abstract void AddHeader();
        protected abstract void AddFooter();
        protected abstract void AddBody();

        protected HtmlReportBase()
        {
            data = new StringBuilder();
        }

        protected void WriteString(string s)
        {
            data.AppendLine(s);
        }

        public void Generate(string projectPath)
        {
            ProjectPath = projectPath;
            AddHeader();
            AddBody();
            AddFooter();
        }

        public bool SaveAndShow()
        {
            // Replaces the project file's extension with .html, e.g. C:\p\board.PrjPcb becomes
            // C:\p\board.html; a null ProjectPath gives null here and the method returns false.
            string reportPath = Path.ChangeExtension(ProjectPath, ".html");
            if (string.IsNullOrEmpty(reportPath))
            {
                return false;
            }

            try
            {
                File.WriteAllText(reportPath, data.ToString());
            }
            catch
            {
                //if Prj file location is read only, we try to change location to temp\filename.html
                try
                {
                    // Falls back to the temp directory, keeping only the file name; if this write
                    // also fails, the method returns false and nothing is opened.
                    reportPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(reportPath));
                    File.WriteAllText(reportPath, data.ToString());
                }
                catch
                {
                    return false;
                }
            }
            string _params = "Filename=" + reportPath;
            IServerDocumentView serverDocumentView = null;
            // The result is whatever posting the open command with the saved path reports.
            return DXP.Utils.MessageRouterPostCommandToModule("WorkspaceManager:OpenObject", ref _params, serverDocumentView);
        }
    }
}
