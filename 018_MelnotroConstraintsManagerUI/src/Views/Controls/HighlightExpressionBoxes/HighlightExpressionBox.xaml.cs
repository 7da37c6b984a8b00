/*
 * An expression text box that draws its text as syntax-highlighted FormattedText on a template
 * canvas, cut into blocks of at most MaxLineCountInBlock lines. A text change rebuilds blocks from
 * the one holding the change offset up to just past the visible area. Scrolling or a taller box
 * appends more blocks through UpdateBlocks, and OnRender draws only the blocks that overlap the
 * viewport. The highlighter gets each block together with the previous block's returned Code, so
 * blocks are formatted front to back. Enter, Escape and focus loss push or reload the Text binding
 * and raise Submit or CancelEdit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Melnotro.Controls.Wpf.Themes;

namespace Melnotro.ConstraintsManager.UI.Views.Controls.HighlightExpressionBoxes
{
    [TemplatePart(Name = "PART_RenderCanvas", Type = typeof(DrawingControl))]
    [TemplatePart(Name = "PART_RenderDots", Type = typeof(DrawingControl))]
    [TemplatePart(Name = "PART_ContentHost", Type = typeof(ScrollViewer))]
    public partial class HighlightExpressionBox : TextBox
    {
        public static readonly RoutedEvent SubmitEvent =
            EventManager.RegisterRoutedEvent("Submit", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HighlightExpressionBox));

        public static readonly RoutedEvent CancelEditEvent =
            EventManager.RegisterRoutedEvent("CancelEdit", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HighlightExpressionBox));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(HighlightExpressionBox), new PropertyMetadata(default(CornerRadius)));

        /// <summary>
        /// Shared by every instance and replaced each time any instance applies its template.
        /// </summary>
        private static FormattedText dotsFormattedText;

        private DrawingControl renderCanvas;
        private DrawingControl renderDots;
        private ScrollViewer scrollViewer;
        /// <summary>
        /// Pixel height of one text line. Block positions are line indices times this value.
        /// </summary>
        private double lineHeight;
        /// <summary>
        /// Newline count plus one. It is refreshed before blocks are rebuilt.
        /// </summary>
        private int totalLineCount;
        /// <summary>
        /// Blocks in text order, contiguous in characters and in lines. Only the blocks needed to
        /// reach the viewport exist; a block built up to the end of Text has IsLast set.
        /// </summary>
        private readonly List<InnerTextBlock> blocks;
        /// <summary>
        /// MaxLineCountInBlock times lineHeight, used to test whether a block reaches into the
        /// viewport.
        /// </summary>
        private double blockHeight;
        private int maxLineCountInBlock;
        /// <summary>
        /// Text as captured when keyboard focus arrived or after the last Enter or Escape. It is
        /// compared on focus loss to decide whether to submit.
        /// </summary>
        private string oldValue;
        /// <summary>
        /// Makes sure oldValue is captured only once per focus session, until focus is lost again.
        /// </summary>
        private bool focused;
        
        public HighlightExpressionBox()
        {
            InitializeComponent();

            // MaxLineCountInBlock must be set before LineHeight. Its setter computes blockHeight
            // from LineHeight, which is still 0 here, and the LineHeight setter then recomputes
            // it. With FontSize 12, lineHeight is 15.6 and blockHeight is 100 × 15.6 = 1560.
            MaxLineCountInBlock = 100;
            LineHeight = FontSize * 1.3;
            // Empty text still counts as one line.
            totalLineCount = 1;
            blocks = new List<InnerTextBlock>();

            Loaded += OnTextBoxLoaded;
            SizeChanged += OnTextBoxSizeChanged;
            TextChanged += OnTextBoxTextChanged;
            // Prefers the highlighter registered under the VHDL key for the current theme layout,
            // otherwise the first one registered. If there is none, it is null and blocks are
            // drawn without highlighting.
            string vhdlLayoutedId = "VHDL_" + ThemeManager.LayoutId;
            CurrentHighlighter = HighlighterManager.Instance.Highlighters.ContainsKey(vhdlLayoutedId)
                ? HighlighterManager.Instance.Highlighters[vhdlLayoutedId]
                : HighlighterManager.Instance.Highlighters.Values.FirstOrDefault();

            PreviewKeyDown += OnExpressionBoxPreviewKeyDown;
            GotFocus += OnExpressionBoxGotFocus;
            GotKeyboardFocus += OnExpressionBoxGotKeyboardFocus;
            LostKeyboardFocus += OnExpressionBoxLostKeyboardFocus;
        }

        public double LineHeight
        {
            get { return lineHeight; }
            set
            {
                // The attached TextBlock line settings make the box's own text stack its lines at
                // exactly this height, matching the height used to place drawn blocks.
                if (value != lineHeight)
                {
                    lineHeight = value;
                    blockHeight = MaxLineCountInBlock*value;
                    TextBlock.SetLineStackingStrategy(this, LineStackingStrategy.BlockLineHeight);
                    TextBlock.SetLineHeight(this, lineHeight);
                }
            }
        }

        public int MaxLineCountInBlock
        {
            get { return maxLineCountInBlock; }
            set
            {
                // Negative values are stored as 0.
                maxLineCountInBlock = value > 0 ? value : 0;
                blockHeight = value*LineHeight;
            }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius) GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public event RoutedEventHandler Submit
        {
            add { AddHandler(SubmitEvent, value); }
            remove { RemoveHandler(SubmitEvent, value); }
        }

        public event RoutedEventHandler CancelEdit
        {
            add { AddHandler(CancelEditEvent, value); }
            remove { RemoveHandler(CancelEditEvent, value); }
        }

        public IHighlighter CurrentHighlighter { get; set; }

        /// <summary>
        /// Enter submits and Escape cancels. Both then reset oldValue to the current text, so the
        /// next focus loss does not submit the same text again, and reselect the text for the next
        /// edit.
        /// </summary>
        private void OnExpressionBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                OnSubmit();
                oldValue = Text;
                SelectAll();
            }
            else if (e.Key == Key.Escape)
            {
                OnCancelEdit();
                oldValue = Text;
                SelectAll();
            }
        }

        private void OnSubmit()
        {
            // The source is updated before Submit handlers run, so they see the new value.
            DoUpdate(false);
            RaiseEvent(new RoutedEventArgs(SubmitEvent, this));
        }

        private void OnCancelEdit()
        {
            // Reloads Text from the bound source, dropping the edit, before CancelEdit is raised.
            DoUpdate(true);
            RaiseEvent(new RoutedEventArgs(CancelEditEvent));
        }

        /// <summary>
        /// When target is true, the source value is copied into Text; when false, Text is copied to
        /// the source. Both a plain Binding and a MultiBinding on Text are handled. Nothing happens
        /// on a read-only or disabled box.
        /// </summary>
        private void DoUpdate(bool target)
        {
            if (IsReadOnly || !IsEnabled) return;

            var bindingExpression = BindingOperations.GetBindingExpression(this, TextProperty);
            if (bindingExpression != null)
            {
                if (target)
                {
                    bindingExpression.UpdateTarget();
                }
                else
                {
                    bindingExpression.UpdateSource();
                }
            }

            var multiBindingExpression = BindingOperations.GetMultiBindingExpression(this, TextProperty);
            if (multiBindingExpression != null)
            {
                if (target)
                {
                    multiBindingExpression.UpdateTarget();
                }
                else
                {
                    multiBindingExpression.UpdateSource();
                }
            }
        }

        private void OnExpressionBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Escape still held as focus leaves cancels the edit. Otherwise the edit is submitted
            // only if Text differs from the value captured on focus. Clearing focused lets the
            // next focus capture a fresh oldValue.
            if (e.KeyboardDevice.IsKeyDown(Key.Escape))
            {
                OnCancelEdit();
            }
            else if (!string.Equals(oldValue, Text, StringComparison.CurrentCulture))
            {
                OnSubmit();
            }
            oldValue = null;
            focused = false;
        }

        private void OnExpressionBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!focused)
            {
                oldValue = Text;
                focused = true;
            }           
        }

        private void OnExpressionBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // Deferred to ApplicationIdle, so the selection is made after the focus change and any
            // pending input have been handled.
            Dispatcher?.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(SelectAll));
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs args)
        {
            // Refreshed first because InvalidateBlocks reads it through GetIndexOfLastVisibleLine.
            UpdateTotalLineCount();
            // Only the first change's offset is used. Blocks from the one holding that offset
            // onward are rebuilt.
            InvalidateBlocks(args.Changes.First().Offset);
            InvalidateVisual();
            InvalidateDotState();
        }

        private void OnTextBoxSizeChanged(object sender, SizeChangedEventArgs args)
        {
            // A width change does not change how many blocks must cover the height, so only a
            // height change appends blocks.
            if (!args.HeightChanged) return;

            UpdateBlocks();
            InvalidateVisual();
            InvalidateDotState();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A missing part makes FindName return null, which the cast passes through. A part of
            // the wrong type throws.
            renderCanvas = (DrawingControl) Template.FindName("PART_RenderCanvas", this);
            scrollViewer = (ScrollViewer) Template.FindName("PART_ContentHost", this);
            renderDots = (DrawingControl) Template.FindName("PART_RenderDots", this);
            // Built only once the template is applied, using this control's font settings and its
            // TitleBrush resource.
            dotsFormattedText = GetFormattedText("...");
        }
        private void OnTextBoxLoaded(object sender, RoutedEventArgs args)
        {
            // If Loaded arrives before the parts have been found, ApplyTemplate forces the lookup.
            if (renderCanvas == null || scrollViewer == null)
            {
                ApplyTemplate();
            }

            scrollViewer.ScrollChanged += OnScrollChanged;

            // Builds blocks from the start of the text.
            InvalidateBlocks(0);
            InvalidateVisual();
            InvalidateDotState();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            DrawBlocks();
            base.OnRender(drawingContext);
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Only vertical scrolling can bring unbuilt blocks into view. Every scroll still
            // redraws, because blocks are drawn relative to the scroll offsets.
            if (e.VerticalChange != 0)
            {
                UpdateBlocks();
            }
            InvalidateVisual();
            InvalidateDotState();
        }

        private void InvalidateDotState()
        {
            if (renderDots != null)
            {
                // The dots show while content extends past the right edge. Example: offset 0 +
                // viewport 200 < extent 350 shows them; at offset 150 they collapse.
                renderDots.Visibility = scrollViewer.HorizontalOffset + scrollViewer.ViewportWidth < scrollViewer.ExtentWidth
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        private void UpdateTotalLineCount()
        {
            totalLineCount = TextUtilities.GetLineCount(Text);
        }

        /// <summary>
        /// Appends blocks while the last block's bottom edge, Position.Y + blockHeight −
        /// VerticalOffset, is still above ActualHeight, so scrolling down formats only what comes
        /// into view. Each new block starts on the line and character after the previous one and
        /// spans up to MaxLineCountInBlock lines, clamped to the last line of Text.
        /// </summary>
        private void UpdateBlocks()
        {
            if (blocks.Count == 0) return;

            int lastVisibleLineIndex;

            while (!blocks.Last().IsLast && blocks.Last().Position.Y + blockHeight - VerticalOffset < ActualHeight)
            {
                lastVisibleLineIndex = blocks.Last().LineEndIndex + 1 + maxLineCountInBlock - 1;
                if (lastVisibleLineIndex > totalLineCount - 1)
                {
                    lastVisibleLineIndex = totalLineCount - 1;
                }

                int textBlockStartCharIndex = blocks.Last().CharEndIndex + 1;
                int textBlockEndCharIndex = TextUtilities.GetLastCharIndexFromLineIndex(Text, lastVisibleLineIndex);

                // No characters remain past the previous block, so that block becomes the last and
                // building stops.
                if (textBlockEndCharIndex <= textBlockStartCharIndex)
                {
                    blocks.Last().IsLast = true;
                    return;
                }
                InnerTextBlock currentBlock = new InnerTextBlock(
                    textBlockStartCharIndex,
                    textBlockEndCharIndex,
                    blocks.Last().LineEndIndex + 1,
                    lastVisibleLineIndex,
                    LineHeight);
                currentBlock.RawText = currentBlock.GetSubString(Text);
                currentBlock.LineNumbers = GetFormattedLineNumbers(currentBlock.LineStartIndex, currentBlock.LineEndIndex);

                blocks.Add(currentBlock);
                // Formatted after being added, so the previous block's highlighter Code can be
                // passed on.
                FormatBlock(currentBlock, blocks.Count > 1 ? blocks[blocks.Count - 2] : null);
            }
        }

        /// <summary>
        /// Picks the block whose character range holds changeOffset; an offset one past its last
        /// character also matches. If none does, the last block is used. That block and every later
        /// one are dropped, then Text is rescanned from the block's first character. A new block is
        /// cut each time MaxLineCountInBlock lines have been seen, and the scan stops once past the
        /// last on-screen character.
        /// </summary>
        private void InvalidateBlocks(int changeOffset)
        {
            InnerTextBlock current = null;
            foreach (var block in blocks)
            {
                if (block.CharStartIndex <= changeOffset && changeOffset <= block.CharEndIndex + 1)
                {
                    current = block;
                    break;
                }
            }
            if (current == null && changeOffset > 0)
            {
                current = blocks.Last();
            }

            int lineIndex = current?.LineStartIndex ?? 0;
            int lastVisibleLine = GetIndexOfLastVisibleLine();
            int index = current?.CharStartIndex ?? 0;
            int lastCharOnScreenIndex = TextUtilities.GetLastCharIndexFromLineIndex(Text, lastVisibleLine);

            if (current != null)
            {
                blocks.RemoveRange(blocks.IndexOf(current), blocks.Count - blocks.IndexOf(current));
            }

            int lineCount = 1;
            int textBlockStartCharIndex = index;
            int textBlockLineStartIndex = lineIndex;

            for (int i = index; i < Text.Length; i++)
            {
                if (Text[i] == '\n')
                {
                    lineCount++;
                }
                if (i == Text.Length - 1)
                {
                    // The remaining text up to the end of Text becomes the final block.
                    string text = Text.Substring(textBlockStartCharIndex);
                    InnerTextBlock block = new InnerTextBlock(textBlockStartCharIndex, i, textBlockLineStartIndex, textBlockLineStartIndex + TextUtilities.GetLineCount(text) - 1, LineHeight);
                    block.RawText = block.GetSubString(Text);
                    block.LineNumbers = GetFormattedLineNumbers(block.LineStartIndex, block.LineEndIndex);
                    block.IsLast = true;
                    // Two blocks must never start on the same line. Finding one aborts the rebuild
                    // with an exception.
                    foreach (InnerTextBlock exist in blocks)
                    {
                        if (exist.LineStartIndex == block.LineStartIndex)
                            throw new Exception();
                    }
                    blocks.Add(block);
                    FormatBlock(block, blocks.Count > 1 ? blocks[blocks.Count - 2] : null);
                    break;
                }
                if (lineCount > maxLineCountInBlock)
                {
                    InnerTextBlock block = new InnerTextBlock(textBlockStartCharIndex, i, textBlockLineStartIndex, textBlockLineStartIndex + maxLineCountInBlock - 1, LineHeight);
                    block.RawText = block.GetSubString(Text);
                    block.LineNumbers = GetFormattedLineNumbers(block.LineStartIndex, block.LineEndIndex);
                    foreach (InnerTextBlock exist in blocks)
                    {
                        if (exist.LineStartIndex == block.LineStartIndex)
                            throw new Exception();
                    }
                    blocks.Add(block);
                    FormatBlock(block, blocks.Count > 1 ? blocks[blocks.Count - 2] : null);

                    textBlockStartCharIndex = i + 1;
                    textBlockLineStartIndex += maxLineCountInBlock;
                    lineCount = 1;
                    // Once a block ends past the last on-screen character, later blocks are left
                    // for UpdateBlocks to build on demand.
                    if (i > lastCharOnScreenIndex)
                    {
                        break;
                    }
                }
            }
        }

        private void DrawBlocks()
        {
            // Nothing is drawn before the control is loaded and the canvas part exists.
            if (!IsLoaded || renderCanvas == null) return;

            try
            {
                DrawingContext rcDrawingContext = renderCanvas.GetContext();
                DrawingContext rdDrawingContext = renderDots.GetContext();
                try
                {
                    // A block is drawn only if it overlaps the viewport. Example: VerticalOffset
                    // 2000, blockHeight 1560, ActualHeight 300. Block 0 spans −2000 to −440 and is
                    // skipped; block 1 spans −440 to 1120 and is drawn 2 pixels in from the left,
                    // shifted by the horizontal scroll.
                    for (int i = 0; i < blocks.Count; i++)
                    {
                        var currentBlock = blocks[i];
                        var point = currentBlock.Position;
                        double temp = point.Y - VerticalOffset;
                        double end = temp + blockHeight;
                        if (temp < ActualHeight && end > 0)
                        {
                            rcDrawingContext.DrawText(currentBlock.FormattedText, new Point(2 - HorizontalOffset, currentBlock.Position.Y - VerticalOffset));
                            if (dotsFormattedText != null && renderDots.IsVisible)
                            {
                                // The marker is placed at the block's unscrolled Y.
                                rdDrawingContext.DrawText(dotsFormattedText, new Point(0, currentBlock.Position.Y));
                            }
                        }
                    }
                }
                finally
                {
                    // Both contexts are closed whether or not drawing succeeded.
                    rcDrawingContext.Close();
                    rdDrawingContext.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public int GetIndexOfLastVisibleLine()
        {
            int lastVisibleIndex = (int)((VerticalOffset + ViewportHeight) / lineHeight);
            return lastVisibleIndex <= totalLineCount - 1 ? lastVisibleIndex : totalLineCount - 1;
        }

        private void FormatBlock(InnerTextBlock currentBlock, InnerTextBlock previousBlock)
        {
            // The highlighter colours the block's FormattedText and returns a state Code, which is
            // handed to the next block; the first block gets −1. Because of this chain, a block
            // has to be formatted after the block before it.
            currentBlock.FormattedText = GetFormattedText(currentBlock.RawText);
            if (CurrentHighlighter != null)
            {
                int previousBlockCode = previousBlock?.Code ?? -1;
                currentBlock.Code = CurrentHighlighter.Highlight(currentBlock.FormattedText, previousBlockCode);
            }
        }

        private FormattedText GetFormattedText(string text)
        {
            // The line height matches lineHeight, so the drawn lines line up with block positions.
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize,
                (SolidColorBrush)Resources["TitleBrush"], null, TextFormattingMode.Display) { Trimming = TextTrimming.None, LineHeight = lineHeight};
        }

        private FormattedText GetFormattedLineNumbers(int firstIndex, int lastIndex)
        {
            string content = "";
            for (int line = firstIndex + 1; line <= lastIndex + 1; line++)
            {
                content += line + "\n";
            }
            content = content.Trim();
            return new FormattedText(content, CultureInfo.CurrentCulture, FlowDirection,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize,
                new SolidColorBrush(Color.FromRgb(33, 161, 216))) { Trimming = TextTrimming.None, LineHeight = lineHeight, TextAlignment = TextAlignment.Right };
        }

        /// <summary>
        /// One contiguous slice of Text with inclusive character and line ranges.
        /// </summary>
        private class InnerTextBlock
        {
            private readonly double lineHeight;

            public string RawText { get; set; }

            public FormattedText FormattedText { get; set; }

            public FormattedText LineNumbers { get; set; }

            public int CharStartIndex { get; }

            public int CharEndIndex { get; }

            public int LineStartIndex { get; }

            public int LineEndIndex { get; }

            /// <summary>
            /// Uses the line height captured at construction. Example: LineStartIndex 100 with
            /// lineHeight 15.6 puts the block at Y 1560.
            /// </summary>
            public Point Position => new Point(0, LineStartIndex*lineHeight);

            public bool IsLast { get; set; }

            /// <summary>
            /// Highlighter state returned for this block and passed to the next block.
            /// </summary>
            public int Code { get; set; }

            public InnerTextBlock(int charStart, int charEnd, int lineStart, int lineEnd, double lineHeight)
            {
                CharStartIndex = charStart;
                CharEndIndex = charEnd;
                LineStartIndex = lineStart;
                LineEndIndex = lineEnd;
                this.lineHeight = lineHeight;
                IsLast = false;
            }

            public string GetSubString(string text)
            {
                // The range is inclusive: CharStartIndex 3 and CharEndIndex 7 give five
                // characters.
                return text.Substring(CharStartIndex, CharEndIndex - CharStartIndex + 1);
            }

            public override string ToString()
            {
                return $"L:{LineStartIndex}/{LineEndIndex} C:{CharStartIndex}/{CharEndIndex} {FormattedText.Text}";
            }
        }
    }

    /// <summary>
    /// Line helpers that split only on '\n'. Line indices are 0-based.
    /// </summary>
    public class TextUtilities
    {
        /// <summary>
        /// Newline count plus one, so an empty string has one line and "a\n" has two.
        /// </summary>
        public static int GetLineCount(string text)
        {
            int result = 1;
            foreach (char c in text)
            {
                if (c == '\n')
                {
                    result += 1;
                }
            }

            return result;
        }

        public static int GetFirstCharIndexFromLineIndex(string text, int lineIndex)
        {

            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (lineIndex <= 0)
            {
                return 0;
            }

            int currentLineIndex = 0;
            for (int i = 0; i < text.Length - 1; i++)
            {
                if (text[i] == '\n')
                {
                    currentLineIndex++;
                    if (currentLineIndex == lineIndex)
                    {
                        return Math.Min(i + 1, text.Length - 1);
                    }
                }
            }
            return Math.Max(text.Length - 1, 0);
        }
        public static int GetLastCharIndexFromLineIndex(string text, int lineIndex)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (lineIndex < 0)
            {
                return 0;
            }
            int currentLineIndex = 0;
            for (int i = 0; i < text.Length - 1; i++)
            {
                if (text[i] == '\n')
                {
                    if (currentLineIndex == lineIndex)
                    {
                        return i;
                    }
                    currentLineIndex++;
                }
            }
            return Math.Max(text.Length - 1, 0);
        }
    }
}
