/*
 * Base for netlist section generators: subclasses implement Generate and append text through the
 * protected helpers into one private string. Reading GeteratedText resets that string and Success,
 * runs Generate and returns the result, so each read regenerates from current data. AddSpiceLine
 * wraps lines over 80 characters into SPICE continuation lines.
 */
using System;

namespace NetlistGenerator.Generators
{
    public abstract class GeneratorBase
    {
        private string text;

        /// <summary>
        /// Each read starts from an empty string, so repeated reads do not accumulate text.
        /// </summary>
        public string GeteratedText
        {
            get
            {
                Success = true;
                text = string.Empty;
                Generate();
                return text;
            }
        }

        public bool Success { get; protected set; }

        protected abstract void Generate();

        protected void AddTextBlock(string textBlock)
        {
            // Empty blocks are dropped, and a newline is inserted only between blocks, so the
            // result has no leading or trailing newline.
            if (string.IsNullOrEmpty(textBlock)) return;
            if (!string.IsNullOrEmpty(text))
                AddEmptyLine();
            text += textBlock;
        }

        protected void AddEmptyLine()
        {
            text += Environment.NewLine;
        }

        /// <summary>
        ///     Make more readable line
        /// </summary>
        protected void AddSpiceLine(string line, string newLinePrefix = "+")
        {
            if (string.IsNullOrEmpty(line))
                return;

            // Short lines pass through unsplit, only trimmed.
            if (line.Length <= 80)
            {
                AddTextBlock(line.Trim());
                return;
            }
            const int defaultLineLength = 80;

            // A line starting with '*' is a comment, so its continuation lines get '*' before the
            // prefix and stay commented.
            var newLinePrefixWithComment = "*" + newLinePrefix;
            var curNewLinePrefix = line.StartsWith("*") ? newLinePrefixWithComment : newLinePrefix;
            var lastStart = 0;
            var lastSpace = 0;
            var hasNewLine = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];

                //Ignore comment
                if (c == ';')
                    break;

                //Ignore parameters inside "
                if (c == '\"')
                {
                    // Quoted text is jumped over, so no wrap point falls inside quotes. A quote
                    // with no closing partner is passed over as a single character.
                    var isLast = line.IndexOf("\"", i + 1, StringComparison.Ordinal);
                    if (isLast != -1)
                        i = isLast;
                }
                else
                {
                    //Handle spaces
                    if (c == ' ')
                        lastSpace = i;

                    //Handle new lines
                    if (c == '\n')
                    {
                        // An embedded newline ends the current segment, and the segment after it
                        // starts without a continuation prefix.
                        var textBlock = line.Substring(lastStart, i - lastStart).Trim();
                        if (hasNewLine)
                            textBlock = curNewLinePrefix + " " + textBlock;
                        curNewLinePrefix = line.Substring(i + 1).StartsWith("*") ? newLinePrefixWithComment : newLinePrefix;
                        AddTextBlock(textBlock);

                        lastStart = i;
                        hasNewLine = false;
                    }

                    //Limit to 80 characters
                    if (i - lastStart <= defaultLineLength || lastSpace <= lastStart) continue;
                    {
                        var textBlock = line.Substring(lastStart, lastSpace - lastStart).Trim();
                        if (hasNewLine)
                            textBlock = curNewLinePrefix + " " + textBlock;

                        AddTextBlock(textBlock);

                        // The next segment begins at the space, which Trim removes.
                        lastStart = lastSpace;
                        hasNewLine = true;
                    }
                }
            }

            // Text after the last cut, including anything after a ';' where scanning stopped, is
            // added as the final line.
            if (lastStart >= line.Length - 1) return;
            {
                var textBlock = line.Substring(lastStart, line.Length - lastStart).Trim();
                if (hasNewLine)
                    textBlock = curNewLinePrefix + " " + textBlock;
                AddTextBlock(textBlock);
            }
        }
    }
}
