/*
 * Paints one schematic pin: the pin line, up to four IEEE symbols around it, the pin name and the
 * pad designator. DoDraw picks a line width and calls DrawPin. DrawPin returns early for hidden
 * pins unless the owner component shows hidden pins, and returns after the bare line when
 * Settings.Optimized is set. Each symbol gets a sheet position from GetSymbolLocation, a
 * quarter-turn from GetSymbolOrientation and a mirror flag from GetSymbolMirrored.
 * DrawSymbolGraphics then pushes rotate and scale transforms so the shape methods can draw in an
 * unrotated frame. The inner symbols are drawn into a separate geometry group whose measured
 * bounds decide where the name goes, so symbols must be drawn before the text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Interfaces;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Rectangle = System.Drawing.Rectangle;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
	/// <summary>
	/// Draw handler for ISchPin objects, built on the line, polygon, arc, text and pen/brush
	/// helpers inherited from ParametrizedGroupDrawGraphObject; all coordinates are integers in the
	/// same units as the pin's location and length.
	/// </summary>
	public class PinDrawGraphObject : ParametrizedGroupDrawGraphObject
	{
		/// <summary>
		/// These magnitudes mirror the literal offsets written into GetSymbolLocation, where the
		/// sign and the orientation-dependent flips are applied per symbol.
		/// </summary>
		private const int SymbolDotXOffset = 300000;

		private const int SymbolALOXOffset = 600000;

		private const int SymbolClockXOffset = 400000;

		private const int SymbolPPOXOffset = 200000;

		private const int SymbolInnerXOffset = 400000;

		private const int SymbolPulseXOffset = 200000;

		private const int SymbolSchmittXOffset = 1800000;

		private const int SymbolSchmittYOffset = 400000;

		private const int SymbolSLeftXOffset = 800000;

		private const int SymbolRLSFlowXOffset = 600000;

		private const int SymbolSgnlInXOffset = 900000;

		private const int SymbolSgnlInYOffset = 400000;

		private const int SymbolNLConnXOffset = 900000;

		private const int SymbolLRSFlowXOffset = 1200000;

		private const int SymbolBiSgnlXOffset = 600000;

		private const int SymbolPullXOffset = 600000;

		private const int SymbolPullYOffset = 100000;

		/// <summary>
		/// Builds an offset in the pin's own frame, with X along the pin, then adds it to the pin
		/// location and rotates the result around that location by the pin orientation. Symbols not
		/// listed keep a zero offset and sit exactly on the pin location. For example, a Clock
		/// symbol on a pin at (1000000, 0) with e0Deg lands at (600000, 0); for other orientations
		/// the same offset is turned about the pin location.
		/// </summary>
		private Point GetSymbolLocation(Rt_Schematic.TIeeeSymbol symbol, Point pinLocation, Rt_Schematic.TRotationBy90 pinOrientation)
		{
			Point point = new Point(0, 0);
			// Several symbols share the same offset, such as the open-collector family at -400000.
			// Only Schmitt, the signal-in pair and the pull pair use a sideways Y offset.
			switch (symbol)
			{
			case TIeeeSymbol.iso_PositiveLogic:
			{
				point.X = 300000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_ActiveLowInput:
			{
				point.X = 0;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_ActiveLowOutput:
			{
				point.X = 600000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_Clock:
			{
				point.X = -400000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_PostponedOutput:
			{
				point.X = -200000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_OpenCollector:
			case TIeeeSymbol.iso_Hiz:
			case TIeeeSymbol.iso_HighCurrent:
			case TIeeeSymbol.iso_OpenCollectorPullUp:
			case TIeeeSymbol.iso_OpenEmitter:
			case TIeeeSymbol.iso_OpenEmitterPullUp:
			case TIeeeSymbol.iso_OpenCircuitOutput:
			{
				point.X = -400000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_Pulse:
			{
				point.X = -200000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_Schmitt:
			{
				point.X = -1800000;
				point.Y = -400000;
				// For 180 and 270 the sideways offset is negated before rotation, so after the
				// turn the symbol ends up on the mirrored side compared with the e0/e90 case. The
				// same flip is repeated for signal-in and the pull symbols below.
				if (pinOrientation == Rt_Schematic.TRotationBy90.e180Deg || pinOrientation == Rt_Schematic.TRotationBy90.e270Deg)
				{
					point.Y = -point.Y;
				}
				break;
			}
			case TIeeeSymbol.iso_ShiftLeft:
			{
				point.X = -800000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_RightLeftSignalFlow:
			{
				point.X = 600000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_DigitalSignalIn:
			case TIeeeSymbol.iso_AnalogSignalIn:
			{
				point.X = 900000;
				point.Y = 400000;
				if (pinOrientation == Rt_Schematic.TRotationBy90.e180Deg || pinOrientation == Rt_Schematic.TRotationBy90.e270Deg)
				{
					point.Y = -point.Y;
				}
				break;
			}
			case TIeeeSymbol.iso_NotLogicConnection:
			{
				point.X = 900000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_LeftRightSignalFlow:
			{
				point.X = 1200000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_BidirectionalSignalFlow:
			{
				point.X = 600000;
				point.Y = 0;
				break;
			}
			case TIeeeSymbol.iso_InternalPullUp:
			case TIeeeSymbol.iso_InternalPullDown:
			{
				point.X = -600000;
				point.Y = -100000;
				if (pinOrientation == Rt_Schematic.TRotationBy90.e180Deg || pinOrientation == Rt_Schematic.TRotationBy90.e270Deg)
				{
					point.Y = -point.Y;
				}
				break;
			}
			}
			// The rotation is applied after the offset is added, so the pin location itself is the
			// fixed point; the offset table only has to describe the e0Deg case.
			return new Point(pinLocation.X + point.X, pinLocation.Y + point.Y).PointRotatedAroundPoint(pinOrientation, pinLocation);
		}

		/// <summary>
		/// Two filled triangles: the first has its tip at loc and opens toward +X, and the second
		/// starts 700000 along, leaving a 100000 gap, and points further out to +X. Together they
		/// read as arrows in both directions.
		/// </summary>
		private void DrawSymbolPinBidirectionalSignalFlow(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X + 600000, loc.Y + 200000),
				new Point(loc.X, loc.Y),
				new Point(loc.X + 600000, loc.Y - 200000)
			};
			// The fill is done before the outline so the surface-colored fill cannot paint over
			// the pen stroke; the other filled symbols keep the same order.
			FillPolygon(context, brush, pts);
			DrawPolygon(context, pen, pts);
			Point[] pts2 = new Point[3]
			{
				new Point(loc.X + 700000, loc.Y + 200000),
				new Point(loc.X + 700000, loc.Y - 200000),
				new Point(loc.X + 1300000, loc.Y)
			};
			FillPolygon(context, brush, pts2);
			DrawPolygon(context, pen, pts2);
		}

		/// <summary>
		/// A single filled triangle with its tip at loc and its base 600000 back along -X, about
		/// 400000 tall.
		/// </summary>
		private void DrawSymbolPinLeftRightSignalFlow(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X, loc.Y),
				new Point(loc.X - 600000, loc.Y + 200000),
				new Point(loc.X - 600000, loc.Y - 200000)
			};
			FillPolygon(context, brush, pts);
			DrawPolygon(context, pen, pts);
		}

		/// <summary>
		/// A diamond with half-diagonal 200000 around loc. Repeating the first point as the last
		/// closes the outline, because DrawLines draws an open polyline.
		/// </summary>
		private void DrawSymbolPinOpenCircuitOutput(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[5]
			{
				new Point(loc.X + 200000, loc.Y),
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// Two triangles stacked above loc, spanning Y from 0 to 400000 and pointing in opposite X
		/// directions, split by a 100000 gap between X=600000 and X=700000.
		/// </summary>
		private void DrawSymbolPinInputOutput(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X + 600000, loc.Y),
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X + 600000, loc.Y + 400000)
			};
			FillPolygon(context, brush, pts);
			DrawPolygon(context, pen, pts);
			Point[] pts2 = new Point[3]
			{
				new Point(loc.X + 700000, loc.Y),
				new Point(loc.X + 1300000, loc.Y + 200000),
				new Point(loc.X + 700000, loc.Y + 400000)
			};
			FillPolygon(context, brush, pts2);
			DrawPolygon(context, pen, pts2);
		}

		/// <summary>
		/// A stem from loc to X+300000 followed by a triangle whose tip is at X+600000. The last
		/// point returns to the stem so the triangle is closed.
		/// </summary>
		private void DrawSymbolPinShiftLeft(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[6]
			{
				new Point(loc.X, loc.Y),
				new Point(loc.X + 300000, loc.Y),
				new Point(loc.X + 300000, loc.Y + 200000),
				new Point(loc.X + 600000, loc.Y),
				new Point(loc.X + 300000, loc.Y - 200000),
				new Point(loc.X + 300000, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// The same construction as DrawSymbolPinOrGate, with the straight and closing parts moved
		/// 500000 further out. A second back arc is added 500000 behind the first.
		/// </summary>
		private void DrawSymbolPinXorGate(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			// The two back arcs share size and angles and differ only by 500000 in X, which gives
			// the doubled input curve.
			DrawArc(context, pen, loc.X - 1500000, loc.Y, 2800000, 2800000, 315f, 45f);
			DrawArc(context, pen, loc.X - 2000000, loc.Y, 2800000, 2800000, 315f, 45f);
			Point[] pts = new Point[2]
			{
				new Point(loc.X + 500000, loc.Y + 2000000),
				new Point(loc.X + 3500000, loc.Y + 2000000)
			};
			DrawLines(context, pen, pts);
			Point[] pts2 = new Point[2]
			{
				new Point(loc.X + 500000, loc.Y - 2000000),
				new Point(loc.X + 3500000, loc.Y - 2000000)
			};
			DrawLines(context, pen, pts2);
			Point[] pts3 = new Point[2]
			{
				new Point(loc.X, loc.Y + 1000000),
				new Point(loc.X + 600000, loc.Y + 1000000)
			};
			DrawLines(context, pen, pts3);
			Point[] pts4 = new Point[2]
			{
				new Point(loc.X, loc.Y - 1000000),
				new Point(loc.X + 600000, loc.Y - 1000000)
			};
			DrawLines(context, pen, pts4);
			DrawArc(context, pen, loc.X + 3500000, loc.Y - 2000000, 4000000, 4000000, 30f, 90f);
			DrawArc(context, pen, loc.X + 3500000, loc.Y + 2000000, 4000000, 4000000, 270f, 330f);
		}

		/// <summary>
		/// Gate body 4000000 tall centred on loc: a back arc, top and bottom lines at ±2000000, two
		/// input stubs at ±1000000, and two closing arcs meeting at the front.
		/// </summary>
		private void DrawSymbolPinOrGate(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			DrawArc(context, pen, loc.X - 2000000, loc.Y, 2800000, 2800000, 315f, 45f);
			Point[] pts = new Point[2]
			{
				new Point(loc.X, loc.Y + 2000000),
				new Point(loc.X + 3000000, loc.Y + 2000000)
			};
			DrawLines(context, pen, pts);
			Point[] pts2 = new Point[2]
			{
				new Point(loc.X, loc.Y - 2000000),
				new Point(loc.X + 3000000, loc.Y - 2000000)
			};
			DrawLines(context, pen, pts2);
			Point[] pts3 = new Point[2]
			{
				new Point(loc.X, loc.Y + 1000000),
				new Point(loc.X + 600000, loc.Y + 1000000)
			};
			DrawLines(context, pen, pts3);
			Point[] pts4 = new Point[2]
			{
				new Point(loc.X, loc.Y - 1000000),
				new Point(loc.X + 600000, loc.Y - 1000000)
			};
			DrawLines(context, pen, pts4);
			DrawArc(context, pen, loc.X + 3000000, loc.Y - 2000000, 4000000, 4000000, 30f, 90f);
			DrawArc(context, pen, loc.X + 3000000, loc.Y + 2000000, 4000000, 4000000, 270f, 330f);
		}

		/// <summary>
		/// A closed triangle with its base on loc, spanning ±2000000 in Y, and its apex 4000000
		/// along +X.
		/// </summary>
		private void DrawSymbolPinInvertor(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[4]
			{
				new Point(loc.X, loc.Y + 2000000),
				new Point(loc.X, loc.Y - 2000000),
				new Point(loc.X + 4000000, loc.Y),
				new Point(loc.X, loc.Y + 2000000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// Three sides of a 4000000 by 4000000 box open toward +X. The arc placed at loc.X+4000000
		/// closes the fourth side.
		/// </summary>
		private void DrawSymbolPinAndGate(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			DrawArc(context, pen, loc.X + 4000000, loc.Y, 2000000, 2000000, 270f, 90f);
			Point[] pts = new Point[4]
			{
				new Point(loc.X + 4000000, loc.Y + 2000000),
				new Point(loc.X, loc.Y + 2000000),
				new Point(loc.X, loc.Y - 2000000),
				new Point(loc.X + 4000000, loc.Y - 2000000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// The orientation passed in is the symbol orientation from GetSymbolOrientation, so the
		/// second branch runs only for the e180Deg case of a pin at e180Deg. Both branches draw two
		/// horizontal lines crossed by two slanted strokes. The second set is shifted and extends
		/// toward -X, because that orientation is also drawn mirrored.
		/// </summary>
		private void DrawSymbolPinDigitalSignalIn(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc, Rt_Schematic.TRotationBy90 orientation)
		{
			if (orientation == Rt_Schematic.TRotationBy90.e0Deg || orientation == Rt_Schematic.TRotationBy90.e90Deg)
			{
				Point[] pts = new Point[2]
				{
					new Point(loc.X - 200000, loc.Y),
					new Point(loc.X + 300000, loc.Y)
				};
				DrawLines(context, pen, pts);
				pts = new Point[2]
				{
					new Point(loc.X, loc.Y + 200000),
					new Point(loc.X + 500000, loc.Y + 200000)
				};
				DrawLines(context, pen, pts);
				pts = new Point[2]
				{
					new Point(loc.X - 100000, loc.Y - 100000),
					new Point(loc.X + 200000, loc.Y + 300000)
				};
				DrawLines(context, pen, pts);
				pts = new Point[2]
				{
					new Point(loc.X + 100000, loc.Y - 100000),
					new Point(loc.X + 400000, loc.Y + 300000)
				};
				DrawLines(context, pen, pts);
			}
			else
			{
				Point[] pts = new Point[2]
				{
					new Point(loc.X + 200000, loc.Y - 100000),
					new Point(loc.X - 300000, loc.Y - 100000)
				};
				DrawLines(context, pen, pts);
				pts = new Point[2]
				{
					new Point(loc.X, loc.Y + 100000),
					new Point(loc.X - 500000, loc.Y + 100000)
				};
				DrawLines(context, pen, pts);
				pts = new Point[2]
				{
					new Point(loc.X + 100000, loc.Y - 200000),
					new Point(loc.X - 200000, loc.Y + 200000)
				};
				DrawLines(context, pen, pts);
				pts = new Point[2]
				{
					new Point(loc.X - 100000, loc.Y - 200000),
					new Point(loc.X - 400000, loc.Y + 200000)
				};
				DrawLines(context, pen, pts);
			}
		}

		/// <summary>
		/// The same diamond as the open-emitter symbol plus a bar through its middle, that is, the
		/// open-emitter shape with one extra horizontal line.
		/// </summary>
		private void DrawSymbolPinOpenEmitterPullUp(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[5]
			{
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y),
				new Point(loc.X, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y + 200000),
				new Point(loc.X + 200000, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X + 200000, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A diamond of half-diagonal 200000 with a bar along its top edge at Y+200000.
		/// </summary>
		private void DrawSymbolPinOpenEmitter(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[5]
			{
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y),
				new Point(loc.X, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y + 200000),
				new Point(loc.X + 200000, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A diamond with a bar along its bottom edge at Y-200000 and a second bar through its
		/// centre.
		/// </summary>
		private void DrawSymbolPinOpenCollectorPullUp(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[5]
			{
				new Point(loc.X + 200000, loc.Y),
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X + 200000, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A seven-point open polyline roughly 600000 wide and 700000 tall around loc. Its ends are
		/// left unclosed.
		/// </summary>
		private void DrawSymbolPinSigma(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[7]
			{
				new Point(loc.X + 200000, loc.Y + 200000),
				new Point(loc.X + 100000, loc.Y + 300000),
				new Point(loc.X - 300000, loc.Y + 300000),
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X - 400000, loc.Y - 400000),
				new Point(loc.X + 100000, loc.Y - 400000),
				new Point(loc.X + 200000, loc.Y - 300000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// Two strokes opening toward +X that meet at loc, 1200000 long and spreading ±600000, plus
		/// a slanted underline running from just below loc toward the lower right.
		/// </summary>
		private void DrawSymbolPinLessEqual(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X + 1200000, loc.Y + 600000),
				new Point(loc.X, loc.Y),
				new Point(loc.X + 1200000, loc.Y - 600000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X, loc.Y - 200000),
				new Point(loc.X + 1200000, loc.Y - 800000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// The mirror of DrawSymbolPinLessEqual: the strokes meet at X+1200000, and the underline
		/// rises from the lower left toward the point.
		/// </summary>
		private void DrawSymbolPinGreaterEqual(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X, loc.Y + 600000),
				new Point(loc.X + 1200000, loc.Y),
				new Point(loc.X, loc.Y - 600000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X, loc.Y - 800000),
				new Point(loc.X + 1200000, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A bar and a leg drawn as lines, and the curled right leg drawn as an arc.
		/// </summary>
		private void DrawSymbolPinPiSymbol(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[2]
			{
				new Point(loc.X - 400000, loc.Y + 400000),
				new Point(loc.X + 500000, loc.Y + 400000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y + 400000),
				new Point(loc.X - 300000, loc.Y - 500000)
			};
			DrawLines(context, pen, pts);
			DrawArc(context, pen, loc.X + 1200000, loc.Y + 200000, 900000, 900000, 173f, 244f);
		}

		/// <summary>
		/// One slanted stroke from loc back 600000 along -X and 300000 up.
		/// </summary>
		private void DrawSymbolPinActiveLowOutput(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[2]
			{
				new Point(loc.X, loc.Y),
				new Point(loc.X - 600000, loc.Y + 300000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A brace-like zigzag 600000 tall above loc whose middle bulges to X+300000.
		/// </summary>
		private void DrawSymbolPinGroupBinary(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[7]
			{
				new Point(loc.X + 100000, loc.Y),
				new Point(loc.X + 200000, loc.Y + 100000),
				new Point(loc.X + 200000, loc.Y + 200000),
				new Point(loc.X + 300000, loc.Y + 300000),
				new Point(loc.X + 200000, loc.Y + 400000),
				new Point(loc.X + 200000, loc.Y + 500000),
				new Point(loc.X + 100000, loc.Y + 600000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A bracket 2200000 tall centred on loc, open toward -X and 300000 deep.
		/// </summary>
		private void DrawSymbolPinGroupLine(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[4]
			{
				new Point(loc.X, loc.Y + 1100000),
				new Point(loc.X + 300000, loc.Y + 1100000),
				new Point(loc.X + 300000, loc.Y - 1100000),
				new Point(loc.X, loc.Y - 1100000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// Two 400000 end ticks 1000000 apart, joined by a horizontal line through loc.
		/// </summary>
		private void DrawSymbolPinDelay(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[2]
			{
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X, loc.Y),
				new Point(loc.X + 1000000, loc.Y)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X + 1000000, loc.Y + 200000),
				new Point(loc.X + 1000000, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A zigzag resistor running down from Y+500000 to Y-100000, ending in three shrinking
		/// ground bars at Y-100000, Y-200000 and Y-300000.
		/// </summary>
		private void DrawSymbolPinInternalPullDown(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point location)
		{
			Point[] pts = new Point[8]
			{
				new Point(location.X + 100000, location.Y + 500000),
				new Point(location.X + 100000, location.Y + 400000),
				new Point(location.X + 300000, location.Y + 350000),
				new Point(location.X - 100000, location.Y + 250000),
				new Point(location.X + 300000, location.Y + 150000),
				new Point(location.X - 100000, location.Y + 50000),
				new Point(location.X + 100000, location.Y),
				new Point(location.X + 100000, location.Y - 100000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(location.X - 200000, location.Y - 100000),
				new Point(location.X + 400000, location.Y - 100000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(location.X - 100000, location.Y - 200000),
				new Point(location.X + 300000, location.Y - 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(location.X, location.Y - 300000),
				new Point(location.X + 200000, location.Y - 300000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A supply bar at Y+400000, then the same zigzag as the pull-down shifted up by 100000.
		/// </summary>
		private void DrawSymbolPinInternalPullUp(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point location)
		{
			Point[] pts = new Point[2]
			{
				new Point(location.X - 200000, location.Y + 400000),
				new Point(location.X + 400000, location.Y + 400000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[8]
			{
				new Point(location.X + 100000, location.Y + 400000),
				new Point(location.X + 100000, location.Y + 300000),
				new Point(location.X + 300000, location.Y + 250000),
				new Point(location.X - 100000, location.Y + 150000),
				new Point(location.X + 300000, location.Y + 50000),
				new Point(location.X - 100000, location.Y - 50000),
				new Point(location.X + 100000, location.Y - 100000),
				new Point(location.X + 100000, location.Y - 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// The outline is chosen by symbol orientation. e0 and e90 share one shape extending up
		/// from loc. e180 and e270 use copies moved 800000 down or up, and e180 also extends toward
		/// -X. GetSymbolOrientation can return each of the four values for a Schmitt pin, so every
		/// case is reachable.
		/// </summary>
		private void DrawSymbolPinSchmitt(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc, Rt_Schematic.TRotationBy90 orientation)
		{
			switch (orientation)
			{
			case Rt_Schematic.TRotationBy90.e0Deg:
			case Rt_Schematic.TRotationBy90.e90Deg:
			{
				Point[] pts = new Point[7]
				{
					new Point(loc.X, loc.Y),
					new Point(loc.X + 400000, loc.Y + 100000),
					new Point(loc.X + 400000, loc.Y + 700000),
					new Point(loc.X + 1600000, loc.Y + 800000),
					new Point(loc.X + 1200000, loc.Y + 700000),
					new Point(loc.X + 1200000, loc.Y + 100000),
					new Point(loc.X, loc.Y)
				};
				DrawLines(context, pen, pts);
				break;
			}
			case Rt_Schematic.TRotationBy90.e180Deg:
			{
				Point[] pts = new Point[7]
				{
					new Point(loc.X, loc.Y - 800000),
					new Point(loc.X - 400000, loc.Y - 700000),
					new Point(loc.X - 400000, loc.Y - 100000),
					new Point(loc.X - 1600000, loc.Y),
					new Point(loc.X - 1200000, loc.Y - 100000),
					new Point(loc.X - 1200000, loc.Y - 700000),
					new Point(loc.X, loc.Y - 800000)
				};
				DrawLines(context, pen, pts);
				break;
			}
			case Rt_Schematic.TRotationBy90.e270Deg:
			{
				Point[] pts = new Point[7]
				{
					new Point(loc.X, loc.Y + 800000),
					new Point(loc.X + 400000, loc.Y + 700000),
					new Point(loc.X + 400000, loc.Y + 100000),
					new Point(loc.X + 1600000, loc.Y),
					new Point(loc.X + 1200000, loc.Y + 100000),
					new Point(loc.X + 1200000, loc.Y + 700000),
					new Point(loc.X, loc.Y + 800000)
				};
				DrawLines(context, pen, pts);
				break;
			}
			}
		}

		/// <summary>
		/// A square pulse running from loc to X-1200000 with a 400000 high step between X-400000
		/// and X-800000.
		/// </summary>
		private void DrawSymbolPinPulse(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[6]
			{
				new Point(loc.X, loc.Y),
				new Point(loc.X - 400000, loc.Y),
				new Point(loc.X - 400000, loc.Y + 400000),
				new Point(loc.X - 800000, loc.Y + 400000),
				new Point(loc.X - 800000, loc.Y),
				new Point(loc.X - 1200000, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A triangle with its apex at X+200000 and its base at X-200000, 400000 tall.
		/// </summary>
		private void DrawSymbolPinHighCurrent(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[4]
			{
				new Point(loc.X + 200000, loc.Y),
				new Point(loc.X - 200000, loc.Y + 200000),
				new Point(loc.X - 200000, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A downward-pointing triangle whose top edge is at Y+200000 and whose apex is at
		/// Y-200000.
		/// </summary>
		private void DrawSymbolPinHiz(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[4]
			{
				new Point(loc.X + 200000, loc.Y + 200000),
				new Point(loc.X - 200000, loc.Y + 200000),
				new Point(loc.X, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// A diamond with a bar along its bottom edge, the pull-up version without the centre bar.
		/// </summary>
		private void DrawSymbolPinOpenCollector(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[5]
			{
				new Point(loc.X + 200000, loc.Y),
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// An L-shape: a 400000 top bar ending at loc's X, then a 400000 drop through loc.
		/// </summary>
		private void DrawSymbolPinPostPonedOutput(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X - 400000, loc.Y + 200000),
				new Point(loc.X, loc.Y + 200000),
				new Point(loc.X, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// Arrow lines from loc out to X+600000 at ±300000, with a shaft reaching X+1200000. The
		/// shaft is retraced so the polyline can return to its start.
		/// </summary>
		private void DrawSymbolPinShiftRight(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[7]
			{
				new Point(loc.X, loc.Y),
				new Point(loc.X + 600000, loc.Y + 300000),
				new Point(loc.X + 600000, loc.Y),
				new Point(loc.X + 1200000, loc.Y),
				new Point(loc.X + 600000, loc.Y),
				new Point(loc.X + 600000, loc.Y - 300000),
				new Point(loc.X, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// An X cross of two diagonals with half-extent 200000 centred on loc.
		/// </summary>
		private void DrawSymbolPinNotLogicConnection(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y - 200000),
				new Point(loc.X + 200000, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y + 200000),
				new Point(loc.X + 200000, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// Two 200000 uprights at X±200000 joined across the top by an arc centred at Y+200000.
		/// </summary>
		private void DrawSymbolPinAnalogSignalIn(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[2]
			{
				new Point(loc.X + 200000, loc.Y),
				new Point(loc.X + 200000, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
			pts = new Point[2]
			{
				new Point(loc.X - 200000, loc.Y),
				new Point(loc.X - 200000, loc.Y + 200000)
			};
			DrawLines(context, pen, pts);
			DrawArc(context, pen, loc.X, loc.Y + 200000, 200000, 200000, 0f, 180f);
		}

		/// <summary>
		/// A closed right triangle with its sharp corner at loc, 600000 long and 300000 tall.
		/// </summary>
		private void DrawSymbolPinActiveLowInput(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[4]
			{
				new Point(loc.X, loc.Y),
				new Point(loc.X + 600000, loc.Y + 300000),
				new Point(loc.X + 600000, loc.Y),
				new Point(loc.X, loc.Y)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// An open chevron with its point at loc, opening toward +X.
		/// </summary>
		private void DrawSymbolPinClock(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X + 400000, loc.Y + 200000),
				new Point(loc.X, loc.Y),
				new Point(loc.X + 400000, loc.Y - 200000)
			};
			DrawLines(context, pen, pts);
		}

		/// <summary>
		/// Drawn in the same way as the first triangle of the bidirectional symbol: tip at loc,
		/// opening toward +X.
		/// </summary>
		private void DrawSymbolPinRightLeftSignalFlow(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point loc)
		{
			Point[] pts = new Point[3]
			{
				new Point(loc.X + 600000, loc.Y + 200000),
				new Point(loc.X, loc.Y),
				new Point(loc.X + 600000, loc.Y - 200000)
			};
			FillPolygon(context, brush, pts);
			DrawPolygon(context, pen, pts);
		}

		/// <summary>
		/// The circle is filled with the surface brush first so lines under it are hidden, then
		/// outlined with a full 0 to 360 arc of the same size.
		/// </summary>
		private void DrawSymbolPinDot(ISchPainterContext context, PenInfo pen, BrushInfo brush, Point location)
		{
			FillCircle(context, brush, location.X, location.Y, 300000);
			DrawArc(context, pen, location.X, location.Y, 300000, 300000, 0f, 360f);
		}

		/// <summary>
		/// Shared drawing path for every symbol. Pen and brush are resolved once, the mirror is
		/// turned into a scale factor, and the shape method named by the symbol is called inside
		/// the transforms. Symbols missing from the switch draw nothing, but the transforms are
		/// still pushed and popped.
		/// </summary>
		private void DrawSymbolGraphics(ISchPainterContext context, ISchPin pin, Point location, Rt_Schematic.TRotationBy90 orientation, Rt_Schematic.TIeeeSymbol symbol, bool mirror)
		{
			// The pen width is looked up in SheetSymbolLineWidth with the pin's symbol line-width
			// index, and the color is the pin color. The brush uses the sheet surface color, so
			// filled symbols hide what lies beneath them.
			PenInfo penInfo = GetPenInfo(context, pin.GetState_Color(), SchematicConstants.SheetSymbolLineWidth[pin.GetState_Symbol_LineWidth()]);
			BrushInfo brushInfo = GetBrushInfo(context, context.Settings.SurfaceColor);
			float scaleX = 1f;
			float scaleY = 1f;
			// A mirror flips Y for pins at e270Deg and X for every other orientation. For example,
			// a pin at e180Deg draws a Clock with scaleX -1, so the chevron opens the other way.
			if (mirror)
			{
				if (pin.GetState_Orientation() == Rt_Schematic.TRotationBy90.e270Deg)
				{
					scaleY = -1f;
				}
				else
				{
					scaleX = -1f;
				}
			}
			// Both transforms are anchored at the symbol location, so loc stays fixed while the
			// shape turns and flips around it. The scale is nested inside the rotation. The using
			// blocks pop both transforms even if a draw call throws.
			using (context.DrawGroup.PushTransform(new RotateBy90Transform(new System.Windows.Point(location.X, location.Y), orientation)))
			{
				using (context.DrawGroup.PushTransform(new ScaleTransform(location.X, location.Y, scaleX, scaleY)))
				{
					switch (symbol)
					{
					case TIeeeSymbol.iso_PositiveLogic:
					{
						DrawSymbolPinDot(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_RightLeftSignalFlow:
					{
						DrawSymbolPinRightLeftSignalFlow(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Clock:
					{
						DrawSymbolPinClock(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_ActiveLowInput:
					{
						DrawSymbolPinActiveLowInput(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_AnalogSignalIn:
					{
						DrawSymbolPinAnalogSignalIn(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_NotLogicConnection:
					{
						DrawSymbolPinNotLogicConnection(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_ShiftRight:
					{
						DrawSymbolPinShiftRight(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_PostponedOutput:
					{
						DrawSymbolPinPostPonedOutput(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_OpenCollector:
					{
						DrawSymbolPinOpenCollector(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Hiz:
					{
						DrawSymbolPinHiz(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_HighCurrent:
					{
						DrawSymbolPinHighCurrent(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Pulse:
					{
						DrawSymbolPinPulse(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Schmitt:
					{
						DrawSymbolPinSchmitt(context, penInfo, brushInfo, location, orientation);
						break;
					}
					case TIeeeSymbol.iso_Delay:
					{
						DrawSymbolPinDelay(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_GroupLine:
					{
						DrawSymbolPinGroupLine(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_GroupBinary:
					{
						DrawSymbolPinGroupBinary(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_ActiveLowOutput:
					{
						DrawSymbolPinActiveLowOutput(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_PiSymbol:
					{
						DrawSymbolPinPiSymbol(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_GreaterThanOrEqual:
					{
						DrawSymbolPinGreaterEqual(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_LessThanOrEqual:
					{
						DrawSymbolPinLessEqual(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Sigma:
					{
						DrawSymbolPinSigma(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_OpenCollectorPullUp:
					{
						DrawSymbolPinOpenCollectorPullUp(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_OpenEmitter:
					{
						DrawSymbolPinOpenEmitter(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_OpenEmitterPullUp:
					{
						DrawSymbolPinOpenEmitterPullUp(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_DigitalSignalIn:
					{
						DrawSymbolPinDigitalSignalIn(context, penInfo, brushInfo, location, orientation);
						break;
					}
					case TIeeeSymbol.iso_And:
					{
						DrawSymbolPinAndGate(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Negation:
					{
						DrawSymbolPinInvertor(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Or:
					{
						DrawSymbolPinOrGate(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_Xor:
					{
						DrawSymbolPinXorGate(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_ShiftLeft:
					{
						DrawSymbolPinShiftLeft(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_InputOutput:
					{
						DrawSymbolPinInputOutput(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_OpenCircuitOutput:
					{
						DrawSymbolPinOpenCircuitOutput(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_LeftRightSignalFlow:
					{
						DrawSymbolPinLeftRightSignalFlow(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_BidirectionalSignalFlow:
					{
						DrawSymbolPinBidirectionalSignalFlow(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_InternalPullUp:
					{
						DrawSymbolPinInternalPullUp(context, penInfo, brushInfo, location);
						break;
					}
					case TIeeeSymbol.iso_InternalPullDown:
					{
						DrawSymbolPinInternalPullDown(context, penInfo, brushInfo, location);
						break;
					}
					}
				}
			}
		}

		/// <summary>
		/// The result is the pin orientation for vertical pins and e0Deg for horizontal ones, with
		/// two exceptions. PositiveLogic on an e0Deg pin is turned to e90Deg. DigitalSignalIn and
		/// Schmitt on an e180Deg pin keep e180Deg so their shape methods can pick the matching
		/// outline.
		/// </summary>
		private Rt_Schematic.TRotationBy90 GetSymbolOrientation(Rt_Schematic.TRotationBy90 pinOrientation, Rt_Schematic.TIeeeSymbol symbol)
		{
			Rt_Schematic.TRotationBy90 result;
			if (pinOrientation == Rt_Schematic.TRotationBy90.e90Deg || pinOrientation == Rt_Schematic.TRotationBy90.e270Deg)
			{
				result = pinOrientation;
			}
			else
			{
				result = Rt_Schematic.TRotationBy90.e0Deg;
			}
			if (symbol == TIeeeSymbol.iso_PositiveLogic && pinOrientation == Rt_Schematic.TRotationBy90.e0Deg)
			{
				result = Rt_Schematic.TRotationBy90.e90Deg;
			}
			if ((symbol == TIeeeSymbol.iso_DigitalSignalIn || symbol == TIeeeSymbol.iso_Schmitt) && pinOrientation == Rt_Schematic.TRotationBy90.e180Deg)
			{
				result = Rt_Schematic.TRotationBy90.e180Deg;
			}
			return result;
		}

		/// <summary>
		/// Schmitt is mirrored from its symbol orientation (e180/e270). Every other symbol is
		/// mirrored from the pin orientation (e180/e270). Both give the same answer except when the
		/// two orientations differ, as for Schmitt on an e0Deg pin, which stays unmirrored.
		/// </summary>
		private bool GetSymbolMirrored(Rt_Schematic.TRotationBy90 pinOrientation, Rt_Schematic.TIeeeSymbol symbol, Rt_Schematic.TRotationBy90 symbolOrientation)
		{
			if (symbol == TIeeeSymbol.iso_Schmitt)
			{
				if (symbolOrientation != Rt_Schematic.TRotationBy90.e180Deg)
				{
					return symbolOrientation == Rt_Schematic.TRotationBy90.e270Deg;
				}
				return true;
			}
			if (pinOrientation != Rt_Schematic.TRotationBy90.e180Deg)
			{
				return pinOrientation == Rt_Schematic.TRotationBy90.e270Deg;
			}
			return true;
		}

		/// <summary>
		/// Inner-edge symbols are placed at their computed location with no extra shift. This
		/// method, DrawSymbolInner, DrawSymbolOuterEdge and DrawSymbolOuter return straight away
		/// for iso_NoneSym.
		/// </summary>
		private void DrawSymbolInnerEdge(ISchPainterContext context, ISchPin pin, Rt_Schematic.TIeeeSymbol symbol)
		{
			if (symbol == TIeeeSymbol.iso_NoneSym)
			{
				return;
			}
			Rt_Schematic.TRotationBy90 pinOrientation = pin.GetState_Orientation();
			Rt_Schematic.TRotationBy90 symbolOrientation = GetSymbolOrientation(pinOrientation, symbol);
			Point location = GetSymbolLocation(symbol, pin.GetState_Location().ToPoint(), pinOrientation);
			bool mirror = GetSymbolMirrored(pinOrientation, symbol, symbolOrientation);
			DrawSymbolGraphics(context, pin, location, symbolOrientation, symbol, mirror);
		}

		/// <summary>
		/// When an inner-edge symbol is also present, the inner symbol is moved a further 600000
		/// against the pin's direction so the two do not overlap. The shift is applied in sheet
		/// coordinates after GetSymbolLocation has already rotated the point.
		/// </summary>
		private void DrawSymbolInner(ISchPainterContext context, ISchPin pin, Rt_Schematic.TIeeeSymbol symbol)
		{
			if (symbol == TIeeeSymbol.iso_NoneSym)
			{
				return;
			}
			Rt_Schematic.TRotationBy90 pinOrientation = pin.GetState_Orientation();
			Rt_Schematic.TRotationBy90 symbolOrientation = GetSymbolOrientation(pinOrientation, symbol);
			Point location = GetSymbolLocation(symbol, pin.GetState_Location().ToPoint(), pinOrientation);
			bool mirror = GetSymbolMirrored(pinOrientation, symbol, symbolOrientation);
			if (pin.GetState_Symbol_InnerEdge() != TIeeeSymbol.iso_NoneSym)
			{
				// The pin line runs from its location toward +X at e0Deg, as in DrawPin. Each case
				// therefore moves the point the opposite way along the pin's axis. For example, at
				// e90Deg the symbol moves 600000 down in Y.
				switch (pinOrientation)
				{
				case Rt_Schematic.TRotationBy90.e0Deg:
					location.X -= 600000;
					break;
				case Rt_Schematic.TRotationBy90.e90Deg:
					location.Y -= 600000;
					break;
				case Rt_Schematic.TRotationBy90.e180Deg:
					location.X += 600000;
					break;
				case Rt_Schematic.TRotationBy90.e270Deg:
					location.Y += 600000;
					break;
				}
			}
			DrawSymbolGraphics(context, pin, location, symbolOrientation, symbol, mirror);
		}

		/// <summary>
		/// Outer-edge symbols use the same placement path as inner-edge ones, drawn into the
		/// caller's context rather than the measured inner group.
		/// </summary>
		private void DrawSymbolOuterEdge(ISchPainterContext context, ISchPin pin, Rt_Schematic.TIeeeSymbol symbol)
		{
			if (symbol == TIeeeSymbol.iso_NoneSym)
			{
				return;
			}
			Rt_Schematic.TRotationBy90 pinOrientation = pin.GetState_Orientation();
			Rt_Schematic.TRotationBy90 symbolOrientation = GetSymbolOrientation(pinOrientation, symbol);
			Point location = GetSymbolLocation(symbol, pin.GetState_Location().ToPoint(), pinOrientation);
			bool mirror = GetSymbolMirrored(pinOrientation, symbol, symbolOrientation);
			DrawSymbolGraphics(context, pin, location, symbolOrientation, symbol, mirror);
		}

		/// <summary>
		/// Unlike the inner case, the 600000 shift here applies when there is no outer-edge symbol.
		/// The symbol drawn is the one passed in, which DrawPin may have replaced with a
		/// pin-direction arrow.
		/// </summary>
		private void DrawSymbolOuter(ISchPainterContext context, ISchPin pin, Rt_Schematic.TIeeeSymbol symbol)
		{
			if (symbol == TIeeeSymbol.iso_NoneSym)
			{
				return;
			}
			Rt_Schematic.TRotationBy90 pinOrientation = pin.GetState_Orientation();
			Rt_Schematic.TRotationBy90 symbolOrientation = GetSymbolOrientation(pinOrientation, symbol);
			Point location = GetSymbolLocation(symbol, pin.GetState_Location().ToPoint(), pinOrientation);
			bool mirror = GetSymbolMirrored(pinOrientation, symbol, symbolOrientation);
			if (pin.GetState_Symbol_OuterEdge() == TIeeeSymbol.iso_NoneSym)
			{
				switch (pinOrientation)
				{
				case Rt_Schematic.TRotationBy90.e0Deg:
					location.X -= 600000;
					break;
				case Rt_Schematic.TRotationBy90.e90Deg:
					location.Y -= 600000;
					break;
				case Rt_Schematic.TRotationBy90.e180Deg:
					location.X += 600000;
					break;
				case Rt_Schematic.TRotationBy90.e270Deg:
					location.Y += 600000;
					break;
				}
			}
			DrawSymbolGraphics(context, pin, location, symbolOrientation, symbol, mirror);
		}

		/// <summary>
		/// Starts innerBounds from the pin's own bounding rectangle and widens it with whatever the
		/// inner-edge and inner symbols drew. CalculatePinNamePosition later places the name
		/// outside that area. Outer symbols are drawn afterwards into the original context, so they
		/// do not affect innerBounds.
		/// </summary>
		private void DrawSymbols(ISchPainterContext context, ISchPin pin, Rt_Schematic.TIeeeSymbol symbolOuter, out Rectangle innerBounds)
		{
			innerBounds = pin.GetState_OwnBoundingRectangle().ToRectangle();
			// The group id is derived from the current group's id, so each redraw finds and reuses
			// the same inner-symbol group instead of adding a new one.
			IGeometryGroupContext geometryGroupContext = context.Graphics.CreateOrFindGroup(context.DrawGroup, context.DrawGroup.Group.GroupId + "_PinInnerSymbol");
			ISchPainterContext innerContext = context.CloneWithNewGroup(geometryGroupContext);
			DrawSymbolInnerEdge(innerContext, pin, pin.GetState_Symbol_InnerEdge());
			DrawSymbolInner(innerContext, pin, pin.GetState_Symbol_Inner());
			// GetBounds fails when nothing was drawn in the group, for example when both inner
			// symbols are iso_NoneSym. In that case innerBounds stays the pin's own rectangle.
			if (geometryGroupContext.Group.GetBounds(out var rectF))
			{
				// The group bounds are turned back into sheet units by dividing by the same scale
				// factor. Y is also reflected about 100000000, so a group Top of 0 becomes a sheet
				// Y of 100000000 and larger group Y values give smaller sheet Y.
				int left = (int)((double)rectF.Left / 0.0006399999838322401);
				int right = (int)((double)rectF.Right / 0.0006399999838322401);
				int top = (int)(100000000.0 - (double)rectF.Top / 0.0006399999838322401);
				int bottom = (int)(100000000.0 - (double)rectF.Bottom / 0.0006399999838322401);
				// Because of the Y reflection, top and bottom may come out in either order.
				// Math.Min and the absolute sizes keep the rectangle's height non-negative either
				// way.
				Rectangle other = new Rectangle(left, Math.Min(top, bottom), (right - left).MathAbs(), (bottom - top).MathAbs());
				innerBounds = Rectangle.Union(innerBounds, other);
			}
			DrawSymbolOuterEdge(context, pin, pin.GetState_Symbol_OuterEdge());
			DrawSymbolOuter(context, pin, symbolOuter);
		}

		/// <summary>
		/// True only for e90Deg and e270Deg.
		/// </summary>
		private bool IsRotationVertical(Rt_Schematic.TRotationBy90 rotation)
		{
			if (rotation != Rt_Schematic.TRotationBy90.e270Deg)
			{
				return rotation == Rt_Schematic.TRotationBy90.e90Deg;
			}
			return true;
		}

		/// <summary>
		/// Turns a relative text rotation into an absolute e0Deg or e90Deg. With a Pin anchor the
		/// reference is the pin orientation. Otherwise it is the owner component's orientation, or
		/// e0Deg when the pin has no owner. The XOR gives e90Deg when exactly one of the two is
		/// vertical. For example, a relative e90Deg with an e90Deg reference gives e0Deg, so text
		/// is never returned as e180Deg or e270Deg.
		/// </summary>
		private Rt_Schematic.TRotationBy90 RotationFromRelativeRotationAndAnchor(ISchPin pin, Rt_Schematic.TRotationBy90 rotation, Rt_Schematic.TPinTextRotationAnchor anchor)
		{
			Rt_Schematic.TRotationBy90 result = Rt_Schematic.TRotationBy90.e0Deg;
			if (anchor == Rt_Schematic.TPinTextRotationAnchor.Pin)
			{
				result = pin.GetState_Orientation();
			}
			else
			{
				ISchComponent ownerComponent = pin.OwnerComponent();
				result = ((ownerComponent != null) ? ownerComponent.GetState_Orientation() : result);
			}
			if (IsRotationVertical(rotation) ^ IsRotationVertical(result))
			{
				return Rt_Schematic.TRotationBy90.e90Deg;
			}
			return Rt_Schematic.TRotationBy90.e0Deg;
		}

		/// <summary>
		/// Places the pad designator at margin along the pin from its location, picks its
		/// alignment, draws it, and may add the pin designator as a bracketed superscript.
		/// </summary>
		private void DrawPadDesignator(ISchPainterContext context, ISchPin pin, int fontId, Color color, int margin, Rt_Schematic.TRotationBy90 rotation, Rt_Schematic.TPinTextRotationAnchor anchor)
		{
			Rt_Schematic.TRotationBy90 pinOrientation = pin.GetState_Orientation();
			Rt_Schematic.TRotationBy90 textRotation = RotationFromRelativeRotationAndAnchor(pin, rotation, anchor);
			// True when the text direction crosses the pin's axis, such as horizontal text on an
			// e90Deg pin. False when text runs along the pin.
			bool isTextVertical = IsRotationVertical(textRotation) ^ IsRotationVertical(pinOrientation);
			TLocation pinLocation = pin.GetState_Location();
			Point point = new Point(pinLocation.X + margin, pinLocation.Y);
			point = point.PointRotatedAroundPoint(pinOrientation, pinLocation.ToPoint());
			// Text crossing the pin is moved 200000 to one side of the pin line, left for vertical
			// pins and up for horizontal ones.
			if (isTextVertical)
			{
				if (IsRotationVertical(pinOrientation))
				{
					point.X -= 200000;
				}
				else
				{
					point.Y += 200000;
				}
			}
			// Trace of the two steps. Text along the pin gets Bottom|NoUpdateCp for e0/e90 pins
			// and Bottom|Right for e180/e270. Crossing text gets NoUpdateCp for e0,
			// Bottom|NoUpdateCp for e180, Bottom|Right for e90 and NoUpdateCp|Right for e270.
			TextAlignment textAlignment = ((isTextVertical && (pinOrientation == Rt_Schematic.TRotationBy90.e0Deg || pinOrientation == Rt_Schematic.TRotationBy90.e270Deg)) ? TextAlignment.NoUpdateCp : TextAlignment.Bottom);
			textAlignment = ((!isTextVertical || IsRotationVertical(pinOrientation)) ? ((!isTextVertical && (pinOrientation == Rt_Schematic.TRotationBy90.e0Deg || pinOrientation == Rt_Schematic.TRotationBy90.e90Deg)) ? textAlignment.Or(TextAlignment.NoUpdateCp) : textAlignment.Or(TextAlignment.Right)) : textAlignment.Or(TextAlignment.NoUpdateCp));
			FontInfo fontInfo = GetFontInfo(context, fontId);
			BrushInfo brush = GetBrushInfo(context, color);
			string padDesignator = pin.GetState_PadDesignator();
			DrawSingleLineText(context, point.X, point.Y, padDesignator, fontInfo, brush, textAlignment, textRotation);
			string pinDesignator = pin.GetState_Designator();
			// The superscript is shown only when the pin designator is non-empty, the document
			// shows pin designators, and it names a different set of pins than the pad designator.
			// "1,2" against "2, 1" therefore shows nothing.
			if (!string.IsNullOrEmpty(pinDesignator) && context.DrawProperties.ShowPinDesignator && !ArePinDesignatorsEqual(pinDesignator, padDesignator))
			{
				DrawPinDesignatorAsSuperscript(context, pin, point, pinDesignator, padDesignator, color, fontInfo, textAlignment, textRotation, isTextVertical);
			}
		}

		/// <summary>
		/// Compares comma-separated lists as unordered sets. Parts are trimmed and sorted, then
		/// compared with ordinal case-insensitive equality. Lists with different counts are unequal
		/// straight away. For example, " A1, b2" matches "B2,a1".
		/// </summary>
		private bool ArePinDesignatorsEqual(string firstDesignator, string secondDesignator)
		{
			string[] firstParts = firstDesignator.Split(',');
			string[] secondParts = secondDesignator.Split(',');
			if (firstParts.Length != secondParts.Length)
			{
				return false;
			}
			for (int i = 0; i < firstParts.Length; i++)
			{
				firstParts[i] = firstParts[i].Trim();
				secondParts[i] = secondParts[i].Trim();
			}
			Array.Sort(firstParts);
			Array.Sort(secondParts);
			return firstParts.SequenceEqual(secondParts, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Draws "(pinDesignator)" next to the pad designator in the pin's superscript font. The
		/// offsets use the measured sizes of both strings, so the superscript clears the pad text.
		/// isRotatedWithPin is the crossing-text flag from DrawPadDesignator.
		/// </summary>
		private void DrawPinDesignatorAsSuperscript(ISchPainterContext context, ISchPin pin, Point padDesignatorLocation, string pinDesignator, string padDesignator, Color padDesignatorColor, FontInfo padDesignatorFont, TextAlignment pinDesignatorAlign, Rt_Schematic.TRotationBy90 pinDesignatorOrientation, bool isRotatedWithPin)
		{
			// Without an owner document the superscript is skipped entirely, even though the pad
			// designator has already been drawn.
			if (context.DrawProperties.OwnerDocument == null)
			{
				return;
			}
			int superscriptFontId = pin.GetState_PinDesignatorSuperscriptFontID();
			FontInfo fontInfo = GetFontInfo(context, superscriptFontId);
			Point point = new Point(padDesignatorLocation.X, padDesignatorLocation.Y);
			// The measurement leaves out the parentheses added when drawing, so the offsets are
			// based on the bare designator text.
			Size pinDesignatorSize = MeasureString(context, pinDesignator, fontInfo, forPrecisionDraw: false);
			Size padDesignatorSize = MeasureString(context, padDesignator, padDesignatorFont, forPrecisionDraw: false);
			// Crossing text moves mainly sideways by the pad text's height and along by its width
			// plus 200000. e0Deg and e270Deg add a further 400000. For example, with crossing text
			// on an e90Deg pin, X moves back by the pad width plus 200000, and Y rises by the pad
			// height minus the superscript height.
			if (isRotatedWithPin)
			{
				switch (pin.GetState_Orientation())
				{
				case Rt_Schematic.TRotationBy90.e0Deg:
					point.X = point.X - padDesignatorSize.Height + pinDesignatorSize.Height + 400000;
					point.Y = point.Y + padDesignatorSize.Width + 200000;
					break;
				case Rt_Schematic.TRotationBy90.e90Deg:
					point.X = point.X - padDesignatorSize.Width - 200000;
					point.Y = point.Y + padDesignatorSize.Height - pinDesignatorSize.Height;
					break;
				case Rt_Schematic.TRotationBy90.e180Deg:
					point.X = point.X - padDesignatorSize.Height + pinDesignatorSize.Height;
					point.Y = point.Y + padDesignatorSize.Width + 200000;
					break;
				case Rt_Schematic.TRotationBy90.e270Deg:
					point.X = point.X - padDesignatorSize.Width - 200000;
					point.Y = point.Y + padDesignatorSize.Height - pinDesignatorSize.Height - 400000;
					break;
				}
			}
			else
			{
				// For text along the pin, horizontal pins step past the pad text's width plus
				// 200000 (forward at e0Deg, back at e180Deg) and line up the top by the height
				// difference. Vertical pins swap width and height in the same way.
				switch (pin.GetState_Orientation())
				{
				case Rt_Schematic.TRotationBy90.e0Deg:
					point.X = point.X + padDesignatorSize.Width + 200000;
					point.Y = point.Y + padDesignatorSize.Height - pinDesignatorSize.Height;
					break;
				case Rt_Schematic.TRotationBy90.e90Deg:
					point.X = point.X - padDesignatorSize.Height + pinDesignatorSize.Height;
					point.Y = point.Y + padDesignatorSize.Width + 200000;
					break;
				case Rt_Schematic.TRotationBy90.e180Deg:
					point.X = point.X - padDesignatorSize.Width - 200000;
					point.Y = point.Y + padDesignatorSize.Height - pinDesignatorSize.Height;
					break;
				case Rt_Schematic.TRotationBy90.e270Deg:
					point.X = point.X - padDesignatorSize.Height + pinDesignatorSize.Height;
					point.Y = point.Y - padDesignatorSize.Width - 200000;
					break;
				}
			}
			// The superscript color comes from ColorManager.ModifyColor with 70, the pad
			// designator color and the document area color. It reuses the pad designator's
			// alignment and rotation.
			Color superscriptColor = ColorManager.ModifyColor(70, padDesignatorColor, context.DrawProperties.DocumentAreaColor);
			DrawSingleLineText(context, point.X, point.Y, "(" + pinDesignator + ")", fontInfo, GetBrushInfo(context, superscriptColor), pinDesignatorAlign, pinDesignatorOrientation);
		}

		/// <summary>
		/// Resolves the font, then hands the text to DrawTextWithOverline, which draws the name
		/// with overline support.
		/// </summary>
		private void DrawName(ISchPainterContext context, string str, Point point, TextAlignment align, int fontId, Color color, Rt_Schematic.TRotationBy90 rotationBy90)
		{
			FontInfo fontInfo = GetFontInfo(context, fontId);
			DrawTextWithOverline(context, point.X, point.Y, str, fontInfo, color, align, rotationBy90);
		}

		/// <summary>
		/// Anchors the name just beyond innerBounds on the side opposite the pin line, then nudges
		/// and aligns it according to the rotation. For example, on an e0Deg pin with
		/// innerBounds.Left 1000000 and margin 500000, the anchor X is 500000 and the anchor Y is
		/// the rectangle's vertical middle.
		/// </summary>
		private void CalculatePinNamePosition(ISchPainterContext context, ISchPin pin, int fontId, int margin, Rt_Schematic.TRotationBy90 rotation, Rt_Schematic.TPinTextRotationAnchor anchor, Rectangle innerBounds, out Point point, out Rt_Schematic.TRotationBy90 rotationBy90, out TextAlignment align)
		{
			Rt_Schematic.TRotationBy90 pinOrientation = pin.GetState_Orientation();
			rotationBy90 = RotationFromRelativeRotationAndAnchor(pin, rotation, anchor);
			bool isTextVertical = IsRotationVertical(rotationBy90) ^ IsRotationVertical(pinOrientation);
			FontInfo fontInfo = GetFontInfo(context, fontId);
			float left = 0f;
			float bottom = 0f;
			// Midpoints use integer division before being widened to float, so odd sums lose half
			// a unit.
			switch (pinOrientation)
			{
			case Rt_Schematic.TRotationBy90.e0Deg:
				left = innerBounds.Left - margin;
				bottom = (innerBounds.Top + innerBounds.Bottom) / 2;
				break;
			case Rt_Schematic.TRotationBy90.e90Deg:
				left = (innerBounds.Left + innerBounds.Right) / 2;
				bottom = innerBounds.Top - margin;
				break;
			case Rt_Schematic.TRotationBy90.e180Deg:
				left = innerBounds.Right + margin;
				bottom = (innerBounds.Top + innerBounds.Bottom) / 2;
				break;
			case Rt_Schematic.TRotationBy90.e270Deg:
				left = (innerBounds.Left + innerBounds.Right) / 2;
				bottom = innerBounds.Bottom + margin;
				break;
			}
			point = new Point((int)left, (int)bottom);
			// Text running along the pin is moved by half the font size across the pin line, so it
			// centres on the line rather than sitting on it.
			if (!isTextVertical)
			{
				int halfFontSize = (int)((double)fontInfo.Size / 2.0);
				if (IsRotationVertical(pinOrientation))
				{
					point.X += halfFontSize;
				}
				else
				{
					point.Y -= halfFontSize;
				}
			}
			// Crossing text is always centred, with NoUpdateCp for e90/e180 pins and Bottom
			// otherwise. Text along the pin is right-aligned for e0/e90 pins and NoUpdateCp for
			// e180/e270, each combined with Bottom.
			align = ((isTextVertical && (pinOrientation == Rt_Schematic.TRotationBy90.e90Deg || pinOrientation == Rt_Schematic.TRotationBy90.e180Deg)) ? TextAlignment.NoUpdateCp : TextAlignment.Bottom);
			if (isTextVertical)
			{
				align = align.Or(TextAlignment.Center);
			}
			else if (pinOrientation == Rt_Schematic.TRotationBy90.e0Deg || pinOrientation == Rt_Schematic.TRotationBy90.e90Deg)
			{
				align = align.Or(TextAlignment.Right);
			}
			else
			{
				align = align.Or(TextAlignment.NoUpdateCp);
			}
		}

		/// <summary>
		/// Falls back to the plain pin name unless multifunction naming is enabled, the pin is not
		/// in a library document, and at least one alternate function is selected.
		/// </summary>
		private string DeterminePinNameToDraw(ISchPainterContext context, ISchPin pin)
		{
			string result = pin.GetState_Name();
			if (context.SchematicFeatures.CustomNamesForMultifunctionalPins() && !(pin.GetOwnerDocumentExt() is ISchLib) && pin.GetSelectedFunctionsCount() > 0)
			{
				result = GetAlternatePinFunctionsName(pin);
			}
			return result;
		}

		/// <summary>
		/// Joins the pin name, unless hidden as a function, and every selected function with "/".
		/// Functions are fetched with 1-based indexes. For example, name "PA0" with selected "TX"
		/// and "SDA" gives "PA0/TX/SDA". DeterminePinNameToDraw only calls this when the count is
		/// above zero, so the result is never empty.
		/// </summary>
		private string GetAlternatePinFunctionsName(ISchPin pin)
		{
			List<string> list = new List<string>();
			if (!pin.GetState_HidePinNameAsFunction())
			{
				list.Add(pin.GetState_Name());
			}
			for (int i = 1; i <= pin.GetSelectedFunctionsCount(); i++)
			{
				list.Add(pin.GetSelectedFunction(i));
			}
			return string.Join("/", list);
		}

		/// <summary>
		/// Draws the rounded background behind the pin name for pins with alternate functions. It
		/// also records the name's rectangle with the hover object on every draw, so hover
		/// hit-testing follows the current layout. It is skipped for metafile output, for library
		/// documents, when the feature is off, when the pin defines no functions, and when the
		/// owner has no hover object.
		/// </summary>
		private void DrawAlternatePinFunctionHoverMarker(ISchPainterContext context, ISchPin pin, Point point, string pinNameToDraw, int fontId, TextAlignment textAlignment, Rt_Schematic.TRotationBy90 rotationBy90)
		{
			if (!context.SchematicFeatures.CustomNamesForMultifunctionalPins() || context.Settings.IsMetaFile || pin.GetOwnerDocumentExt() is ISchLib || pin.GetDefinedFunctionsCount() == 0)
			{
				return;
			}
			IAlternatePinFunctionHover hover = pin.OwnerComponent()?.GetState_AlternatePinFunctionHover();
			if (hover == null)
			{
				return;
			}
			FontInfo fontInfo = GetFontInfo(context, fontId);
			int cornerRadius = 200000;
			TCoordRect pinNameRect = GetPinNameRect(context, point, pinNameToDraw, fontInfo, rotationBy90, textAlignment);
			hover.SetPinNameHoverRect(pin, pinNameRect);
			// The hovered pin gets a full background with a 50000-wide border, and other pins get
			// only a faint fill at SemiTransparentAlpha. DrawPin calls this before DrawName, so
			// the text is painted over the box.
			if (hover.GetPinWithHoveredPinName() == pin)
			{
				PenInfo penInfo = GetPenInfo(context, ColorManager.AlternatePinFunctionHoverBorder, 50000, default(DashStyleInfo), 1f);
				BrushInfo brushInfo = GetBrushInfo(context, ColorManager.AlternatePinFunctionHoverBackground);
				FillRoundedRectangle(context, brushInfo, pinNameRect.x1, pinNameRect.y1, pinNameRect.x2, pinNameRect.y2, cornerRadius, cornerRadius);
				DrawRoundedRectangle(context, penInfo, pinNameRect.x1, pinNameRect.y1, pinNameRect.x2, pinNameRect.y2, cornerRadius, cornerRadius);
			}
			else
			{
				BrushInfo faintBrushInfo = GetBrushInfo(context, Color.FromArgb(SchematicConstants.SemiTransparentAlpha, ColorManager.AlternatePinFunctionHoverBackground));
				FillRoundedRectangle(context, faintBrushInfo, pinNameRect.x1, pinNameRect.y1, pinNameRect.x2, pinNameRect.y2, cornerRadius, cornerRadius);
			}
		}

		/// <summary>
		/// Works out the text's footprint from its anchor, alignment and orientation, then grows it
		/// by 100000 on every side. For example, at e0Deg with Right alignment, X=1000000 and width
		/// 400000 give x1 600000 and x2 1000000 before inflation, then 500000 to 1100000.
		/// </summary>
		private TCoordRect GetPinNameRect(ISchPainterContext context, Point textPos, string text, FontInfo font, Rt_Schematic.TRotationBy90 textOrientation, TextAlignment alignment)
		{
			// Backslashes are removed before measuring, so they add nothing to the rectangle's
			// width.
			string plainText = text.Replace("\\", string.Empty);
			Size size = MeasureString(context, plainText, font, forPrecisionDraw: false);
			TCoordRect result = default(TCoordRect);
			// Only e0Deg and e90Deg are handled. The rotation passed in comes from
			// RotationFromRelativeRotationAndAnchor, which returns only those two values. Center
			// is tested before Right, so an alignment carrying both is treated as centred.
			switch (textOrientation)
			{
			case Rt_Schematic.TRotationBy90.e0Deg:
				if (alignment.HasFlag(TextAlignment.Center))
				{
					result.x1 = textPos.X - size.Width / 2;
					result.x2 = textPos.X + size.Width / 2;
				}
				else if (alignment.HasFlag(TextAlignment.Right))
				{
					result.x1 = textPos.X - size.Width;
					result.x2 = textPos.X;
				}
				else
				{
					result.x1 = textPos.X;
					result.x2 = textPos.X + size.Width;
				}
				if (alignment.HasFlag(TextAlignment.Bottom))
				{
					result.y1 = textPos.Y;
					result.y2 = textPos.Y + size.Height;
				}
				else
				{
					result.y1 = textPos.Y - size.Height;
					result.y2 = textPos.Y;
				}
				break;
			// At e90Deg the text runs along Y, so its width sets the Y span and its height sets
			// the X span.
			case Rt_Schematic.TRotationBy90.e90Deg:
				if (alignment.HasFlag(TextAlignment.Center))
				{
					result.y1 = textPos.Y - size.Width / 2;
					result.y2 = textPos.Y + size.Width / 2;
				}
				else if (alignment.HasFlag(TextAlignment.Right))
				{
					result.y1 = textPos.Y - size.Width;
					result.y2 = textPos.Y;
				}
				else
				{
					result.y1 = textPos.Y;
					result.y2 = textPos.Y + size.Width;
				}
				if (alignment.HasFlag(TextAlignment.Bottom))
				{
					result.x1 = textPos.X - size.Height;
					result.x2 = textPos.X;
				}
				else
				{
					result.x1 = textPos.X;
					result.x2 = textPos.X + size.Height;
				}
				break;
			}
			return result.InflateRect(100000, 100000);
		}

		/// <summary>
		/// Main pin routine: the line first, then symbols (which produce innerBounds), virtual
		/// parameters, then name and designator. The name position depends on innerBounds, so
		/// DrawSymbols must run before the name block.
		/// </summary>
		private void DrawPin(ISchPainterContext context, ISchPin pin, int lineWidth)
		{
			// With no owner component hidden pins stay hidden. showHiddenPins also forces the name
			// and designator on further down.
			bool showHiddenPins = pin.OwnerComponent()?.GetShowHiddenPins() ?? false;
			if (!showHiddenPins && pin.GetState_IsHidden())
			{
				return;
			}
			TLocation pinLocation = pin.GetState_Location();
			Rt_Schematic.TRotationBy90 pinOrientation = pin.GetState_Orientation();
			int length = pin.GetState_PinLength();
			PenInfo penInfo = GetPenInfo(context, pin.GetState_Color(), lineWidth);
			// The line's far end is the location moved length units along +X and then turned by
			// the pin orientation. For example, an e0Deg pin at (0,0) with length 2000000 ends at
			// (2000000,0).
			Point point = new Point(pinLocation.X + length, pinLocation.Y);
			point = point.PointRotatedAroundPoint(pinOrientation, pinLocation.ToPoint());
			DrawLine(context, penInfo, pinLocation.X, pinLocation.Y, point.X, point.Y);
			// In optimized mode only the pin line is drawn, with no symbols, parameters or text.
			if (context.Settings.Optimized)
			{
				return;
			}
			Rt_Schematic.TIeeeSymbol outerSymbol = pin.GetState_Symbol_Outer();
			// When the pin-direction preference is on and no outer symbol is set, Output, Input
			// and Bidirectionnal pins get a flow arrow in its place. Other electrical types keep
			// iso_NoneSym and draw no outer symbol.
			if (context.Preferences.Get_ShowPinDirection() && outerSymbol == TIeeeSymbol.iso_NoneSym)
			{
				switch (pin.GetState_Electrical())
				{
				case TPinElectrical.Output:
					outerSymbol = TIeeeSymbol.iso_LeftRightSignalFlow;
					break;
				case TPinElectrical.Input:
					outerSymbol = TIeeeSymbol.iso_RightLeftSignalFlow;
					break;
				case TPinElectrical.Bidirectionnal:
					outerSymbol = TIeeeSymbol.iso_BidirectionalSignalFlow;
					break;
				}
			}
			DrawSymbols(context, pin, outerSymbol, out var innerBounds);
			DrawVirtualParameters(pin as ISchVirtualParametersContainer, context);
			// Position and font settings start with defaults, which also cover any mode other than
			// Automatic or Manual. Automatic uses the preference margin, no extra rotation and the
			// pin color. Manual reads the pin's custom margin, rotation, anchor, font and color.
			if (showHiddenPins || pin.GetState_ShowName())
			{
				int margin = 0;
				Rt_Schematic.TRotationBy90 rotation = Rt_Schematic.TRotationBy90.e0Deg;
				Rt_Schematic.TPinTextRotationAnchor anchor = Rt_Schematic.TPinTextRotationAnchor.Pin;
				switch (pin.GetState_Name_PositionMode())
				{
				case TPinItemMode.Automatic:
					margin = context.Preferences.Get_PinNameMargin();
					rotation = Rt_Schematic.TRotationBy90.e0Deg;
					anchor = Rt_Schematic.TPinTextRotationAnchor.Pin;
					break;
				case TPinItemMode.Manual:
					margin = pin.GetState_Name_CustomPosition_Margin();
					rotation = pin.GetState_Name_CustomPosition_RotationRelative();
					anchor = pin.GetState_Name_CustomPosition_RotationAnchor();
					break;
				}
				int fontId = context.Settings.HorizontalSysFontId;
				Color color = Color.Black;
				switch (pin.GetState_Name_FontMode())
				{
				case TPinItemMode.Automatic:
					fontId = context.Settings.HorizontalSysFontId;
					color = ColorManager.FromDelphiColor(pin.GetState_Color());
					break;
				case TPinItemMode.Manual:
					fontId = pin.GetState_Name_CustomFontID();
					color = ColorManager.FromDelphiColor(pin.GetState_Name_CustomColor());
					break;
				}
				string pinNameToDraw = DeterminePinNameToDraw(context, pin);
				CalculatePinNamePosition(context, pin, fontId, margin, rotation, anchor, innerBounds, out var namePoint, out var nameRotation, out var nameAlign);
				DrawAlternatePinFunctionHoverMarker(context, pin, namePoint, pinNameToDraw, fontId, nameAlign, nameRotation);
				DrawName(context, pinNameToDraw, namePoint, nameAlign, fontId, color, nameRotation);
			}
			// Same mode handling as the name, using the pin-number margin preference. Unlike the
			// name, the designator is positioned from the pin location and margin, not from
			// innerBounds.
			if (showHiddenPins || pin.GetState_ShowDesignator())
			{
				int designatorMargin = 0;
				Rt_Schematic.TRotationBy90 designatorRotation = Rt_Schematic.TRotationBy90.e0Deg;
				Rt_Schematic.TPinTextRotationAnchor designatorAnchor = Rt_Schematic.TPinTextRotationAnchor.Pin;
				switch (pin.GetState_Designator_PositionMode())
				{
				case TPinItemMode.Automatic:
					designatorMargin = context.Preferences.Get_PinNumberMargin();
					designatorRotation = Rt_Schematic.TRotationBy90.e0Deg;
					designatorAnchor = Rt_Schematic.TPinTextRotationAnchor.Pin;
					break;
				case TPinItemMode.Manual:
					designatorMargin = pin.GetState_Designator_CustomPosition_Margin();
					designatorRotation = pin.GetState_Designator_CustomPosition_RotationRelative();
					designatorAnchor = pin.GetState_Designator_CustomPosition_RotationAnchor();
					break;
				}
				int designatorFontId = context.Settings.HorizontalSysFontId;
				Color padDesignatorColor = Color.Black;
				switch (pin.GetState_Designator_FontMode())
				{
				case TPinItemMode.Automatic:
					designatorFontId = context.Settings.HorizontalSysFontId;
					padDesignatorColor = ColorManager.FromDelphiColor(pin.GetState_Color());
					break;
				case TPinItemMode.Manual:
					designatorFontId = pin.GetState_Designator_CustomFontID();
					padDesignatorColor = ColorManager.FromDelphiColor(pin.GetState_Designator_CustomColor());
					break;
				}
				DrawPadDesignator(context, pin, designatorFontId, padDesignatorColor, designatorMargin, designatorRotation, designatorAnchor);
			}
		}

		/// <summary>
		/// Objects that are not pins are ignored. Bus pins use the medium bus line width, and all
		/// other pins use 100000.
		/// </summary>
		public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			if (!(graphicalObject.DrawObj is ISchPin pin))
			{
				return;
			}
			if (pin.IsBusPin())
			{
				DrawPin(context, pin, SchematicConstants.BusLineWidth[Rt_Schematic.TSize.Medium]);
			}
			else
			{
				DrawPin(context, pin, 100000);
			}
		}

		/// <summary>
		/// Draws a zigzag under the error color along the pin's bounds, skipping hidden pins in
		/// OPENBUS documents. Horizontal pins get it 100000 above the bottom edge, across the full
		/// width. e90Deg pins get it 100000 right of the right edge, and e270Deg pins 100000 left
		/// of the left edge.
		/// </summary>
		public override void DrawError(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			if (!(graphicalObject.DrawObj is ISchPin pin) || IsOpenBusHiddenPin(context, pin))
			{
				return;
			}
			Color errorColorForObject = GetErrorColorForObject(graphicalObject, context);
			Rectangle nonAccessibleChildrenBounds = graphicalObject.NonAccessibleChildrenBounds;
			switch (pin.GetState_Orientation())
			{
			case Rt_Schematic.TRotationBy90.e0Deg:
				DrawZigZag(context, nonAccessibleChildrenBounds.Left, nonAccessibleChildrenBounds.Bottom - 100000, nonAccessibleChildrenBounds.Right, nonAccessibleChildrenBounds.Bottom - 100000, errorColorForObject);
				break;
			case Rt_Schematic.TRotationBy90.e90Deg:
				DrawZigZag(context, nonAccessibleChildrenBounds.Right + 100000, nonAccessibleChildrenBounds.Bottom, nonAccessibleChildrenBounds.Right + 100000, nonAccessibleChildrenBounds.Top, errorColorForObject);
				break;
			case Rt_Schematic.TRotationBy90.e180Deg:
				DrawZigZag(context, nonAccessibleChildrenBounds.Left, nonAccessibleChildrenBounds.Bottom - 100000, nonAccessibleChildrenBounds.Right, nonAccessibleChildrenBounds.Bottom - 100000, errorColorForObject);
				break;
			case Rt_Schematic.TRotationBy90.e270Deg:
				DrawZigZag(context, nonAccessibleChildrenBounds.Left - 100000, nonAccessibleChildrenBounds.Bottom, nonAccessibleChildrenBounds.Left - 100000, nonAccessibleChildrenBounds.Top, errorColorForObject);
				break;
			}
		}

		/// <summary>
		/// Adds a rectangle around the pin's bounds on top of the base guide lines.
		/// </summary>
		public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
		{
			base.DrawGuideLines(graphicalObject, context);
			Rectangle nonAccessibleChildrenBounds = graphicalObject.NonAccessibleChildrenBounds;
			PenInfo guideLinePenInfo = GetGuideLinePenInfo(context, graphicalObject);
			DrawRectangle(context, guideLinePenInfo, nonAccessibleChildrenBounds);
		}

		/// <summary>
		/// True only for a hidden pin whose owner document's kind, found from its document name, is
		/// exactly "OPENBUS" by ordinal comparison. False when there is no owner document.
		/// </summary>
		private bool IsOpenBusHiddenPin(ISchPainterContext context, ISchPin pin)
		{
			if (context.DrawProperties.OwnerDocument != null && pin.GetState_IsHidden() && string.CompareOrdinal(DXP.GlobalVars.Client.GetDocumentKindFromDocumentPath(context.DrawProperties.OwnerDocument.GetState_DocumentName()), "OPENBUS") == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hot spots come from the base implementation, except for non-pins and hidden pins in
		/// OPENBUS documents, which get none.
		/// </summary>
		public override void DrawHotSpots(IGraphicalObject graphicalObject, ISchPainterContext context)
		{
			if (graphicalObject is ISchPin pin && !IsOpenBusHiddenPin(context, pin))
			{
				base.DrawHotSpots(graphicalObject, context);
			}
		}
	}
}
