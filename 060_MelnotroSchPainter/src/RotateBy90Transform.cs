namespace Melnotro.Sch.Painter
{
  #region using ...

  using Melnotro.GeometryMaker;

  using System.Windows;

  using Rt_Schematic;

  using Melnotro.Sch.Painter.Extensions;

  #endregion using ...

  //-----------------------------------------------------------------------
  // Melnotro.Sch.Painter.RotateBy90Transform
  //-----------------------------------------------------------------------
  /// <summary>
  /// Represent schematic rotate transform.
  /// </summary>
  /// <remarks>
  /// Represent schematic rotate transform.
  /// </remarks>
  /// <date>12/3/2015 4:18:50 PM</date>
  public class RotateBy90Transform : IDrawTransform
  {
    private readonly double originX;
    private readonly double originY;

    private readonly TRotationBy90 rotation;

    #region Constructors and Destructor

    //------------------------------------------------------------------
    // RotateBy90Transform constructor
    //------------------------------------------------------------------
    // Summary:
    //  Initializes a new instance of RotateBy90Transform class with
    //  the specified attributes.
    // Parameters:
    //  origin - origin.
    //  rotation - rotation.
    // Returns: none
    //------------------------------------------------------------------
    public RotateBy90Transform(Point origin, TRotationBy90 rotation)
    {
      this.originX = origin.X;
      this.originY = origin.Y;

      this.rotation = rotation;
    }
    #endregion


    #region IDrawTransform Members

    //------------------------------------------------------------------
    // ReverseZoom method
    //------------------------------------------------------------------
    // Summary:
    //  Reverse-applies zoom of this transform to specified value.
    // Parameters:
    //  value - value to be reverse-transformed.
    // Returns:
    //  original value.
    //------------------------------------------------------------------
    public double ReverseZoom(double value)
    {
      return value;
    }

    //------------------------------------------------------------------
    // ApplyZoom method
    //------------------------------------------------------------------
    // Summary:
    //  Applies zoom of this transform to specified value.
    // Parameters:
    //  value - value to be transformed.
    // Returns:
    //  transformed value.
    //------------------------------------------------------------------
    public double ApplyZoom(double value)
    {
      return value;
    }

    //------------------------------------------------------------------
    // ApplyCoord method
    //------------------------------------------------------------------
    // Summary:
    //  Applies transform to specified coordinates.
    // Parameters:
    //  x, y - coordinates to be transformed.
    // Returns:
    //  transformed coordinates.
    //------------------------------------------------------------------
    public Point ApplyCoord(double x, double y)
    {
      double xt = x, yt = y;
      ApplyCoordXY(ref xt, ref yt);
      return new Point(xt, yt);
    }

    //------------------------------------------------------------------
    // ApplyCoordXY method
    //------------------------------------------------------------------
    // Summary:
    //  Applies transform to specified coordinates.
    // Parameters:
    //  x, y - coordinates to be transformed.
    // Returns: none
    //------------------------------------------------------------------
    public void ApplyCoordXY(ref double x, ref double y)
    {
      double __x = x - originX;
      double __y = y - originY;

      double rotX, rotY;

      // For y-down screen coordinates eRotate90 maps (1, 0) to (0, 1), which appears clockwise;
      // unknown values leave the point unchanged.
      switch ( rotation )
      {
        case TRotationBy90.eRotate90:
          rotX = -__y;
          rotY = __x;
          break;
        case TRotationBy90.eRotate180:
          rotX = -__x;
          rotY = -__y;
          break;
        case TRotationBy90.eRotate270:
          rotX = __y;
          rotY = -__x;
          break;
        default:
          rotX = __x;
          rotY = __y;
          break;
      }

      x = originX + rotX;
      y = originY + rotY;
    }

    public Point ApplyCoord(Point point)
    {
      double x = point.X;
      double y = point.Y;

      ApplyCoordXY(ref x, ref y);
      return new Point(x, y);
    }
    #endregion

    public void ApplyRotation(ref double angle)
    {
      // Angles shift by the same rotation in degrees so arcs and rotated text stay consistent with
      // the rotated coordinates.
      angle += rotation.ToDegrees();
    }

    public void ApplyArcRotation(ref double startAngle, ref double endAngle)
    {
      startAngle += rotation.ToDegrees();
      endAngle += rotation.ToDegrees();
    }
  }
}
