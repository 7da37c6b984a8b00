// Stand-in for the host's Melnotro.Pcb.Common.Helpers.ReportColumnAttribute: the title and width of a property's column in a text report.
using System;

namespace Melnotro.Pcb.Common.Helpers
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ReportColumnAttribute : Attribute
    {
        public ReportColumnAttribute(string title, int width)
        {
            Title = title;
            Width = width;
        }

        public string Title { get; }

        public int Width { get; }
    }
}
