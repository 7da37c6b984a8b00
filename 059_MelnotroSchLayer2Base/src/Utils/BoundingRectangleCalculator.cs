/*
 * Accumulates an axis-aligned bounding rectangle over schematic objects, where Left and Right
 * bound X and Bottom and Top bound Y with Top above Bottom. ProcessObject picks a shape routine by
 * runtime interface, and each routine widens the shared rect field through SetMin and SetMax;
 * components and containers feed their children back into ProcessObject. Labels count only while
 * processTexts is set, and their extent is estimated from the text length rather than measured.
 * Calculate runs a fresh instance for one object and pads the object's location point when nothing
 * was added. TryExpandBBox is a separate static pass that grows a Box2 with the vertices and
 * locations of a document's top-level items.
 */
using System;
using rt_basic;
using RT_SchDataModel;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Rt_Schematic;

namespace Melnotro.Sch.Layer2Base.Utils;

/// <summary>
/// Holds one running rectangle per instance; call Reset before reusing an instance for a new set of
/// objects, since every Process call only ever widens the current bounds.
/// </summary>
public class BoundingRectangleCalculator
{
  /// <summary>
  /// When true, each polygon's vertex box is padded on every side by its line width, taken from a
  /// lookup table.
  /// </summary>
  private readonly bool considerPolygonsLineWidth;
  /// <summary>
  /// When true, each pin's box is padded by 200000 on every side before being merged.
  /// </summary>
  private readonly bool inflatePins;
  /// <summary>
  /// Not readonly because the two-argument ProcessObject overrides it for the length of one call.
  /// </summary>
  private bool processTexts;
  /// <summary>
  /// Running bounds; the empty state is Left and Bottom at int.MaxValue with Top and Right at
  /// int.MinValue.
  /// </summary>
  private TRect rect;

  public BoundingRectangleCalculator(
    bool processTexts = false,
    bool considerPolygonsLineWidth = true,
    bool inflatePins = true)
  {
    this.processTexts = processTexts;
    this.considerPolygonsLineWidth = considerPolygonsLineWidth;
    this.inflatePins = inflatePins;
    // Without this the default all-zero TRect would silently include the origin in every result.
    this.Reset();
  }

  /// <summary>
  /// Only grows the given box and never shrinks it; a wire vertex at (15,-5) turns a box of
  /// (0,0)-(10,10) into (0,-5)-(15,10).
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

    // Only the document's direct children are visited; component contents are not descended into
    // here.
    ISchDataContainer container = (ISchDataContainer) document;
    for (int index = 0; index < container.Count(); ++index)
    {
      // Blankets and wires are tested before the general graphical case, so they contribute all
      // their vertices instead of just their location point. Items that are not graphical objects
      // add nothing.
      switch (container.GetAt(index))
      {
        case ISchDataBlanket blanket:
          ISchDataVertices blanketVertices = ((ISchDataPolygon) blanket).GetVertices();
          if (blanketVertices == null)
            break;
          // Vertex indices run from 1 to Count inclusive.
          for (int vertexIndex = 1; vertexIndex <= blanketVertices.Count(); ++vertexIndex)
            Extend(blanketVertices.GetLocation(vertexIndex));
          break;
        case ISchDataWire wire:
          ISchDataVertices wireVertices = ((ISchDataPolygon) wire).GetVertices();
          if (wireVertices == null)
            break;
          for (int vertexIndex = 1; vertexIndex <= wireVertices.Count(); ++vertexIndex)
            Extend(wireVertices.GetLocation(vertexIndex));
          break;
        case ISchDataGraphicalObject graphicalObject:
          Extend(graphicalObject.GetLocation());
          break;
      }
    }
    return new Box2(minX, minY, maxX, maxY);
  }

  /// <summary>
  /// A null object yields the default all-zero TRect, not the empty sentinel.
  /// </summary>
  public static TRect Calculate(
    ISchDataGraphicalObject dataObject,
    bool processTexts = false)
  {
    if (dataObject == null)
      return new TRect();
    BoundingRectangleCalculator rectangleCalculator = new BoundingRectangleCalculator(processTexts);
    rectangleCalculator.ProcessObject(dataObject);
    // An empty result means that no case matched or that the object added nothing, for example a
    // label while processTexts is false. The fallback is then a square 1,000,000 wide centred on
    // the object's location.
    if (rectangleCalculator.IsEmpty())
      rectangleCalculator.AddInPointRect(dataObject);
    return rectangleCalculator.GetRect();
  }

  /// <summary>
  /// Every side moves outward by offset, so a negative offset shrinks the rectangle.
  /// </summary>
  public static void ExpandRectangle(ref TRect rect, int offset)
  {
    rect.Left -= offset;
    rect.Bottom -= offset;
    rect.Right += offset;
    rect.Top += offset;
  }

  public static void ProcessPoint(ref TRect rect, TLocation point)
  {
    BoundingRectangleCalculator.SetMin(ref rect.Left, point.X);
    BoundingRectangleCalculator.SetMax(ref rect.Right, point.X);
    BoundingRectangleCalculator.SetMin(ref rect.Bottom, point.Y);
    BoundingRectangleCalculator.SetMax(ref rect.Top, point.Y);
  }

  /// <summary>
  /// Keeps the smaller value in a; an equal value leaves a unchanged.
  /// </summary>
  private static void SetMin(ref int a, int b)
  {
    if (b >= a)
      return;
    a = b;
  }

  /// <summary>
  /// Keeps the larger value in a.
  /// </summary>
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
    // Every real coordinate lies within these extremes, so the first point processed overwrites
    // all four sides.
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
    // Saves and restores the flag so that the override also applies to labels nested inside a
    // component, and only for this call.
    bool previousProcessTexts = this.processTexts;
    this.processTexts = processTexts;
    this.ProcessObject(dataObject);
    this.processTexts = previousProcessTexts;
  }

  /// <summary>
  /// Добавить в информацию о границах новый объект.
  /// </summary>
  public void ProcessObject(
    ISchDataGraphicalObject dataObject)
  {
    // Order matters because an object can match several cases and the first one wins. Power
    // objects are also labels, so the power case must precede the label case. Rectangular
    // containers are tested before rectangles. A null or unlisted object adds nothing.
    switch (dataObject)
    {
      case ISchDataRectangularEntryContainer rectangularContainer:
        this.ProcessRectangularContainer(rectangularContainer);
        break;
      case ISchDataRectangle rectangle:
        this.ProcessRectangle(rectangle);
        break;
      case ISchDataLine line:
        this.ProcessLine(line);
        break;
      case ISchDataEllipse ellipse:
        this.ProcessEllipse(ellipse);
        break;
      case ISchDataArc arc:
        this.ProcessArc(arc);
        break;
      case ISchDataPin pin:
        this.ProcessPin(pin);
        break;
      case ISchDataPolygon polygon:
        this.ProcessPolygon(polygon);
        break;
      case ISchDataPort port:
        this.ProcessPort(port);
        break;
      case ISchDataPower power:
        this.ProcessPower(power);
        break;
      case ISchDataLabel label:
        this.ProcessLabel(label);
        break;
      case ISchDataComponent component:
        this.ProcessComponent(component);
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
    // The whole current rectangle is padded, not just the point. A point at (100,200) on an empty
    // instance gives (-499900,-499800)-(500100,500200).
    this.Expand(500000);
  }

  public TRect GetRect() => this.rect;

  /// <summary>Сброс информации о границах</summary>
  public void Reset() => BoundingRectangleCalculator.ClearRect(out this.rect);

  /// <summary>Проверить, есть ли информация о границах</summary>
  public bool IsEmpty()
  {
    // A single processed point changes all four sides at once, so checking all four matches the
    // state that Reset leaves.
    return this.rect.Left == int.MaxValue && this.rect.Bottom == int.MaxValue && this.rect.Top == int.MinValue && this.rect.Right == int.MinValue;
  }

  /// <summary>Сдвиг прямоугольника.</summary>
  public void MoveBy(int dx, int dy)
  {
    // Shifting the sentinels would take them off their exact values, so IsEmpty would no longer
    // report an empty rectangle.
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

  /// <summary>
  /// The base size is 100000, scaled by style. xsize is the length along the symbol direction and
  /// ysize is the half-extent across it; ePowerGND gives 1,000,000 by 400,000. Styles that are not
  /// listed get 10 by 10.
  /// </summary>
  private void GetPowerObjectDimensions(TPowerObjectStyle style, out int xsize, out int ysize)
  {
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
    // The symbol extends xsize from the location in the rotated direction and ysize to either side
    // of it. A GND symbol at (0,0) with eRotate0 covers X from 0 to 1,000,000 and Y from -400,000
    // to 400,000. Any other orientation value adds no symbol box.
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
    // The net name is added only when text processing is on and the object shows its net name.
    if (!this.processTexts || !power.GetShowNetName())
      return;
    this.ProcessPowerLabel(power);
  }

  private void ProcessPort(ISchDataPort port)
  {
    TLocation location = ((ISchDataGraphicalObject) port).GetLocation();
    // This relies on enum ordering, treating every style value from ePortRightLeft upward as
    // vertical.
    bool isVertical = port.GetStyle() >= TPortStyle.ePortRightLeft;
    int width = port.GetWidth();
    // Integer division means a height of 5 gives a half-height of 2. Width runs from the location
    // along the port axis, while height is centred across it. A horizontal port at (0,0) with
    // width 1000 and height 400 covers (0,-200)-(1000,200).
    int halfHeight = port.GetHeight() / 2;
    if (isVertical)
    {
      BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - halfHeight);
      BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + halfHeight);
      BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y);
      BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + width);
    }
    else
    {
      BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X);
      BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + width);
      BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - halfHeight);
      BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + halfHeight);
    }
  }

  private void ProcessPin(ISchDataPin pin)
  {
    TLocation location = ((ISchDataGraphicalObject) pin).GetLocation();
    TRect rect;
    // The box starts as the degenerate point at the pin location, and one side is then stretched
    // by the pin length in the pin's direction. A pin at (10,20) with length 300 and eRotate180
    // gets Left = -290.
    rect.Left = rect.Right = location.X;
    rect.Top = rect.Bottom = location.Y;
    int pinLength = pin.GetPinLength();
    switch (pin.GetOrientation())
    {
      case TRotationBy90.eRotate0:
        int right = pinLength + location.X;
        BoundingRectangleCalculator.SetMax(ref rect.Right, right);
        break;
      case TRotationBy90.eRotate90:
        int top = pinLength + location.Y;
        BoundingRectangleCalculator.SetMax(ref rect.Top, top);
        break;
      case TRotationBy90.eRotate180:
        int left = location.X - pinLength;
        BoundingRectangleCalculator.SetMin(ref rect.Left, left);
        break;
      case TRotationBy90.eRotate270:
        int bottom = location.Y - pinLength;
        BoundingRectangleCalculator.SetMin(ref rect.Bottom, bottom);
        break;
    }
    // The padding is applied to this pin's own box before the merge, so earlier content is not
    // inflated.
    if (this.inflatePins)
      BoundingRectangleCalculator.ExpandRectangle(ref rect, 200000);
    BoundingRectangleCalculator.ProcessRect(ref this.rect, rect);
  }

  private void ProcessComponent(ISchDataComponent component)
  {
    // Children are processed first, then the designator and the comment; ProcessLabel ignores them
    // when they are null or text processing is off.
    this.ProcessContainer((ISchDataContainer) component);
    this.ProcessLabel(component.GetDesignator());
    this.ProcessLabel(component.GetComment());
  }

  private void ProcessContainer(ISchDataContainer container)
  {
    int count = container.Count();
    // Count is read once. The `as` cast turns non-graphical children into null, which
    // ProcessObject ignores.
    for (int index = 0; index < count; ++index)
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
  /// Returns the absolute angular distance in degrees, folded into the range 0 to 180; for example
  /// 350 and 10 give 340, which folds to 20.
  /// </summary>
  private double AngleDifference(double angle1, double angle2)
  {
    double difference = angle1 - angle2;
    if (difference < 0.0)
      difference = -difference;
    while (difference >= 360.0)
      difference -= 360.0;
    if (difference > 180.0)
      difference = 360.0 - difference;
    return difference;
  }

  /// <summary>
  /// Expects begAngle to be at most endAngle, possibly negative after ProcessArc unwraps a range
  /// that crosses 0. With begAngle -100 and endAngle 40, an angle of 270 fails the first test but
  /// passes the second because -100 &lt;= -90.
  /// </summary>
  private bool AngleBetween(double begAngle, double endAngle, double angle)
  {
    return begAngle <= angle && endAngle >= angle || begAngle < 0.0 && begAngle <= angle - 360.0;
  }

  /// <summary>
  /// Returns the signed reach of the arc along the axis direction angle, measured from the centre,
  /// where r1 is the radius along that axis. If the axis direction is on the arc, the full r1 is
  /// returned.
  /// </summary>
  private int GetArcBoundaryDistance(double begAngle, double endAngle, double angle, double r1, double r2)
  {
    if (this.AngleBetween(begAngle, endAngle, angle))
      return (int) r1;
    double endpointDifference = Math.Min(this.AngleDifference(endAngle, angle), this.AngleDifference(angle, begAngle));
    // Near 90 degrees the tangent blows up, and the projection onto the axis is taken as 0.
    if (this.AngleDifference(endpointDifference, 90.0) < 1.0)
      return 0;
    // Tangent scaled by r1/r2 converts the angle into the ellipse parameter, so distance is r1*cos of
    // that parameter.
    double scaledTangent = Math.Tan(endpointDifference * Math.PI / 180.0) * r1 / r2;
    double cosParameter = 1.0 / Math.Sqrt(1.0 + scaledTangent * scaledTangent);
    double distance = r1 * cosParameter;
    // cosParameter is never negative, so the sign is set here: an endpoint more than 90 degrees
    // from the axis lies behind the centre. With equal radii this gives r1*cos(d); for r1 = 100
    // and d = 60 the result is 50.
    if (endpointDifference > 90.0 != distance < 0.0)
      distance = -distance;
    return (int) distance;
  }

  private void ProcessArc(ISchDataArc arc)
  {
    TLocation location = ((ISchDataGraphicalObject) arc).GetLocation();
    double startAngle = arc.GetStartAngle();
    double endAngle = arc.GetEndAngle();
    int radius = arc.GetRadius();
    ISchDataEllipticalArc dataEllipticalArc = arc as ISchDataEllipticalArc;
    int secondaryRadius = dataEllipticalArc != null ? dataEllipticalArc.GetSecondaryRadius() : radius;
    // Unwraps the range so that start is at most end; a range from 300 to 60 becomes -60 to 60.
    if (startAngle > endAngle)
      startAngle -= 360.0;
    // Each side is computed only when the full radius could still push it outward. An arc centred
    // at (0,0) with radius 100 from 0 to 90 on an empty rectangle gives Right and Top of 100,
    // while Left and Bottom both come out as 0, yielding (0,0)-(100,100).
    if (this.rect.Right < location.X + radius)
    {
      int edgeDistance = this.GetArcBoundaryDistance(startAngle, endAngle, 0.0, (double) radius, (double) secondaryRadius);
      BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + edgeDistance);
    }
    if (this.rect.Top < location.Y + secondaryRadius)
    {
      int edgeDistance = this.GetArcBoundaryDistance(startAngle, endAngle, 90.0, (double) secondaryRadius, (double) radius);
      BoundingRectangleCalculator.SetMax(ref this.rect.Top, location.Y + edgeDistance);
    }
    if (this.rect.Left > location.X - radius)
    {
      int edgeDistance = this.GetArcBoundaryDistance(startAngle, endAngle, 180.0, (double) radius, (double) secondaryRadius);
      BoundingRectangleCalculator.SetMin(ref this.rect.Left, location.X - edgeDistance);
    }
    // The bottom uses the same guard as the other sides, written as an early return.
    if (this.rect.Bottom <= location.Y - secondaryRadius)
      return;
    int bottomDistance = this.GetArcBoundaryDistance(startAngle, endAngle, 270.0, (double) secondaryRadius, (double) radius);
    BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - bottomDistance);
  }

  private void ProcessEllipse(ISchDataEllipse ellipse)
  {
    TLocation location = ((ISchDataGraphicalObject) ellipse).GetLocation();
    // radius spans X and the secondary radius spans Y, giving the full ellipse box around the
    // centre.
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
    int vertexCount = vertices.Count();
    if (vertexCount == 0)
      return;
    TRect rect;
    BoundingRectangleCalculator.ClearRect(out rect);
    // The vertices go into a local box so that the line-width padding applies to this polygon
    // only.
    for (int point = 1; point <= vertexCount; ++point)
      BoundingRectangleCalculator.ProcessPoint(ref rect, vertices.GetLocation(point));
    if (this.considerPolygonsLineWidth)
    {
      TSize lineWidth = polygon.GetLineWidth();
      int offset;
      // The line-width enum value indexes the table, and buses use their own table of widths.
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
    // Rotates the rectangle counterclockwise about the origin. Left is saved because it is
    // overwritten before it is needed, so (0,0)-(10,2) at eRotate90 becomes (-2,0)-(0,10).
    // eRotate0 and unlisted values leave it unchanged.
    int left = rect.Left;
    switch (orientation)
    {
      case TRotationBy90.eRotate90:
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
    // The justification value is read as a 3 by 3 grid. value/3 sets the vertical anchor (bottom,
    // centre, top) and value%3 sets the horizontal one (left, centre, right).
    int justificationValue = (int) justification;
    int horizontalAnchor = justificationValue % 3;
    int width = rect.Right - rect.Left;
    int height = rect.Top - rect.Bottom;
    if (justificationValue < 3)
      rect.Bottom = 0;
    else if (justificationValue < 6)
      rect.Bottom = -height / 2;
    else
      rect.Bottom = -height;
    // Only the size is kept, and the box is repositioned relative to the origin. A value of 4 with
    // width 800 and height 100 gives (-400,-50)-(400,50).
    if (horizontalAnchor == 0)
      rect.Left = 0;
    else if (horizontalAnchor == 1)
      rect.Left = -width / 2;
    else
      rect.Left = -width;
    rect.Top = rect.Bottom + height;
    rect.Right = rect.Left + width;
  }

  private void GetLabelWidthAndHeight(ISchDataLabel label, out int width, out int height)
  {
    string text = label.GetText();
    height = 1000000;
    // This is an estimate, 400,000 per character at a fixed height, so "VCC" gives a width of
    // 1,200,000. The text must be non-null; both callers check for that first.
    width = 800000 * text.Length / 2;
  }

  private void ProcessLabel(ISchDataLabel label)
  {
    // Hidden complex text adds nothing, and neither does a label with null text.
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
    // The order matters: justify around the anchor, rotate about the origin, then translate.
    // Translating first would rotate the text around the sheet origin.
    this.JustifyRect(ref rect, label.GetJustification());
    this.RotateRect(ref rect, label.GetOrientation());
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
    int halfWidth = width / 2;
    int halfHeight = height / 2;
    TRect rect = new TRect();
    int gap = 200000;
    // Horizontal orientations place the name beyond the symbol end, with a gap of 200000 before it
    // and again after it. Vertical orientations centre the name and stack it directly past xsize.
    // A GND label "GND" at eRotate0 spans X from 1,200,000 to 2,600,000 before the move. An
    // unlisted orientation leaves the all-zero box, so only the location point is added.
    switch (((ISchDataLabel) power).GetOrientation())
    {
      case TRotationBy90.eRotate0:
        rect.Left = xsize + gap;
        rect.Right = rect.Left + width + gap;
        rect.Top = halfHeight;
        rect.Bottom = -halfHeight;
        break;
      case TRotationBy90.eRotate90:
        rect.Left = -halfWidth;
        rect.Right = halfWidth;
        rect.Top = xsize + height;
        rect.Bottom = xsize;
        break;
      case TRotationBy90.eRotate180:
        rect.Right = -xsize - gap;
        rect.Left = rect.Right - width - gap;
        rect.Top = halfHeight;
        rect.Bottom = -halfHeight;
        break;
      case TRotationBy90.eRotate270:
        rect.Left = -halfWidth;
        rect.Right = halfWidth;
        rect.Top = -xsize;
        rect.Bottom = -xsize - height;
        break;
    }
    TLocation location = ((ISchDataGraphicalObject) power).GetLocation();
    this.MoveRect(ref rect, location.X, location.Y);
    BoundingRectangleCalculator.ProcessRect(ref this.rect, rect);
  }

  private void ProcessRectangularContainer(ISchDataRectangularEntryContainer container)
  {
    // The location is taken as the top-left corner, with the box extending right by XSize and down
    // by YSize. The container's children are not visited.
    TLocation location = ((ISchDataGraphicalObject) container).GetLocation();
    this.ProcessPoint(location);
    BoundingRectangleCalculator.SetMin(ref this.rect.Bottom, location.Y - ((ISchDataRectangularGroup) container).GetYSize());
    BoundingRectangleCalculator.SetMax(ref this.rect.Right, location.X + ((ISchDataRectangularGroup) container).GetXSize());
  }
}
