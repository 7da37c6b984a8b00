namespace PDNAnalyzer.Interfaces.View
{
    /// <summary>
    /// The result tile a pin view places and shows beside itself.
    /// </summary>
    public interface IResultView
    {
        System.Drawing.Point Location { get; set; }

        int Width { get; set; }

        int Height { get; set; }

        bool Visible { get; set; }

        bool IsPassCriteria { get; set; }

        bool EnableResult { get; set; }

        void UpdateImage();
    }
}
