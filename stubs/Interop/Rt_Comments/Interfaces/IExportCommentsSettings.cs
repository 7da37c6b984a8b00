// Stand-in for the host's interop interface Rt_Comments.Interfaces.IExportCommentsSettings: what the comments report includes.

namespace Rt_Comments.Interfaces
{
    public interface IExportCommentsSettings
    {
        bool GetIncludeEntireDesign();
        void SetIncludeEntireDesign(bool value);
        bool GetIncludeOriginalScreenshot();
        void SetIncludeOriginalScreenshot(bool value);
        double GetPeriodFrom();
        void SetPeriodFrom(double value);
        double GetPeriodTo();
        void SetPeriodTo(double value);
        string ExportToParameters();
        void ImportFromParameters(string parameters);
    }
}
