/*
 * Backs a dialog that edits one output expression's X and Y text, name, units and plot. Clicks on
 * a wave or function insert text into whichever expression IsExpressionXActive selects, at a
 * position the view supplies. Each click also records where the caret should land, which the view
 * reads through GetCursorPos. The function list offered depends only on whether the analysis is an
 * AC sweep. When the dialog is accepted, GetExpressionData merges the edited fields back onto the
 * data it was opened with.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Models.Analysis.Measurements;
using BrivoMex.Common.DocumentViews.Models.Results;
using SDFInterfaces;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// The expression dialog: waves and functions clicked in the lists go into the X or Y
    /// expression at the caret.
    /// </summary>
    public class AddExpressionWindowViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Offered for every analysis except an AC sweep, where the complex set below replaces it.
        /// </summary>
        private static readonly string[] RealFunctions = { "abs", "sqrt", "exp", "ln", "log10", "sin", "cos", "tan", "min", "max", "avg", "rms" };
        private static readonly string[] ComplexFunctions = { "db", "mag", "ph", "re", "im", "gd", "abs", "sqrt" };

        private readonly TExpressionData data;
        private string expressionX;
        private string expressionY;
        private bool isExpressionXActive;
        private int cursorPos;

        public AddExpressionWindowViewModel(TExpressionData data, Dictionary<string, List<string>> wavesByCategories, List<Measurement> measurements, SimulationResultType analysis, int totalPlots, int totalAxes, string caption, bool allowMeasurements, bool disableExpression, bool activateMeasurements)
        {
            this.data = data;
            // Null expressions become empty here so Insert can always take their Length.
            expressionX = data.ExpressionX ?? string.Empty;
            expressionY = data.ExpressionY ?? string.Empty;
            Name = data.Name;
            Units = data.Units;
            Plot = data.Plot;
            WavesByCategories = wavesByCategories ?? new Dictionary<string, List<string>>();
            Measurements = measurements ?? new List<Measurement>();
            Functions = analysis == SimulationResultType.ACSweep ? ComplexFunctions : RealFunctions;
            Caption = caption;
            // The caret starts at the end of the Y expression, which matches clicks going to Y
            // while IsExpressionXActive is still false.
            cursorPos = expressionY.Length;
        }

        public string Caption { get; }
        public Dictionary<string, List<string>> WavesByCategories { get; }
        public IReadOnlyList<string> Functions { get; }
        public List<Measurement> Measurements { get; }
        public string Name { get; set; }
        public string Units { get; set; }
        public int Plot { get; set; }

        public string ExpressionX
        {
            get => expressionX;
            set => Set(ref expressionX, value);
        }

        public string ExpressionY
        {
            get => expressionY;
            set => Set(ref expressionY, value);
        }

        /// <summary>
        /// Whether clicks go into the X expression instead of the Y expression.
        /// </summary>
        public bool IsExpressionXActive
        {
            get => isExpressionXActive;
            set => Set(ref isExpressionXActive, value);
        }

        public int GetCursorPos() => cursorPos;

        /// <summary>
        /// Inserts the wave at the caret; the caret goes after it.
        /// </summary>
        public void OnWaveClicked(string wave, int at)
        {
            Insert(wave, at, wave?.Length ?? 0);
        }

        /// <summary>
        /// Inserts "function()" at the caret, or around the selection's start; the caret goes
        /// between the parentheses.
        /// </summary>
        public void OnFunctionClicked(string function, int at)
        {
            if (string.IsNullOrEmpty(function))
            {
                return;
            }
            // The caret offset is the name's length plus one. For "db" clicked at 4, the text
            // "db()" goes in at 4 and the caret lands at 7, between the parentheses.
            Insert(function + "()", at, function.Length + 1);
        }

        private void Insert(string text, int at, int caretOffset)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            var expression = IsExpressionXActive ? ExpressionX : ExpressionY;
            // The requested position is clamped into the text: with "v(1)" (length 4), at 10
            // becomes 4 and at -3 becomes 0.
            at = System.Math.Max(0, System.Math.Min(at, expression.Length));
            expression = expression.Insert(at, text);
            if (IsExpressionXActive)
            {
                ExpressionX = expression;
            }
            else
            {
                ExpressionY = expression;
            }
            cursorPos = at + caretOffset;
        }

        public TExpressionData GetExpressionData()
        {
            // Starting from the data passed in keeps the fields this dialog does not edit, such as
            // Axis and Color, as they were.
            var result = data;
            result.ExpressionX = ExpressionX;
            result.ExpressionY = ExpressionY;
            result.Name = Name;
            result.Units = Units;
            result.Plot = Plot;
            return result;
        }
    }
}
