/*
 * Renders compatibility entries as an HTML page with one section for forward entries and one for
 * backward entries. AddCompatibilityData sorts each entry by type, groups it by minor version and
 * merges the files that raised it. The overrides AddHeader, AddBody and AddFooter then write the
 * head and stylesheet, the sections, and the closing tags. Each section lists date, time, project
 * path and linked file names, then a version-ordered table of release versions and messages, and
 * ends with a closing note.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Data.Project.HTMLReport;

namespace Melnotro.Sch.Core.FileVersionInfo
{
    public class FileVersionInfoReport : HtmlReportBase
    {
        /// <summary>
        /// File paths per report kind are kept in a set, so a file that raises several entries is
        /// listed once.
        /// </summary>
        private readonly HashSet<string> backwardCompatibilityFileNames;
        private readonly HashSet<string> forwardCompatibilityFileNames;
        /// <summary>
        /// Entries per report kind are grouped by minor version so that sections can list them in
        /// version order.
        /// </summary>
        private readonly Dictionary<int, List<CompatibilityData>> backwardCompatibility;
        private readonly Dictionary<int, List<CompatibilityData>> forwardCompatibility;

        public FileVersionInfoReport()
        {
            backwardCompatibilityFileNames = new HashSet<string>();
            forwardCompatibilityFileNames = new HashSet<string>();
            backwardCompatibility = new Dictionary<int, List<CompatibilityData>>();
            forwardCompatibility = new Dictionary<int, List<CompatibilityData>>();
        }

        /// <summary>
        /// Called once per manager entry with the files that raised it; the files are merged into
        /// that kind's set and the entry is appended to its version group. Any other compatibility
        /// type is ignored.
        /// </summary>
        public void AddCompatibilityData(CompatibilityData compatibilityData, IEnumerable<string> files)
        {
            if (compatibilityData.CompatibilityType == CompatibilityType.BackwardCompatibility)
            {
                AddCompatibilityDataInternal(files, compatibilityData, backwardCompatibility, backwardCompatibilityFileNames);
            }
            else if (compatibilityData.CompatibilityType == CompatibilityType.ForwardCompatibility)
            {
                AddCompatibilityDataInternal(files, compatibilityData, forwardCompatibility, forwardCompatibilityFileNames);
            }
        }

        private void AddCompatibilityDataInternal(IEnumerable<string> files, CompatibilityData compatibilityData, Dictionary<int, List<CompatibilityData>> compatibility, HashSet<string> fileNames)
        {
            fileNames.AddRange(files);
            // The first entry for a version creates its list; later entries with the same version
            // join it in arrival order.
            if (!compatibility.TryGetValue(compatibilityData.MinorVersion, out var compatibilities))
            {
                compatibilities = new List<CompatibilityData>();
                compatibility.Add(compatibilityData.MinorVersion, compatibilities);
            }

            compatibilities.Add(compatibilityData);
        }

        /// <summary>
        /// Opens the document: the head with screen and print stylesheets, then the opening body
        /// tag and a settings link that the customize class pins to the top right. AddFooter closes
        /// both tags, so the two must bracket AddBody.
        /// </summary>
        protected override void AddHeader()
        {
            // start html
            WriteString("<html>");
            WriteString("  <head>");
            WriteString("    <META http-equiv=\"Content-Type\" content=\"text/html\">");
            // The screen stylesheet defines the classes used in AddBody: front_matter for the
            // header table, column1 at 18% width for the version column, and onmouseover_even for
            // hovered rows.
            WriteString("    <style type=\"text/css\">");
            WriteString("      h1, h2, h3, h4, h5, h6 {font-family : 'segoe-ui',arial,sans-serif;font-size:15pt;font-weight:normal;line-height:40px;color : #000;background-color : #dedede;padding: 0.3em;}");
            WriteString("      body {font-family : verdana;background: #f1f1f1;font-size:13px;}");
            WriteString("      td, th {padding: 0.5em;text-align : left;width: auto; border:1px solid #DEDEDE;}");
            WriteString("      th {background-color : #DEDEDE;}");
            WriteString("      th.column1, td.column1 {text-align: left;width : 18%;}");
            WriteString("      table {width : 100%; border-collapse: collapse;font-size:13px;}");
            WriteString("      .front_matter, .front_matter_column1, .front_matter_column2, .front_matter_column3 {padding-top : 0.1em;padding-bottom : 0.1em;border : 0px solid black;width : auto;vertical-align: top}");
            WriteString("      .front_matter_column1 {text-align : right;}");
            WriteString("      .total_column1, .total_column {font-weight : bold;}");
            WriteString("      .total_column1 {text-align : right;}");
            WriteString("      .front_matter_column2 {text-align : center;}");
            WriteString("      .front_matter_column3 {text-align : left;}");
            WriteString("      .warning, .error {color : red;font-weight : bold;}  ");
            WriteString("      tr.onmouseover_odd, tr.onmouseover_even {background-color : #FFF;} ");
            WriteString("      a:link, a:visited, .q a:link,.q a:active,.q {color: #21489e;}");
            WriteString("      a:link.callback, a:visited.callback {color: #008000}");
            WriteString("      a:link.customize, a:visited.customize {position: absolute;right: 16px; top: 30px;font-family:'segoe ui',arial,tahoma,sans-serif;text-decoration:underline;font-size:11px;color:#0066cc;}  ");
            WriteString("      p.contents_level1 {font-weight : bold;font-size : 110%;margin : 0.5em;}");
            WriteString("      p.contents_level2 {position : relative;left : 20px;margin : 0.5em;}");
            WriteString("      HR{border-collapse:collapse;border:none;border-top:1px solid #dedede;}");
            WriteString("    </style>");
            // For printing, the page background turns white, the settings link is hidden and table
            // borders turn grey.
            WriteString("    <style type=\"text/css\" media=\"print\">");
            WriteString("      body{background:#fff;}");
            WriteString("      a:link.customize{display:none;}");
            WriteString("      table,th,td,hr{border-color:#999;background:#fff;}");
            WriteString("    </style>");
            WriteString("  </head>");
            // start page detail
            WriteString("  <body>");
            WriteString("    <a href=\"dxpprocess://Client:SetupPreferences?Server=SCH|PageName=Schematic\" class=\"customize\"><acronym title=\"dxpprocess://Client:SetupPreferences?Server=SCH|PageName=Schematic\">Reporting Options</acronym></a>");
        }

        /// <summary>
        /// Each kind gets a section only when it has files. The forward section comes first, and
        /// the spacer appears only when both sections are written, so a report with neither has an
        /// empty body.
        /// </summary>
        protected override void AddBody()
        {
            if (forwardCompatibilityFileNames.Count > 0)
            {
                AddBodyInt(true, forwardCompatibilityFileNames, forwardCompatibility);
            }

            if (forwardCompatibilityFileNames.Count > 0 && backwardCompatibilityFileNames.Count > 0)
            {
                WriteString("<br><br><br>");
            }


            if (backwardCompatibilityFileNames.Count > 0)
            {
                AddBodyInt(false, backwardCompatibilityFileNames, backwardCompatibility);
            }
        }

        /// <summary>
        /// The flag picks only the heading and the closing note; forward entries are passed true
        /// and backward entries false.
        /// </summary>
        private void AddBodyInt(bool fileInOldVersion, HashSet<string> fileNames, Dictionary<int, List<CompatibilityData>> compatibilities)
        {
            if (fileInOldVersion)
            {
                WriteString("    <h1>File in Previous Format</h1>");
            }
            else
            {
                WriteString("    <h1>File in Newer Format</h1>");
            }

            // The front-matter table lists date, time, project path and the files of this kind
            // only.
            WriteString("    <table class=\"front_matter\">");
            WriteString("      <tr class=\"front_matter\">");
            WriteString("        <td class=\"front_matter_column1\">Date</td>");
            WriteString("        <td class=\"front_matter_column2\">:</td>");
            // Date and time are read separately from DateTime.Now and use the current culture's
            // short date and long time formats.
            WriteString($"        <td class=\"front_matter_column3\">{DateTime.Now.ToShortDateString()}</td>");
            WriteString("      </tr>");
            WriteString("      <tr class=\"front_matter\">");
            WriteString("        <td class=\"front_matter_column1\">Time</td>");
            WriteString("        <td class=\"front_matter_column2\">:</td>");
            WriteString($"        <td class=\"front_matter_column3\">{DateTime.Now.ToLongTimeString()}</td>");
            WriteString("      </tr>");
            WriteString("      <tr class=\"front_matter\">");
            WriteString("        <td class=\"front_matter_column1\">Project name</td>");
            WriteString("        <td class=\"front_matter_column2\">:</td>");
            // The project path is HTML-encoded, as are file names and entry text written below.
            WriteString($"        <td class=\"front_matter_column3\">{WebUtility.HtmlEncode(ProjectPath)}</td>");
            WriteString("      </tr>");
            WriteString("      <tr class=\"front_matter\">");
            WriteString("        <td class=\"front_matter_column1\">Schematic documents</td>");
            WriteString("        <td class=\"front_matter_column2\">:</td>");
            //add schematic files
            WriteString("        <td class=\"front_matter_column3\">");
            // The delimiter starts empty and becomes ", " after the first link, producing a list
            // such as a, b, c.
            string delimeter = string.Empty;
            // Files are sorted with the default string comparer, so their order follows culture
            // rules.
            foreach (string fileName in fileNames.OrderBy(f => f))
            {
                string shortedFileName = WebUtility.HtmlEncode(Path.GetFileName(fileName));
                // The link targets the full path, while the visible text and tooltip show only the
                // file name.
                WriteString($"{delimeter}<a href=\"file://{WebUtility.HtmlEncode(fileName)}\" class=\"file\"><acronym title=\"{shortedFileName}\">{shortedFileName}</acronym></a>");
                if (string.IsNullOrEmpty(delimeter))
                {
                    delimeter = ", ";
                }
            }

            WriteString("        </td>");
            WriteString("      </tr>");
            WriteString("    </table>");
            WriteString("    <br>");

            WriteString("    <table>");
            WriteString("      <tr>");
            WriteString("        <th style=\"text-align : left\" colspan=\"1\" class=\"\">Version</th>");
            WriteString("        <th style=\"text-align : left\" colspan=\"1\" class=\"\">Warning</th>");
            WriteString("      <tr>");
            // Rows are ordered by minor version ascending, and entries that share a version keep
            // insertion order. The Version column shows the release version string, not the minor
            // number.
            foreach (int version in compatibilities.Keys.OrderBy(v => v))
            {
                foreach (CompatibilityData compatibilityData in compatibilities[version])
                {
                    // Mouse-over handlers swap the row class to onmouseover_even, which the
                    // stylesheet colours white.
                    WriteString("      <tr class=\"onmouseout_even\" onmouseover=\"className = 'onmouseover_even'\" onmouseout=\"className = 'onmouseout_even'\">");
                    WriteString($"        <td class=\"column1\">{WebUtility.HtmlEncode(compatibilityData.ReleaseVersion)}</td>");
                    WriteString($"        <td class=\"column2\">{WebUtility.HtmlEncode(compatibilityData.Message)}</td>");
                    WriteString("      </tr>");
                }
            }

            WriteString("    </table>");
            WriteString("    <br><hr>");
            // The closing note follows the same flag as the heading.
            if (fileInOldVersion)
            {
                WriteString("    <p>This file was generated by <b>an earlier</b> version of Melnotro Designer.</p>");
            }
            else
            {
                WriteString("    <p>These files were generated in <b>a later version</b> of Melnotro Designer. Be aware that some data may have been added through functionality not available in your current version and will therefore not be available to you.</p>");
            }

            WriteString("    <br>");
        }

        protected override void AddFooter()
        {
            // end the detail page contents
            WriteString("  </body>");
            WriteString("</html>");
        }
    }
}
