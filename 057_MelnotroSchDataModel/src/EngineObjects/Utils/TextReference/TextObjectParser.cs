/*
 * Turns a text frame's display string into laid-out text and reference items. Each "@{...}" span
 * holds JSON with a schematic handle, which is resolved to a component part or a net, giving
 * display text and a cross-probe command; plain text between spans stays as it is. The items are
 * split into lines, measured with a lazily obtained painter, then wrapped, clipped and aligned
 * inside the frame's inset rectangle, and finally handed to the frame as TextReferenceItem
 * objects. The static painter is shared by every measuring method, so Process must set it before
 * any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Classes;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Newtonsoft.Json;
using RT_ProductFeatureInterfaces;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using TRect = rt_basic.TRect;

namespace Melnotro.Sch.DataModel.EngineObjects.Utils.TextReference
{
  public static class TextObjectParser
  {
    private const string ReferenceBegin = "@{";
    private const string ReferenceEnd = "}";
    private const string ReferenceSpace = " ";
    /// <summary>
    /// Inset added to an item's left and top and taken from its right and bottom when item
    /// rectangles are built.
    /// </summary>
    private const int RectMargin = 33333;
    private static readonly string NotFoundText = " Not found ";
    /// <summary>
    /// Read once when the class is first used; while it is false, Process does nothing unless
    /// skipCheckBeta is set.
    /// </summary>
    private static readonly bool LiveReferencesToDesignatorsAndNetsInTextFrames = IoCProvider.Resolve<ISchematicFeatures>().LiveReferencesToDesignatorsAndNetsInTextFrames();
    private static ISCHPainter painter;

    /// <summary>
    /// Compares the first "@{" with the first "}" anywhere in the string, so "a}@{x}" yields false
    /// while "@{x}" yields true.
    /// </summary>
    public static bool NeedParsing(string value)
    {
      if (string.IsNullOrEmpty(value)) return false;
      var startIndex = value.IndexOf(ReferenceBegin, StringComparison.Ordinal);
      return startIndex > -1 && value.IndexOf(ReferenceEnd, StringComparison.Ordinal) > startIndex;
    }

    /// <summary>
    /// Counts each "@{" that has a "}" somewhere after it; after a match the scan restarts at that
    /// "}", so "@{a}x@{b}" counts 2 and "@{@{a}" counts 1.
    /// </summary>
    public static int GetLinksCount(ISchDataTextFrame dataTextFrame)
    {
      var value = dataTextFrame.GetText();
      var result = 0;
      while (value.Length > 0)
      {
        var beginIndex = value.IndexOf(ReferenceBegin, StringComparison.Ordinal);
        if (beginIndex < 0) break;

        value = value.Substring(beginIndex);
        beginIndex = value.IndexOf(ReferenceEnd, StringComparison.Ordinal);
        if (beginIndex <= 0) break;

        result++;
        value = value.Substring(beginIndex);
      }
      return result;
    }

    public static bool Process(SchTextFrame textFrame, bool skipCheckBeta = false)
    {
      var state = textFrame.GetState_DisplayString();
      // Skipped when live references are off (unless skipCheckBeta is set) or when the display
      // string holds no reference.
      if (((!skipCheckBeta && !LiveReferencesToDesignatorsAndNetsInTextFrames)) || !NeedParsing(state)) return false;

      if (painter == null)
        painter = PainterFactory.Instance.GetPainter();

      // The steps run in this order because wrapping and clipping read the rectangles made by
      // CalcRectsForItems, and alignment shifts lines by their final widths.
      var items = ExpandToItems(state, textFrame.GetProject());
      var lines = ExpandToLines(items);

      // Frame text margin plus the width of the frame's border line, used as the inset from the
      // frame corners in every layout step.
      var lineOffsetX = textFrame.GetState_TextMargin() + RtSchematicExt.LineWidthArray[(int)textFrame.GetState_LineWidth()];
      CalcRectsForItems(lines, textFrame.GetState_Location(), textFrame.GetState_Corner(), textFrame.GetState_FontId(), lineOffsetX);
      if (textFrame.GetState_WordWrap())
        ApplyWordWrap(lines, lineOffsetX, textFrame.GetState_Location(), textFrame.GetState_Corner(), textFrame.GetState_FontId());
      if (textFrame.GetState_ClipToRect())
        ApplyClipToRect(lines, lineOffsetX, textFrame.GetState_Location(), textFrame.GetState_Corner(), textFrame.GetState_FontId());
      if (textFrame.GetState_Alignment() != THorizontalAlign.eLeftAlign)
        ApplyAlignment(lines, lineOffsetX, textFrame.GetState_Location(), textFrame.GetState_Corner(), textFrame.GetState_Alignment());

      // Each item, whether plain text, resolved reference or not-found marker, becomes one
      // TextReferenceItem on the frame.
      var itemsFromAllLines = lines.SelectMany(line => line.Items);
      foreach (var item in itemsFromAllLines)
      {
        textFrame.AddTextReferenceItem(new TextReferenceItem(item.Rect, item.TextPos, item.Text, item.CrossProbe, item.IsOnlyText, item.Error, item.SchHandle, item.ObjectId));
      }
      return true;
    }

    /// <summary>
    /// The handle decodes into a document id and a part id. The part id is searched among component
    /// sub-parts first, and only then is the whole handle looked up as a net. Returns null when
    /// decoding fails or the document is unknown.
    /// </summary>
    public static IDMObject GetObjectById(string schHandle, IProject project)
    {
      if (!SchDataUtils.DecodeHandle(schHandle, out var documentId, out var partId)) return null;

      var document = project.DM_GetDocumentByDocumentId(documentId);
      if (document == null) return null;

      return FindPart(partId, document) ?? (IDMObject)FindNet(schHandle, document);
    }

    /// <summary>
    /// Splits items at "\n", dropping the one character before each "\n". Example: "ab\r\ncd" puts
    /// "ab" on the current line and "cd" on a new one, while text starting with "\r\n" adds an
    /// empty item instead. Every break starts a new TextLineData, and each piece is added together
    /// with its source item.
    /// </summary>
    private static List<TextLineData> ExpandToLines(List<TextItemData> items)
    {
      var result = new List<TextLineData> { new TextLineData() };
      foreach (var item in items)
      {
        var text = item.Text;
        var index = text.IndexOf("\n", StringComparison.Ordinal);
        while (index != -1)
        {
          if (index == 1)
          {
            result.Last().AddEmptyItem();
            text = text.Substring(2);
          }
          else
          {
            result.Last().AddItem(text.Substring(0, index - 1), item);
            text = text.Substring(index + 1);
          }
          result.Add(new TextLineData());

          index = text.IndexOf("\n", StringComparison.Ordinal);
        }
        if (!string.IsNullOrEmpty(text))
          result.Last().AddItem(text, item);
      }
      return result;
    }

    /// <summary>
    /// Normalizes the two corners, then insets by margin on each side, clamping left and top to the
    /// centre and the size to zero. Corners (0,0) and (100,50) with margin 10 give (10,10)-(90,40);
    /// with margin 40 they give (40,25)-(60,25).
    /// </summary>
    private static TRect GetTextRect(rt_basic.TLocation pt1, rt_basic.TLocation pt2, int margin)
    {
      var preRect = new TRect
      {
        Left = Math.Min(pt1.X, pt2.X),
        Top = Math.Min(pt1.Y, pt2.Y),
        Right = Math.Min(pt1.X, pt2.X) + Math.Abs(pt2.X - pt1.X),
        Bottom = Math.Min(pt1.Y, pt2.Y) + Math.Abs(pt2.Y - pt1.Y)
      };
      var left = Math.Min(preRect.Left + margin, (preRect.Left + preRect.Right) / 2);
      var top = Math.Min(preRect.Top + margin, (preRect.Top + preRect.Bottom) / 2);
      var width = Math.Max(0, preRect.Right - preRect.Left - 2 * margin);
      var height = Math.Max(0, preRect.Bottom - preRect.Top - 2 * margin);
      var result = new TRect
      {
        Left = left,
        Top = top,
        Right = left + width,
        Bottom = top + height
      };
      return result;
    }

    /// <summary>
    /// Linear search over every sub-part of every component, compared by unique id name; the first
    /// match wins.
    /// </summary>
    private static IPart FindPart(string partId, IDocument document)
    {
      var count = document.DM_ComponentCount();
      if (count == 0) return null;

      for (var i = 0; i < count; i++)
      {
        var component = document.DM_Components(i);
        var subPartCount = component.DM_SubPartCount();
        for (var j = 0; j < subPartCount; j++)
        {
          var subPart = component.DM_SubParts(j);
          if (string.Equals(partId, subPart.DM_UniqueIdName()))
            return subPart;
        }
      }
      return null;
    }

    /// <summary>
    /// Centre alignment shifts by half the free width and right alignment by all of it: maxWidth
    /// 1000 and line width 600 give offsets 200 and 400. A line wider than maxWidth gets a negative
    /// offset and moves left.
    /// </summary>
    private static void ApplyAlignment(List<TextLineData> lines, int margin, rt_basic.TLocation location, rt_basic.TLocation corner, THorizontalAlign alignment)
    {
      var textRect = GetTextRect(location, corner, margin);
      var maxWidth = Math.Abs(textRect.Right - textRect.Left);
      foreach (var line in lines)
      {
        var horOffset = 0;
        switch (alignment)
        {
          case THorizontalAlign.eCenterAlign:
            horOffset = (maxWidth - line.Width) / 2;
            break;
          case THorizontalAlign.eRightAlign:
            horOffset = maxWidth - line.Width;
            break;
        }
        line.MoveByXY(horOffset, 0);
      }
    }

    /// <summary>
    /// Nets are looked up by the full handle in the project's flattened document, not in the given
    /// document.
    /// </summary>
    private static INet FindNet(string schHandle, IDocument document)
    {
      var flattenedDocument = document.DM_Project().DM_DocumentFlattened();
      return flattenedDocument.DM_GetNet(schHandle);
    }

    /// <summary>
    /// Returns null when the JSON does not resolve to a part or a net.
    /// </summary>
    public static string CrossProbeForJson(string json, IProject project)
    {
      return FindObjectByJson(json, project, out _, out _, out var crossProbe, out _) ? crossProbe : null;
    }

    /// <summary>
    /// Display text is the full logical designator padded with one space on each side;
    /// CalcRectsForItems later trims those spaces and counts them into the item's rectangle.
    /// </summary>
    private static void GetTextAndCrossProbeFromComponent(IPart component, IDocument document, out string text, out string crossProbe)
    {
      text = ReferenceSpace + component.DM_FullLogicalDesignator() + ReferenceSpace;
      crossProbe = "CrossProbeNotifySCH=" +
        "SchHandle=" + component.DM_SchHandle() +
        "|Kind=ERCObject|ObjectKind=Component" +
        "|TargetFilename=" + document.DM_FileName() +
        "|FullDocumentPath=" + document.DM_FullPath();
    }

    /// <summary>
    /// The first net label with non-empty text decides the cross-probe target. Without one, the
    /// first non-null net item is used, with a primary id chosen by its kind, and other kinds leave
    /// that id empty. If neither exists, crossProbe stays empty.
    /// </summary>
    private static void GetTextAndCrossProbeFromNet(INet net, out string text, out string crossProbe)
    {
      text = ReferenceSpace + net.DM_FullNetName() + ReferenceSpace;
      crossProbe = string.Empty;
      var labelCount = net.DM_NetLabelCount();
      for (var j = 0; j < labelCount; j++)
      {
        var netLabel = net.DM_NetLabels(j);
        if (netLabel != null && netLabel.DM_NetLabelText().Length != 0)
        {
          var locationParams = $"|LocX={netLabel.DM_LocationX()}|LocY={netLabel.DM_LocationY()}";
          crossProbe = "CrossProbeNotifySCH=" +
            net.DM_FullCrossProbeString() + locationParams +
            "|SchHandle=" + net.DM_SchHandle() +
            "|Kind=ERCObject" +
            "|TargetFilename=" + netLabel.DM_OwnerDocument().DM_FileName() +
            "|FullDocumentPath=" + netLabel.DM_OwnerDocument().DM_FullPath();
          return;
        }
      }

      labelCount = net.DM_AllNetItemCount();
      for (var j = 0; j < labelCount; j++)
      {
        var netItem = net.DM_AllNetItems(j);
        if (netItem == null) continue;

        var locationParams = $"|LocX={netItem.DM_LocationX()}|LocY={netItem.DM_LocationY()}";
        string primaryLabel = string.Empty;
        switch (netItem)
        {
          case IPin pin:
            // Pin id is "Net", the designator, "_" and the pin number, so pin 3 of R1 gives
            // NetR1_3.
            primaryLabel = "Net" + pin.DM_Part().DM_FullLogicalDesignator() + "_" + netItem.DM_PinNumber();
            break;
          case IPort port:
            primaryLabel = port.DM_PortName();
            break;
          case ISheetEntry sheetEntry:
            primaryLabel = sheetEntry.DM_SheetName();
            break;
          case IPowerObject powerObject:
            primaryLabel = powerObject.DM_PowerText();
            break;
          case ICrossSheet cs:
            primaryLabel = cs.DM_CrossSheetText();
            break;
        }

        crossProbe = "CrossProbeNotifySCH=" +
          "ObjectKind=Net|PrimaryId=" + primaryLabel + locationParams +
          "|SchHandle=" + net.DM_SchHandle() +
          "|Kind=ERCObject" +
          "|TargetFilename=" + netItem.DM_OwnerDocument().DM_FileName() +
          "|FullDocumentPath=" + netItem.DM_OwnerDocument().DM_FullPath();
        break;
      }
    }

    /// <summary>
    /// Walks the string, emitting plain text up to each "@{" and one item per reference span, until
    /// the string is used up.
    /// </summary>
    private static List<TextItemData> ExpandToItems(string value, IProject project)
    {
      var result = new List<TextItemData>();
      while (value.Length > 0)
      {
        var beginIndex = value.IndexOf(ReferenceBegin, StringComparison.Ordinal);
        if (beginIndex == -1)
        {
          var text = value;
          value = string.Empty;
          result.Add(new TextItemData(text));
        }
        else if (beginIndex > 0)
        {
          var text = value.Substring(0, beginIndex);
          value = value.Substring(beginIndex);
          result.Add(new TextItemData(text));
        }
        else
        {
          var endIndex = value.IndexOf(ReferenceEnd, StringComparison.Ordinal);
          if (endIndex > 0)
          {
            // Takes the span from "{" up to and including the first "}": for "@{"Id":"x"}rest" it
            // yields "{"Id":"x"}" and leaves "rest".
            var jsonLink = value.Substring(1, endIndex);
            value = value.Substring(endIndex += 1);

            // An unresolved reference becomes an error item showing NotFoundText, with an empty
            // handle and an empty cross-probe.
            if (FindObjectByJson(jsonLink, project, out var text, out var schHandle, out var crossProbe, out var objectId))
              result.Add(new TextItemData(text, schHandle, crossProbe, false, false, objectId));
            else
              result.Add(new TextItemData(NotFoundText, string.Empty, string.Empty, false, true));
          }
          else
          {
            // With no closing "}", the rest of the string, "@{" included, is kept as plain text.
            result.Add(new TextItemData(value));
            value = string.Empty;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// A blank line takes the height of one space and moves the running Y offset by it; its single
    /// item, if any, gets a zero-width rectangle at the line start so it still has a position.
    /// </summary>
    private static void AddEmptyLines(TextLineData line, int frameLeft, int frameBottom, int spaceHeight, ref int lineOffsetY)
    {
      line.OffsetX = frameLeft;
      line.OffsetY = frameBottom + lineOffsetY;
      line.Height = spaceHeight;
      lineOffsetY -= spaceHeight;
      if (line.Items.Count == 1)
      {
        var item = line.Items[0];
        item.TextPos = new Basic.TPoint { X = frameLeft + RectMargin, Y = line.OffsetY };
        item.Rect = new TRect
        {
          Left = frameLeft + RectMargin,
          Right = frameLeft + RectMargin,
          Top = line.OffsetY - RectMargin,
          Bottom = line.OffsetY - spaceHeight + RectMargin,
        };
      }
    }

    /// <summary>
    /// Places lines toward smaller Y starting at the rect's Bottom: each line's OffsetY is Bottom
    /// plus a running offset that drops by each line's measured height. Within a line, items are
    /// placed left to right from the rect's Left.
    /// </summary>
    private static void CalcRectsForItems(List<TextLineData> lines, rt_basic.TLocation location, rt_basic.TLocation corner, int fontId, int margin)
    {
      int widthResult = 0, heightResult = 0;
      var textRect = GetTextRect(location, corner, margin);
      var frameLeft = textRect.Left;
      var frameBottom = textRect.Bottom;
      var lineOffsetY = 0;
      int spaceWidth = 0, spaceHeight = 0;
      painter.GetStringWidthAndHeight(ref spaceWidth, ref spaceHeight, ReferenceSpace, fontId, true, true, true);
      foreach (var line in lines)
      {
        if (string.IsNullOrEmpty(line.ToString()))
        {
          AddEmptyLines(line, frameLeft, frameBottom, spaceHeight, ref lineOffsetY);
          continue;
        }

        painter.GetStringWidthAndHeight(ref widthResult, ref heightResult, line.ToString(), fontId, true, true, true);
        line.OffsetX = frameLeft;
        line.OffsetY = frameBottom + lineOffsetY;
        line.Height = heightResult;
        lineOffsetY -= heightResult;

        var lineOffsetX = line.OffsetX;
        foreach (var item in line.Items)
        {
          var text = item.Text;
          var length = text.Length;

          // A whitespace-only item moves the pen by one space width per character, without
          // measuring its glyphs.
          if (text.Trim().Length == 0)
          {
            item.TextPos = new Basic.TPoint { X = lineOffsetX + RectMargin + spaceWidth * length, Y = line.OffsetY };
            item.Rect = new TRect
            {
              Left = lineOffsetX + RectMargin + spaceWidth * length,
              Right = lineOffsetX + widthResult - RectMargin + spaceWidth * length,
              Top = line.OffsetY - RectMargin,
              Bottom = line.OffsetY - heightResult + RectMargin,
            };

            lineOffsetX += spaceWidth * length;
            continue;
          }
          // Leading and trailing spaces are counted, the text is trimmed and measured, and the
          // spaces come back as multiples of spaceWidth. For " R1 ": positionStart and positionEnd
          // are 1, TextPos starts one space width in, and the pen advances by the width of "R1"
          // plus two spaces.
          int positionStart = 0, positionEnd = 0;
          while (positionStart < length && text[positionStart] == ' ')
            positionStart++;
          while (text[length - 1 - positionEnd] == ' ' && length - 1 - positionEnd >= 0)
            positionEnd++;
          text = text.Trim();
          item.Text = text;
          painter.GetStringWidthAndHeight(ref widthResult, ref heightResult, text, fontId, true, true, true);
          item.TextPos = new Basic.TPoint { X = lineOffsetX + RectMargin + spaceWidth * positionStart, Y = line.OffsetY };
          // A plain-text rectangle covers only the trimmed text; a reference rectangle starts at
          // the pen and also spans its padding spaces.
          if (item.IsOnlyText)
          {
            item.Rect = new TRect
            {
              Left = lineOffsetX + RectMargin + spaceWidth * positionStart,
              Right = lineOffsetX + widthResult - RectMargin + spaceWidth * positionStart,
              Top = line.OffsetY - RectMargin,
              Bottom = line.OffsetY - heightResult + RectMargin,
            };
          }
          else
          {
            item.Rect = new TRect
            {
              Left = lineOffsetX + RectMargin,
              Right = lineOffsetX + widthResult - RectMargin + spaceWidth * positionStart + spaceWidth * positionEnd,
              Top = line.OffsetY - RectMargin,
              Bottom = line.OffsetY - heightResult + RectMargin,
            };
          }

          lineOffsetX += widthResult + spaceWidth * positionStart + spaceWidth * positionEnd;
        }
      }
    }

    /// <summary>
    /// Each line wider than the text rect is cut at its first item that reaches the rect's right
    /// edge, and that item and everything after it move to a new line inserted below. Because the
    /// new line goes into the list being iterated, it is checked next and wraps again while still
    /// too wide.
    /// </summary>
    private static void ApplyWordWrap(List<TextLineData> lines, int margin, rt_basic.TLocation location, rt_basic.TLocation corner, int fontId)
    {
      var textRect = GetTextRect(location, corner, margin);
      var maxWidth = Math.Abs(textRect.Right - textRect.Left);

      for (var lineIndex = 0; lineIndex < lines.Count; lineIndex++)
      {
        var line = lines[lineIndex];
        if (line.Width <= maxWidth) continue;

        var itemIndex = 0;
        var item = line.Items[itemIndex];
        // Stops at the first item whose right edge reaches the rect's right edge; itemIndex ends
        // on that item.
        while (item.Rect.Right < textRect.Right)
        {
          item = line.Items[itemIndex];
          itemIndex++;
        }
        itemIndex = Math.Max(0, itemIndex -= 1);
        item = line.Items[itemIndex];

        // Plain text is split at a word boundary, always when it is the first item and otherwise
        // only when the cut falls on whitespace, and the head stays on this line. A reference is
        // never split: it moves whole, unless it is the first item, where it stays so the line is
        // not left empty.
        if (item.IsOnlyText && item.Text.Length != 0)
        {
          var (index, appendSpaceAfter) = GetSubstringLengthByWidth(item.Text, textRect.Right - item.Rect.Left, fontId);
          if (itemIndex == 0 || appendSpaceAfter)
          {
            SplitItemByPos(line, itemIndex, index, false, fontId);
            itemIndex++;
          }
        }
        else if (itemIndex == 0)
        {
          itemIndex++;
        }

        if (itemIndex <= line.Items.Count - 1)
        {
          var newLine = new TextLineData { Height = line.Height };
          lines.Insert(lineIndex + 1, newLine);
          while (itemIndex < line.Items.Count)
          {
            newLine.AddItem(line.RemoveItem(itemIndex));
          }

          // Shifts the new line so its first item starts one RectMargin inside the rect's left
          // edge and by one line height vertically; every later line shifts by its own height to
          // make room.
          newLine.MoveByXY(textRect.Left - newLine.Items[0].Rect.Left + RectMargin, newLine.Height);
          for (var i = lineIndex + 2; i < lines.Count; i++)
            lines[i].MoveByXY(0, lines[i].Height);
        }
      }
    }

    /// <summary>
    /// Cuts the item's text at splitIndex; the head stays in the item, with a rect as wide as its
    /// measured text. The tail loses leading spaces and tabs and becomes a new item right after the
    /// head, unless dropNewItem discards it.
    /// </summary>
    private static void SplitItemByPos(TextLineData line, int itemIndex, int splitIndex, bool dropNewItem, int fontId)
    {
      var item = line.Items[itemIndex];
      var head = item.Text.Substring(0, splitIndex);
      var tail = item.Text.Substring(splitIndex).TrimStart(' ', '\t');
      item.Text = head;
      var headWidth = GetTextWidth(head, fontId);
      var itemRect = item.Rect;
      item.Rect = new TRect
      {
        Left = itemRect.Left,
        Right = itemRect.Left + headWidth,
        Top = itemRect.Top,
        Bottom = itemRect.Bottom,
      };
      if (dropNewItem) return;

      // The tail holds only text, with no handle or cross-probe, and its TextPos Y is the rect's
      // Top.
      var newItem = new TextItemData(tail)
      {
        Rect = new TRect
        {
          Left = itemRect.Left + headWidth,
          Right = itemRect.Right,
          Top = itemRect.Top,
          Bottom = itemRect.Bottom,
        },
        TextPos = new Basic.TPoint
        {
          X = itemRect.Left + headWidth,
          Y = itemRect.Top,
        },
      };
      line.InsertItem(newItem, itemIndex + 1);
    }

    /// <summary>
    /// Adds character widths until the total exceeds maxWidth, backs off to the overflowing
    /// character (index at least 1), then cuts at the last whitespace before it. For "hello world"
    /// at 10 per character and maxWidth 75: eight characters reach 80, index becomes 7, the prefix
    /// is "hello w", the last space is at 5, so it returns (5, true).
    /// </summary>
    private static (int textLength, bool appendSpaceAfter) GetSubstringLengthByWidth(string text, int maxWidth, int fontId)
    {
      var width = 0;
      int index;
      for (index = 0; width <= maxWidth && index < text.Length; index++)
        width += GetTextWidth(text[index].ToString(), fontId);
      index = Math.Max(1, index -= 1);
      var appendSpaceAfter = text.Length > 1 && (text[index] == ' ' || text[index] == '\t');
      text = text.Substring(0, index);
      index = text.Trim().LastIndexOfAny(new[] { ' ', '\t' });
      if (index > -1)
      {
        text = text.Substring(0, index);
        appendSpaceAfter = true;
      }
      return (text.Length, appendSpaceAfter);
    }

    /// <summary>
    /// Width of the text in the given font; the measured height is discarded.
    /// </summary>
    private static int GetTextWidth(string text, int fontId)
    {
      var width = 0;
      var height = 0;
      painter.GetStringWidthAndHeight(ref width, ref height, text, fontId, true, true, true);
      return width;
    }

    /// <summary>
    /// Uses the same cut search as ApplyWordWrap, but overflow is removed instead of moved: the
    /// split tail is dropped and every later item on the line is deleted.
    /// </summary>
    private static void ApplyClipToRect(List<TextLineData> lines, int margin, rt_basic.TLocation location, rt_basic.TLocation corner, int fontId)
    {
      var textRect = GetTextRect(location, corner, margin);
      var maxWidth = Math.Abs(textRect.Right - textRect.Left);
      var minY = Math.Min(textRect.Top, textRect.Bottom);

      for (var lineIndex = 0; lineIndex < lines.Count; lineIndex++)
      {
        var line = lines[lineIndex];
        // The first line whose Bottom lies below the rect's smaller Y edge is removed, together
        // with all lines after it.
        if (line.Bottom < minY)
        {
          while (lineIndex < lines.Count)
          {
            lines.RemoveAt(lines.Count - 1);
          }
          break;
        }

        if (line.Width <= maxWidth) continue;

        var itemIndex = 0;
        var item = line.Items[itemIndex];
        while (item.Rect.Right < textRect.Right)
        {
          item = line.Items[itemIndex];
          itemIndex++;
        }
        itemIndex = Math.Max(0, itemIndex -= 1);
        item = line.Items[itemIndex];

        if (item.IsOnlyText && item.Text.Length != 0)
        {
          var (index, appendSpaceAfter) = GetSubstringLengthByWidth(item.Text, textRect.Right - item.Rect.Left, fontId);
          if (itemIndex == 0 || appendSpaceAfter)
          {
            SplitItemByPos(line, itemIndex, index, true, fontId);
            itemIndex++;
          }
        }
        else if (itemIndex == 0)
        {
          itemIndex++;
        }

        while (itemIndex < line.Items.Count)
        {
          line.RemoveItem(itemIndex);
        }
      }
    }

    /// <summary>
    /// Backslashes are doubled first, undoing the single backslashes written by
    /// GetJsonByReferenceObject; a parse failure is swallowed and reported as false. A part found
    /// by the decoded part id wins over a net found by the full handle.
    /// </summary>
    private static bool FindObjectByJson(
      string json,
      IProject project,
      out string text,
      out string schHandle,
      out string crossProbe,
      out TWorkspaceObjectId objectId)
    {
      text = null;
      schHandle = null;
      crossProbe = null;
      objectId = TWorkspaceObjectId.RWOB_NONE;

      json = json.Replace(@"\", @"\\");

      ReferenceData data = null;
      try
      {
        data = JsonConvert.DeserializeObject<ReferenceData>(json);
      }
      catch (Exception)
      {
      }

      if (data == null) return false;

      if (string.IsNullOrEmpty(data.Id)) return false;
      if (!SchDataUtils.DecodeHandle(data.Id, out var documentId, out var partId)) return false;

      var document = project?.DM_GetDocumentByDocumentId(documentId);
      if (document == null) return false;

      // Set as soon as the document is found, so it can hold a value even when the call returns
      // false.
      schHandle = data.Id;

      var part = FindPart(partId, document);
      if (part != null)
      {
        GetTextAndCrossProbeFromComponent(part, document, out text, out crossProbe);
        objectId = TWorkspaceObjectId.RWOB_ComponentParts;
        return true;
      }

      var net = FindNet(data.Id, document);
      if (net != null)
      {
        GetTextAndCrossProbeFromNet(net, out text, out crossProbe);
        objectId = TWorkspaceObjectId.RWOB_Nets;
        return true;
      }

      return false;
    }
  }
}
