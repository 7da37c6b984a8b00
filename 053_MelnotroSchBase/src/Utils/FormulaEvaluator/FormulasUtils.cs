/*
 * Finds formulas inside text frame text. A formula starts at '=' when that character opens the
 * line or follows a space or '/', and it ends at the next space outside apostrophes and quotation
 * marks. A '/' before the '=' is kept as a leading escape marker, which IsTextFrameFormulaEscaped
 * detects and RemoveTextFrameFormulaEscapeCharacters strips. IsTextFrameFormulaString is only a
 * cheap test for any '=' in the text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melnotro.Sch.Base.Utils.FormulaEvaluator
{
    /// <summary>
    /// Contains functions for working with formula strings.
    /// </summary>
    public static class FormulasUtils
	{
		/// <summary>
		/// Only the very first character counts here, unlike IsTextFrameFormulaString, which looks
		/// anywhere.
		/// </summary>
		public static bool IsFormulaString(string value) => value != null && value.StartsWith(TextFrameFormulaBegin.ToString());

        /// <summary>
        /// Check text for possible presence of text frame formula operator.
        /// </summary>
        /// <param name="textFrameText">Text to check.</param>
        /// <returns>True if text contains text frame formula operator.</returns>
        public static bool IsTextFrameFormulaString(string textFrameText)
        { 
            if (string.IsNullOrEmpty(textFrameText))
            {
                return false;
            }

            // A match does not promise a parsed formula: "a=b" passes here, yet
            // ParseTextFrameFormulas finds nothing because the '=' follows a letter.
            return textFrameText.IndexOf(TextFrameFormulaBegin.ToString(), StringComparison.OrdinalIgnoreCase) != -1;
        }

        /// <summary>
        /// Parse text frame formulas, escaping has priority before apostrophe and quotation marks.
        /// </summary>
        /// <param name="text">Text to parse.</param>
        /// <returns>List of formulas that correspond to text.</returns>
        public static IList<string> ParseTextFrameFormulas(string text)
        {
            var result = new List<string>();

            // Every character of the newline sequence splits on its own, so a two-character
            // newline leaves an empty piece that yields nothing; a formula never spans lines.
            foreach (var line in text.Split(Environment.NewLine.ToCharArray()))
            {
                bool inApostrophe = false;
                bool inQuotation = false;
                StringBuilder formulaBuilder = null;
                for (int i = 0; i < line.Length; ++i)
                {
                    var c = line[i];
                    if (IsApostropheChar(c))
                    {
                        inApostrophe = !inApostrophe;
                    }
                    else if (IsQuotationChar(c))
                    {
                        inQuotation = !inQuotation;
                    }
                    else if (IsCorrectBeginChar(c, line, i) && formulaBuilder == null)
                    {
                        // begin formula
                        formulaBuilder = new StringBuilder();

                        // Quotes seen before the '=' must not affect where this formula ends.
                        inApostrophe = false;
                        inQuotation = false;

                        if (IsBeginCharEscaped(line, i))
                        {
                            // The escape goes in first and the '=' itself is appended below, so
                            // the line "/=x" yields "/=x".
                            formulaBuilder.Append(TextFrameFormulaEscape);
                        }
                    }
                    else if (formulaBuilder != null && IsCorrectFinishChar(c) && !IsInsideQuoteMarks(inApostrophe, inQuotation))
                    {
                        // finish formula
                        if (formulaBuilder.Length > 1)
                        {
                            // Length above 1 drops a lone "="; for the line "a =x+1 b" the formula
                            // starts at the '=' after the space, ends at the next space and "=x+1"
                            // is added.
                            result.Add(formulaBuilder.ToString());
                        }
                        
                        formulaBuilder = null;
                    }

                    // A second '=' inside a formula fails the begin test because a builder exists,
                    // so it is appended as ordinary text.
                    formulaBuilder?.Append(c);
                }

                // A formula running to the line's end is kept only if all quotes are closed, so
                // =Copy('a b',1,1) is returned whole but =Copy('a b is dropped.
                if ((formulaBuilder?.Length > 1) && !IsInsideQuoteMarks(inApostrophe, inQuotation))
                {
                    result.Add(formulaBuilder.ToString());
                }
            }

            return result;
        }

        public static bool IsTextFrameFormulaEscaped(string text) => !string.IsNullOrEmpty(text) && text[0] == TextFrameFormulaEscape;

        public static string RemoveTextFrameFormulaEscapeCharacters(string text)
        {
            return IsTextFrameFormulaEscaped(text) ? text.Substring(1) : text;
        }

        private static bool IsCorrectBeginChar(char c, string text, int pos)
        {
            if (c != TextFrameFormulaBegin)
            {
                return false;
            }

            if (pos == 0)
            {
                return true;
            }

            char previousChar = text[pos - 1];
            // A '=' in mid-text starts a formula only after a space or '/', so in "a=b" it does
            // not.
            return (previousChar == TextFrameFormulaEnd) || (previousChar == TextFrameFormulaEscape);
        }

        private static bool IsCorrectFinishChar(char c) => c == TextFrameFormulaEnd;

        private static bool IsInsideQuoteMarks(bool inApostrophe, bool inQuotation) => inApostrophe | inQuotation;

        private static bool IsQuotationChar(char c) => c == TextFrameFormulaQuotation;

        private static bool IsApostropheChar(char c) => c == TextFrameFormulaApostrophe;

        private static bool IsBeginCharEscaped(string text, int pos) => (pos > 0) && (text[pos - 1] == TextFrameFormulaEscape);

        private const char TextFrameFormulaBegin = '=';
        private const char TextFrameFormulaEnd = ' ';
        private const char TextFrameFormulaEscape = '/';
        private const char TextFrameFormulaQuotation = '\"';
        private const char TextFrameFormulaApostrophe = '\'';
    }
}
