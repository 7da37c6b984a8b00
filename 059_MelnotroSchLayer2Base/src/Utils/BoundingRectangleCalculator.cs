using System;
using rt_basic;
using RT_SchDataModel;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Layer2Base.Utils;

/// <summary>
/// Accumulates one bounding rectangle across many calls; an empty state is Left/Bottom =
/// int.MaxValue and Right/Top = int.MinValue, so the first point processed sets all four edges.
/// </summary>
public class BoundingRectangleCalculator
{
  private readonly bool considerPolygonsLineWidth;
  private readonly bool inflatePins;
  private bool processTexts;
  private TRect rect;

  public BoundingRectangleCalculator(
    bool processTexts = false,
    bool considerPolygonsLineWidth = true,
    bool inflatePins = true)
  {
    this.processTexts = processTexts;
    this.considerPolygonsLineWidth = considerPolygonsLineWidth;
    this.inflatePins = inflatePins;
    this.Reset();
  }

  /// <summary>
  /// Widens the given box to take in every blanket and wire vertex and the location of every other
  /// graphical object directly in the document; it never shrinks the box.
  /// </summary>
  public static Box2 TryExpandBBox(ISchDataDocument document, Box2 box)
  {
    int minX = box.Min.X;
    int minY = box.Min.Y;
    int maxX = box.Max.X;
    int maxY = box.Max.Y;

    void Extend(TLocation location)
    {
      if (location.X < minX)
        minX = location.X;
      if (location.X > maxX)
        maxX = location.X;
      if (location.Y < minY)
        minY = location.Y;
      if (location.Y > maxY)
        maxY = location.Y;
    }

    ISchDataContainer container = (ISchDataContainer) document;
    for (int index = 0; index < container.Count(); ++index)
    {
      switch (container.GetAt(index))
      {
        // Blanket and wire are matched before the general graphical case, so their vertices count
        // instead of a single location.
        case ISchDataBlanket blanket:
          ISchDataVertices vertices1 = ((ISchDataPolygon) blanket).GetVertices();
          if (vertices1 == null)
            break;
          // Vertex indices run from 1 to Count inclusive, not from 0.
          for (int index1 = 1; index1 <= vertices1.Count(); ++index1)
            Extend(vertices1.GetLocation(index1));
          break;
        case ISchDataWire wire:
          ISchDataVertices vertices2 = ((ISchDataPolygon) wire).GetVertices();
          if (vertices2 == null)
            break;
          for (int index2 = 1; index2 <= vertices2.Count(); ++index2)
            Extend(vertices2.GetLocation(index2));
          break;
        case ISchDataGraphicalObject graphicalObject:
          Extend(graphicalObject.GetLocation());
          break;
      }
    }
    return new Box2(minX, minY, maxX, maxY);
  }

  /// <summary>
  /// Returns a default TRect for null input; an object that yields no extent still gets a box
  /// around its location.
  /// </summary>
  public static TRect Calculate(
    ISchDataGraphicalObject dataObject,
    bool processTexts = false)
  {
    if (dataObject == null)
      return new TRect();
    BoundingRectangleCalculator rectangleCalculator = new BoundingRectangleCalculator(processTexts);
    rectangleCalculator.ProcessObject(dataObject);
    // Catches object types the switch does not handle, and labels skipped while texts are off.
    if (rectangleCalculator.IsEmpty())
      rectangleCalculator.AddInPointRect(dataObject);
    return rectangleCalculator.GetRect();
  }

  public static void ExpandRectangle(ref TRect rect, int offset)
  {
    rect.Left -= offset;
    rect.Bottom -= offset;
    rect.Right += offset;
    rect.Top += offset;
  }

  /// <summary>
  /// Grows rect to include the point; with a cleared rect the result is the point itself.
  /// </summary>
  public static void ProcessPoint(ref TRect rect, TLocation point)
  {
    BoundingRectangleCalculator.SetMin(ref rect.Left, point.X);
    BoundingRectangleCalculator.SetMax(ref rect.Right, point.X);
    BoundingRectangleCalculator.SetMin(ref rect.Bottom, point.Y);
    BoundingRectangleCalculator.SetMax(ref rect.Top, point.Y);
  }

  private static void SetMin(ref int a, int b)
  {
    if (b >= a)
      return;
    a = b;
  }

  private static void SetMax(ref int a, int b)
  {
    if (b <= a)
      return;
    a = b;
  }

  /// <summary>Объединение прямоугольников.</summary>
  public static void ProcessRect(ref TRect rect, TRect other)
  {
    BoundingRectangleCalculator.SetMin(ref rect.Left, other.Left);
    BoundingRectangleCalculator.SetMax(ref rect.Right, other.Right);
    BoundingRectangleCalculator.SetMin(ref rect.Bottom, other.Bottom);
    BoundingRectangleCalculator.SetMax(ref rect.Top, other.Top);
  }

  /// <summary>Очистить прямоугольник</summary>
  public static void ClearRect(out TRect rect)
  {
    // Sentinel values that IsEmpty checks for; any real coordinate replaces them on the first
    // SetMin or SetMax.
    rect.Left = int.MaxValue;
    rect.Bottom = int.MaxValue;
    rect.Top = int.MinValue;
    rect.Right = int.MinValue;
  }

  /// <summary>
  /// Добавить в информацию о границах новый объект.
  /// <param name="processTexts">true - учитывать надписи</param>
  /// </summary>
  public void ProcessObject(ISchDataGraphicalObject dataObject, bool processTexts)
  {
    // The previous flag is restored afterwards, so the override lasts for this one object only.
    bool processTexts1 = this.processTexts;
    this.processTexts = processTexts;
    this.ProcessObject(dataObject);
    this.processTexts = processTexts1;
  }

  /// <summary>
  /// Добавить в информацию о границах новый объект.
  /// </summary>
  public void ProcessObject(
    ISchDataGraphicalObject dataObject)
  {
    switch (dataObject)
    {
      // Case order matters when an object implements several of these interfaces, because the
      // first match wins.
      case ISchDataRectangularEntryContainer element1:
        this.ProcessRectangularContainer(element1);
        break;
      case ISchDataRectangle element2:
        this.ProcessRectangle(element2);
        break;
      case ISchDataLine element3:
        this.ProcessLine(element3);
        break;
      case ISchDataEllipse element4:
        this.ProcessEllipse(element4);
        break;
      case ISchDataArc element5:
        this.ProcessArc(element5);
        break;
      case ISchDataPin element6:
        this.ProcessPin(element6);
        break;
      case ISchDataPolygon element7:
        this.ProcessPolygon(element7);
        break;
      case ISchDataPort element8:
        this.ProcessPort(element8);
        break;
      case ISchDataPower element9:
        this.ProcessPower(element9);
        break;
      case ISchDataLabel element10:
        this.ProcessLabel(element10);
        break;
      case ISchDataComponent element11:
        this.ProcessComponent(element11);
        break;
    }
  }

  /// <summary>
  /// Добавление в прямоугольник точки графического объекта.
  /// <remarks>
  /// Указанная точка используется для добавления размеров графического объекта, в предположении, что размеров самого объекта нет.
  /// </remarks>
  /// </summary>
  public void AddInPointRect(ISchDataGraphicalObject dataObject)
  {
    this.ProcessPoint(dataObject.GetLocation());
    this.Expand(500000);
  }

  public TRect GetRect() => this.rect;

  /// <summary>Сброс информации о границах</summary>
  public void Reset() => BoundingRectangleCalculator.ClearRect(out this.rect);

  /// <summary>Проверить, есть ли информация о границах</summary>
  public bool IsEmpty()
  {
    return this.rect.Left == int.MaxValue && this.rect.Bottom == int.MaxValue && this.rect.Top == int.MinValue && this.rect.Right == int.MinValue;
  }

  /// <summary>Сдвиг прямоугольника.</summary>
  public void MoveBy(int dx, int dy)
  {
    // Moving the sentinels would make an empty rect look non-empty, so an empty rect is left as it
    // is.
    if (this.IsEmpty())
      return;
    this.MoveRect(ref this.rect, dx, dy);
  }

  /// <summary>
  /// Расширение прямоугольника со всех сторон на заданное смещение.
  /// </summary>
  private void Expand(int offset)
  {
    this.rect.Left -= offset;
    this.rect.Bottom -= offset;
    this.rect.Right += offset;
    this.rect.Top += offset;
  }

  /// <summary>Добавление в прямоугольник точки.</summary>
  private void ProcessPoint(TLocation point)
  {
    BoundingRectangleCalculator.SetMin(ref this.rect.Left, point.X);
    BoundingRectangleCalculator.SetMax(ref this.rect.Right, point.X);
    BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, point.Y);
    BoundingRectangleCalculator.SetMax(ref this.rect.Top, point.Y);
  }

  private void GetPowerObjectDimensions(TPowerObjectStyle style, out int xsize, out int ysize)
  {
    // The sizes are multiples of 100000, e.g. ePowerBar gives 1000000 by 300000; unlisted styles
    // get only 10 by 10.
    xsize = 100000;
    ysize = 100000;
    switch (style)
    {
      case TPowerObjectStyle.ePowerArrow:
      case TPowerObjectStyle.ePowerBar:
      case TPowerObjectStyle.ePowerWave:
        xsize *= 10;
        ysize *= 3;
        break;
      case TPowerObjectStyle.ePowerCirle:
        xsize *= 10;
        ysize *= 5;
        break;
      case TPowerObjectStyle.ePowerGND:
        xsize *= 10;
        ysize *= 4;
        break;
      case TPowerObjectStyle.ePowerGndPowerGround:
      case TPowerObjectStyle.ePowerGndSignalGround:
        xsize *= 20;
        ysize *= 10;
        break;
      case TPowerObjectStyle.ePowerSignalGround:
        xsize *= 20;
        ysize *= 15;
        break;
      case TPowerObjectStyle.ePowerGndEarthRound:
        xsize *= 26;
        ysize *= 16;
        break;
      case TPowerObjectStyle.ePowerGndEarthStandard:
        xsize *= 30;
        ysize *= 16;
        break;
      case TPowerObjectStyle.ePowerGndEarthStealth:
        xsize *= 20;
        ysize *= 16;
        break;
      default:
        xsize = 10;
        ysize = 10;
        break;
    }
  }

  private void ProcessPower(ISchDataPower power)
  {
    TLocation location = ((ISchDataGraphicalObject) power).GetLocation();
    int xsize;
    int ysize;
    this.GetPowerObjectDimensions(power.GetStyle(), out xsize, out ysize);
    // xsize runs along the orientation away from the location and ysize on both sides across it;
    // at 270 the symbol extends downward.
    switch (((ISchDataLabel) power).GetOrientation())
    {
      case TRotationBy90.eRotate0:
        BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X);
        BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + xsize);
        BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - ysize);
        BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + ysize);
        break;
      case TRotationBy90.eRotate90:
        BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - ysize);
        BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + ysize);
        BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y);
        BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + xsize);
        break;
      case TRotationBy90.eRotate180:
        BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - xsize);
        BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X);
        BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - ysize);
        BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + ysize);
        break;
      case TRotationBy90.eRotate270:
        BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - ysize);
        BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + ysize);
        BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - xsize);
        BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y);
        break;
    }
    // The net name is added only when texts are on and the name is shown.
    if (!this.processTexts || !power.GetShowNetName())
      return;
    this.ProcessPowerLabel(power);
  }

  private void ProcessPort(ISchDataPort port)
  {
    TLocation location = ((ISchDataGraphicalObject) port).GetLocation();
    // This relies on the enum order: styles from ePortRightLeft onward are laid out vertically,
    // with the width running upward from the location.
    bool flag = port.GetStyle() >= TPortStyle.ePortRightLeft;
    int width = port.GetWidth();
    int num = port.GetHeight() / 2;
    if (flag)
    {
      BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - num);
      BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + num);
      BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y);
      BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + width);
    }
    else
    {
      BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X);
      BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + width);
      BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - num);
      BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + num);
    }
  }

  private void ProcessPin(ISchDataPin pin)
  {
    TLocation location = ((ISchDataGraphicalObject) pin).GetLocation();
    // The pin is measured in a local rect and merged afterwards, so the inflation applies to this
    // pin alone and not to the accumulated box.
    TRect rect;
    rect.Left = rect.Right = location.X;
    rect.Top = rect.Bottom = location.Y;
    int pinLength = pin.GetPinLength();
    switch (pin.GetOrientation())
    {
      case TRotationBy90.eRotate0:
        int b1 = pinLength + location.X;
        BoundingRectangleCalculator.SetMax(ref rect.Right, b1);
        break;
      case TRotationBy90.eRotate90:
        int b2 = pinLength + location.Y;
        BoundingRectangleCalculator.SetMax(ref rect.Top, b2);
        break;
      case TRotationBy90.eRotate180:
        int a1 = location.X - pinLength;
        BoundingRectangleCalculator.SetMin(ref rect.Left, a1);
        break;
      case TRotationBy90.eRotate270:
        int a2 = location.Y - pinLength;
        BoundingRectangleCalculator.SetMin(ref rect.Bottom, a2);
        break;
    }
    if (this.inflatePins)
      BoundingRectangleCalculator.ExpandRectangle(ref rect, 200000);
    BoundingRectangleCalculator.ProcessRect(ref this.rect, rect);
  }

  private void ProcessComponent(ISchDataComponent component)
  {
    this.ProcessContainer((ISchDataContainer) component);
    this.ProcessLabel(component.GetDesignator());
    this.ProcessLabel(component.GetComment());
  }

  private void ProcessContainer(ISchDataContainer container)
  {
    int num = container.Count();
    for (int index = 0; index < num; ++index)
      this.ProcessObject(container.GetAt(index) as ISchDataGraphicalObject);
  }

  private void ProcessLine(ISchDataLine line)
  {
    this.ProcessPoint(((ISchDataGraphicalObject) line).GetLocation());
    this.ProcessPoint(line.GetCorner());
  }

  private void ProcessRectangle(ISchDataRectangle rectangle)
  {
    this.ProcessPoint(((ISchDataGraphicalObject) rectangle).GetLocation());
    this.ProcessPoint(rectangle.GetCorner());
  }

  /// <summary>
  /// Gives the smallest absolute difference in the range 0..180, e.g. 350 and 10 give 20.
  /// </summary>
  private double AngleDifference(double angle1, double angle2)
  {
    double num = angle1 - angle2;
    if (num < 0.0)
      num = -num;
    while (num >= 360.0)
      num -= 360.0;
    if (num > 180.0)
      num = 360.0 - num;
    return num;
  }

  private bool AngleBetween(double begAngle, double endAngle, double angle)
  {
    // The second clause covers arcs whose start was shifted below zero to cross 0 degrees, e.g.
    // -30..30 contains 350.
    return begAngle <= angle && endAngle >= angle || begAngle < 0.0 && begAngle <= angle - 360.0;
  }

  /// <summary>
  /// Returns r1 when the axis direction lies inside the arc's sweep; otherwise it returns the
  /// projection of the nearer endpoint on that axis, which is 0 when that endpoint is within 1
  /// degree of perpendicular.
  /// </summary>
  private int GetArcBoundaryDistance(double begAngle, double endAngle, double angle, double r1, double r2)
  {
    if (this.AngleBetween(begAngle, endAngle, angle))
      return (int) r1;
    double num1 = Math.Min(this.AngleDifference(endAngle, angle), this.AngleDifference(angle, begAngle));
    if (this.AngleDifference(num1, 90.0) < 1.0)
      return 0;
    // Tangent scaled by r1/r2 converts the angle into the ellipse parameter, so num4 is r1*cos of
    // that parameter.
    double num2 = Math.Tan(num1 * Math.PI / 180.0) * r1 / r2;
    double num3 = 1.0 / Math.Sqrt(1.0 + num2 * num2);
    double num4 = r1 * num3;
    if (num1 > 90.0 != num4 < 0.0)
      num4 = -num4;
    return (int) num4;
  }

  private void ProcessArc(ISchDataArc arc)
  {
    TLocation location = ((ISchDataGraphicalObject) arc).GetLocation();
    double startAngle = arc.GetStartAngle();
    double endAngle = arc.GetEndAngle();
    int radius1 = arc.GetRadius();
    ISchDataEllipticalArc dataEllipticalArc = arc as ISchDataEllipticalArc;
    int num = dataEllipticalArc != null ? dataEllipticalArc.GetSecondaryRadius() : radius1;
    // Unwraps the sweep so that start <= end, e.g. 300..60 becomes -60..60.
    if (startAngle > endAngle)
      startAngle -= 360.0;
    // An edge is computed only when the full radius could push it outward; otherwise the current
    // edge already covers it.
    if (this.rect.Right < location.X + radius1)
    {
      int radius2 = this.GetArcBoundaryDistance(startAngle, endAngle, 0.0, (double) radius1, (double) num);
      BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + radius2);
    }
    if (this.rect.Top < location.Y + num)
    {
      int radius2 = this.GetArcBoundaryDistance(startAngle, endAngle, 90.0, (double) num, (double) radius1);
      BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + radius2);
    }
    if (this.rect.Left > location.X - radius1)
    {
      int radius2 = this.GetArcBoundaryDistance(startAngle, endAngle, 180.0, (double) radius1, (double) num);
      BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - radius2);
    }
    // Uses <= where the other edges use a strict test; either way the bottom edge is skipped when
    // it already reaches the full radius.
    if (this.rect.Bottom <= location.Y - num)
      return;
    int radius3 = this.GetArcBoundaryDistance(startAngle, endAngle, 270.0, (double) num, (double) radius1);
    BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - radius3);
  }

  private void ProcessEllipse(ISchDataEllipse ellipse)
  {
    TLocation location = ((ISchDataGraphicalObject) ellipse).GetLocation();
    int radius = ((ISchDataCircle) ellipse).GetRadius();
    int secondaryRadius = ellipse.GetSecondaryRadius();
    BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - radius);
    BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + radius);
    BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - secondaryRadius);
    BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + secondaryRadius);
  }

  private void ProcessPolygon(ISchDataPolygon polygon)
  {
    ISchDataVertices vertices = polygon.GetVertices();
    int num1 = vertices.Count();
    if (num1 == 0)
      return;
    TRect rect;
    BoundingRectangleCalculator.ClearRect(out rect);
    for (int point = 1; point <= num1; ++point)
      BoundingRectangleCalculator.ProcessPoint(ref rect, vertices.GetLocation(point));
    if (this.considerPolygonsLineWidth)
    {
      TSize lineWidth = polygon.GetLineWidth();
      int offset;
      // Buses use their own width table, indexed by the TSize value.
      if (polygon is ISchDataBus)
        offset = RtSchematicExt.BusLineWidthArray[(int) lineWidth];
      else
        offset = RtSchematicExt.LineWidthArray[(int) lineWidth];
      BoundingRectangleCalculator.ExpandRectangle(ref rect, offset);
    }
    BoundingRectangleCalculator.ProcessRect(ref this.rect, rect);
  }

  /// <summary>Сдвиг прямоугольника.</summary>
  private void MoveRect(ref TRect rect, int dx, int dy)
  {
    rect.Left += dx;
    rect.Right += dx;
    rect.Bottom += dy;
    rect.Top += dy;
  }

  /// <summary>Поворот прямоугольника.</summary>
  private void RotateRect(ref TRect rect, TRotationBy90 orientation)
  {
    int left = rect.Left;
    switch (orientation)
    {
      case TRotationBy90.eRotate90:
        // A 90 degree turn about the origin maps (x,y) to (-y,x); left is saved first because Left
        // is overwritten before Bottom reads it.
        rect.Left = -rect.Top;
        rect.Top = rect.Right;
        rect.Right = -rect.Bottom;
        rect.Bottom = left;
        break;
      case TRotationBy90.eRotate180:
        rect.Left = -rect.Right;
        rect.Right = -left;
        int top = rect.Top;
        rect.Top = -rect.Bottom;
        rect.Bottom = -top;
        break;
      case TRotationBy90.eRotate270:
        rect.Left = rect.Bottom;
        rect.Bottom = -rect.Right;
        rect.Right = rect.Top;
        rect.Top = -left;
        break;
    }
  }

  /// <summary>Выравнивание прямоугольника.</summary>
  private void JustifyRect(ref TRect rect, TTextJustification justification)
  {
    // Justification values 0..8 form a 3x3 grid: value/3 picks the vertical anchor (bottom,
    // middle, top) and value%3 the horizontal one (left, centre, right).
    int num1 = (int) justification;
    int num2 = num1 % 3;
    int num3 = rect.Right - rect.Left;
    int num4 = rect.Top - rect.Bottom;
    // Places the anchor at the origin before rotation and the move; width and height stay the
    // same.
    if (num1 < 3)
      rect.Bottom = 0;
    else if (num1 < 6)
      rect.Bottom = -num4 / 2;
    else
      rect.Bottom = -num4;
    if (num2 == 0)
      rect.Left = 0;
    else if (num2 == 1)
      rect.Left = -num3 / 2;
    else
      rect.Left = -num3;
    rect.Top = rect.Bottom + num4;
    rect.Right = rect.Left + num3;
  }

  private void GetLabelWidthAndHeight(ISchDataLabel label, out int width, out int height)
  {
    string text = label.GetText();
    height = 1000000;
    // Rough estimate of 400000 per character and a fixed height, e.g. 5 characters give 2000000 by
    // 1000000.
    width = 800000 * text.Length / 2;
  }

  private void ProcessLabel(ISchDataLabel label)
  {
    // Hidden complex text and null text add nothing; texts must be enabled.
    if (!this.processTexts || label == null || label.GetText() == null || label is ISchDataComplexText schDataComplexText && schDataComplexText.GetIsHidden())
      return;
    int width;
    int height;
    this.GetLabelWidthAndHeight(label, out width, out height);
    TRect rect = new TRect()
    {
      Left = 0,
      Right = width,
      Bottom = 0,
      Top = height
    };
    TLocation location = ((ISchDataGraphicalObject) label).GetLocation();
    this.JustifyRect(ref rect, label.GetJustification());
    this.RotateRect(ref rect, ((ISchDataLabel) label).GetOrientation());
    this.MoveRect(ref rect, location.X, location.Y);
    BoundingRectangleCalculator.ProcessRect(ref this.rect, rect);
  }

  private void ProcessPowerLabel(ISchDataPower power)
  {
    if (power == null || ((ISchDataLabel) power).GetText() == null)
      return;
    int xsize;
    int ysize;
    this.GetPowerObjectDimensions(power.GetStyle(), out xsize, out ysize);
    int width;
    int height;
    this.GetLabelWidthAndHeight((ISchDataLabel) power, out width, out height);
    int num1 = width / 2;
    int num2 = height / 2;
    TRect rect = new TRect();
    // Gap of 200000 between the symbol and the label; in horizontal orientations it is added both
    // before and after the text.
    int num3 = 200000;
    switch (((ISchDataLabel) power).GetOrientation())
    {
      case TRotationBy90.eRotate0:
        rect.Left = xsize + num3;
        rect.Right = rect.Left + width + num3;
        rect.Top = num2;
        rect.Bottom = -num2;
        break;
      case TRotationBy90.eRotate90:
        rect.Left = -num1;
        rect.Right = num1;
        rect.Top = xsize + height;
        rect.Bottom = xsize;
        break;
      case TRotationBy90.eRotate180:
        rect.Right = -xsize - num3;
        rect.Left = rect.Right - width - num3;
        rect.Top = num2;
        rect.Bottom = -num2;
        break;
      case TRotationBy90.eRotate270:
        rect.Left = -num1;
        rect.Right = num1;
        rect.Top = -xsize;
        rect.Bottom = -xsize - height;
        break;
    }
    TLocation location = ((ISchDataGraphicalObject) power).GetLocation();
    this.MoveRect(ref rect, location.X, location.Y);
    BoundingRectangleCalculator.ProcessRect(ref this.rect, rect);
  }

  /// <summary>
  /// Location is the top-left corner; the box extends right by XSize and down by YSize.
  /// </summary>
  private void ProcessRectangularContainer(ISchDataRectangularEntryContainer schData)
  {
    TLocation location = ((ISchDataGraphicalObject) schData).GetLocation();
    this.ProcessPoint(location);
    BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - ((ISchDataRectangularGroup) schData).GetYSize());
    BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + ((ISchDataRectangularGroup) schData).GetXSize());
  }
}
