/*
 * Backs the advanced analysis settings dialog, showing read-only rows from the settings' NSX list
 * first, then editable rows from its own list. CalculateGlobalParameterValues resolves every row's
 * numeric value through TryEvaluate. TryEvaluate turns each identifier or SPICE number into plain
 * text and lets DataTable.Compute do the arithmetic. UpdateParametricSweepList writes only the
 * editable rows back to the settings, then asks the repository to rebuild the sweep lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Melnotro.Controls.Wpf;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;
using BrivoMex.Common.DocumentViews.Repositories;

namespace BrivoMex.Common.DocumentViews.ViewModels.Analysis
{
    /// <summary>
    /// The advanced settings dialog: general options, global parameters and sensitivity.
    /// </summary>
    public class AnalysisAdvancedSettingsViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Matches either an identifier, or a number with an optional exponent, an optional suffix
        /// and any trailing word characters such as a unit. The lookbehind stops a match from
        /// starting inside a longer word or right after a dot.
        /// </summary>
        private static readonly Regex Token = new Regex(@"(?<![\w.])([A-Za-z_]\w*|(?:\d+\.?\d*|\.\d+)(?:e[-+]?\d+)?(?:meg|mil|[tgkmunpf])?\w*)", RegexOptions.IgnoreCase);

        private readonly AdvancedSettingsModel settings;
        private readonly IRepository repository;

        public AnalysisAdvancedSettingsViewModel(AdvancedSettingsModel settings, IRepository repository, AdvancedSettingsOpenMode mode)
        {
            this.settings = settings;
            this.repository = repository;
            // The mode's numeric value is used directly as the tab index, so the enum order must
            // follow the tab order.
            SelectedTabIndex = (int)mode;
            GlobalParameters.AddRange(settings.NsxGlobalParameters.Select(x => new GlobalParameterViewModel(x, true)));
            GlobalParameters.AddRange(settings.GlobalParameters.Select(x => new GlobalParameterViewModel(x, false)));
            CalculateGlobalParameterValues();
        }

        public int SelectedTabIndex { get; set; }

        public ObservableCollectionEx<GlobalParameterViewModel> GlobalParameters { get; } = new ObservableCollectionEx<GlobalParameterViewModel>();

        /// <summary>
        /// Works out each parameter's value: a SPICE number, or an arithmetic expression (in braces
        /// or not) of numbers and other parameters. A value that can't be worked out stays empty.
        /// </summary>
        public void CalculateGlobalParameterValues()
        {
            // Names are compared without case, and a null name counts as the empty name. Of
            // several rows with the same name, only the first that resolves gets a value, and the
            // later ones show it too.
            var values = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            // Each pass resolves at least one more parameter while any depends on another.
            for (int pass = 0; pass < GlobalParameters.Count; pass++)
            {
                int before = values.Count;
                foreach (var parameter in GlobalParameters.Where(x => !values.ContainsKey(x.Name ?? string.Empty)))
                {
                    if (TryEvaluate(parameter.Value, values, out double value))
                    {
                        values[parameter.Name ?? string.Empty] = value;
                    }
                }
                // For b = {a*2} listed before a = 5, the first pass resolves only a and the second
                // resolves b to 10. The third pass adds nothing and ends the loop. Parameters that
                // depend on each other in a cycle never resolve and stay empty.
                if (values.Count == before)
                {
                    break;
                }
            }

            foreach (var parameter in GlobalParameters)
            {
                parameter.CalculatedValue = values.TryGetValue(parameter.Name ?? string.Empty, out double value)
                    ? ExternalDllsHelper.DoubleToSpiceString(value)
                    : string.Empty;
            }
        }

        public static bool TryEvaluate(string text, IDictionary<string, double> values, out double value)
        {
            value = 0;
            // Trimming comes before stripping braces, so " {x+1} " becomes "x+1".
            var expression = (text ?? string.Empty).Trim().TrimStart('{').TrimEnd('}');
            if (expression.Length == 0)
            {
                return false;
            }

            bool known = true;
            expression = Token.Replace(expression, match =>
            {
                if (char.IsLetter(match.Value[0]) || match.Value[0] == '_')
                {
                    known &= values.TryGetValue(match.Value, out double parameter);
                    // An unknown name still yields text (0) so the replace can finish, but known
                    // is now false and the method returns false below.
                    return parameter.ToString("R", CultureInfo.InvariantCulture);
                }
                known &= ComponentHelper.TryParseSpiceNumber(match.Value, out double number);
                return number.ToString("R", CultureInfo.InvariantCulture);
            });
            if (!known)
            {
                return false;
            }

            try
            {
                // DataTable.Compute evaluates the substituted text, so "2*5" gives 10. A NaN or
                // infinite result counts as a failure.
                value = Convert.ToDouble(new DataTable().Compute(expression, null), CultureInfo.InvariantCulture);
                return !double.IsNaN(value) && !double.IsInfinity(value);
            }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException || ex is InvalidCastException || ex is OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// The edited global parameters go back to the settings, and the sweep lists, which offer
        /// them, are rebuilt.
        /// </summary>
        public void UpdateParametricSweepList()
        {
            settings.GlobalParameters.Clear();
            // Read-only NSX rows and unnamed rows are dropped, so only named, editable parameters
            // reach the settings.
            settings.GlobalParameters.AddRange(GlobalParameters.Where(x => !x.IsReadOnly && !string.IsNullOrEmpty(x.Name)).Select(x => x.Model));
            repository.UpdateParametricSweepList(settings);
        }
    }
}
