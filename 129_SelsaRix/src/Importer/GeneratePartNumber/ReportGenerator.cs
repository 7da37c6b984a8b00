/*
 * Collects report lines in memory through Log. When GetLinks is called, it writes them to a text
 * file in the log folder, named from the local time. It then returns pairs of display text: a
 * caption, then the file's name and path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SelsaRix.Importer.GeneratePartNumber
{
    internal sealed class ReportGenerator
    {
        private readonly StringBuilder report;
        private readonly string logFolder;
        public ReportGenerator(string logFolder)
        {
            report = new StringBuilder();
            this.logFolder = logFolder;
        }

        public void Log(string logData)
        {
            report.AppendLine(logData);
        }
        
        private string SavePnLog(string logFolder)
        {
            // With no folder nothing is written and null is returned, so GetLinks yields a null
            // name and path in its second pair.
            if (string.IsNullOrEmpty(logFolder))
            {
                return null;
            }
            
            var timestamp = DateTime.Now.ToString("yyy_MM_dd_hh_mm_ss");
            var filePath = Path.Combine(logFolder, timestamp + ".txt");
            File.WriteAllText(filePath, report.ToString());
            return filePath;
        }

        public  List<Tuple<string,string >> GetLinks()
        {
            var path=SavePnLog(logFolder);
            var name= Path.GetFileName(path);
            return new List<Tuple<string, string>>
            {
                new Tuple<string, string>("Click link below to open the report:",string.Empty), 
                new Tuple<string, string>(name, path)
            };
        }
    }
}
