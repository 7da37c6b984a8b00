using System.Drawing;
using System.Windows.Forms;
using PDNAnalyzer.Common;
using PDNAnalyzer.Interfaces.View;

namespace PDNAnalyzer.Implementation.View
{
    /// <summary>
    /// Result panel for a load block: the voltage it gets, painted like the source's currents.
    /// </summary>
    public class LoadResultView : ResultViewControl, ILoadResultView
    {
        public LoadResultView()
        {
            Paint += LoadResultView_Paint;
        }

        public string ResultVoltageText { get; set; }

        private void LoadResultView_Paint(object sender, PaintEventArgs e)
        {
            Size textSize = TextRenderer.MeasureText(ResultVoltageText, GraphicConstants.DefaultBoldFont);
            TextRenderer.DrawText(e.Graphics, ResultVoltageText, GraphicConstants.DefaultBoldFont,
                new Point(Width / 2 - textSize.Width / 2, Height - 2 * textSize.Height), Color.Black);
        }
    }
}
